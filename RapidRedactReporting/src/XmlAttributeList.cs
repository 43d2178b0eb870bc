/*
 * Wraps a string-to-string dictionary of attribute names and values that can be built up through
 * chained Add calls and enumerated.
 */
using System.Collections;
using System.Collections.Generic;

namespace RapidRedact.Reporting
{
    public class XmlAttributeList : IEnumerable
    {
        #region Private Data

        private Dictionary<string, string> attributes;

        #endregion

        #region Constructors

        public XmlAttributeList()
        {
            attributes = new Dictionary<string, string>();
        }

        public XmlAttributeList(string name, string value)
        {
            attributes = new Dictionary<string, string>();
            attributes.Add(name, value);
        }

        public XmlAttributeList(XmlAttributeList old)
        {
            // The copy gets its own dictionary, so later changes to either list do not affect the
            // other.
            attributes = new Dictionary<string, string>(old.attributes);
        }

        #endregion

        #region Public Methods

        public XmlAttributeList Add(string name, string value)
        {
            // Dictionary.Add throws on a name that is already present or is null. Returning this
            // lets calls be chained.
            attributes.Add(name, value);
            return this;
        }

        public void Clear()
        {
            attributes.Clear();
        }

        public void Reset(string name, string value)
        {
            // Clearing first means the single remaining attribute cannot collide with an existing
            // name.
            Clear();
            Add(name, value);
        }

        public IEnumerator GetEnumerator()
        {
            // The enumerator yields KeyValuePair<string, string> entries, boxed as objects.
            return attributes.GetEnumerator();
        }

        #endregion
    }
}
