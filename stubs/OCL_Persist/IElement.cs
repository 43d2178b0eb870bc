// Stand-in for the maker's OCL_Persist library (cannot be had): an element of an XML document read
// element by element by XmlHelper.
using System;
using System.Collections.Generic;

namespace OCL_Persist
{
    public interface IElement
    {
        /// <summary>The element names this element takes as children, with the type built for each.</summary>
        Dictionary<string, Type> ChildTypes { get; }

        /// <summary>Called once the element is made, while its attributes can be read from helper.</summary>
        void Start(XmlHelper helper);

        /// <summary>Called at the element's end with its known children in document order and its text.</summary>
        void End(IElement[] children, string content);
    }
}
