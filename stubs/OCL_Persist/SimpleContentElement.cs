// Stand-in for the maker's OCL_Persist library (cannot be had): an element that holds only text.
using System;
using System.Collections.Generic;

namespace OCL_Persist
{
    public class SimpleContentElement : IElement
    {
        public string XmlName { get; private set; }

        public string Content { get; private set; }

        public Dictionary<string, Type> ChildTypes => new Dictionary<string, Type>();

        public void Start(XmlHelper helper)
        {
            XmlName = helper.ElementName;
        }

        public void End(IElement[] children, string content)
        {
            Content = content;
        }
    }
}
