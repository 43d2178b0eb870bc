/*
 * Stores a user name as the text content of a User element. Write emits it with
 * WriteElementString. On load, Start reads nothing and End takes the element's text content as the
 * name.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;

namespace RapidRedact.Reporting
{
    public class UserElement : IElement
    {
        public const string XmlName = "User";


        string userName;


        public UserElement()
            : base()
        {
        }

        public UserElement(string userName)
            : base()
        {
            Name = userName;
        }


        public void Write(XmlWriter writer)
        {
            writer.WriteElementString(XmlName, userName);
        }


        public string Name
        {
            get { return userName; }
            set { userName = value; }
        }


        #region IElement Members

        public Dictionary<string, Type> ChildTypes
        {
            get
            {
                return new Dictionary<string, Type>();
            }
        }

        public void Start(XmlHelper helper)
        {
        }

        /// <summary>
        /// The name comes from the element's text rather than an attribute, matching Write.
        /// </summary>
        public void End(IElement[] children, string content)
        {
            userName = content;
        }

        #endregion
    }
}
