// Stand-in for the maker's OCL_Persist library (cannot be had): reads an XML document into IElement
// objects, making each element's object from the type its parent names for it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace OCL_Persist
{
    public class XmlHelper
    {
        private readonly XmlReader _reader;

        public XmlHelper(TextReader reader)
        {
            _reader = XmlReader.Create(reader, new XmlReaderSettings
            {
                IgnoreComments = true,
                IgnoreProcessingInstructions = true,
                IgnoreWhitespace = true
            });
        }

        /// <summary>The name of the element being started.</summary>
        public string ElementName => _reader.LocalName;

        /// <summary>Reads the document, whose root must be named rootName, into a new rootType.</summary>
        public object Read(string rootName, Type rootType)
        {
            _reader.MoveToContent();
            if (_reader.NodeType != XmlNodeType.Element || _reader.LocalName != rootName)
            {
                throw MakeException($"Root element \"{_reader.LocalName}\" found where \"{rootName}\" was expected");
            }
            return ReadElement(rootType);
        }

        /// <summary>Builds the element the reader is on and its children; children not named in
        /// ChildTypes are skipped. Leaves the reader on the element's last node.</summary>
        private IElement ReadElement(Type type)
        {
            var element = (IElement)Activator.CreateInstance(type);
            element.Start(this);
            var childTypes = element.ChildTypes;
            var children = new List<IElement>();
            var content = new StringBuilder();
            if (!_reader.IsEmptyElement)
            {
                _reader.Read();
                while (_reader.NodeType != XmlNodeType.EndElement)
                {
                    if (_reader.NodeType == XmlNodeType.Element)
                    {
                        if (!childTypes.TryGetValue(_reader.LocalName, out Type childType))
                        {
                            _reader.Skip();
                            continue;
                        }
                        children.Add(ReadElement(childType));
                    }
                    else if (_reader.NodeType == XmlNodeType.Text || _reader.NodeType == XmlNodeType.CDATA)
                    {
                        content.Append(_reader.Value);
                    }
                    _reader.Read();
                }
            }
            element.End(children.ToArray(), content.ToString());
            return element;
        }

        public string GetStringAttribute(string name)
        {
            return _reader.GetAttribute(name) ?? throw MakeException($"Attribute \"{name}\" missing from element \"{_reader.LocalName}\"");
        }

        public string GetStringAttribute(string name, string defaultValue)
        {
            return _reader.GetAttribute(name) ?? defaultValue;
        }

        public int GetIntAttribute(string name)
        {
            return Parse(name, GetStringAttribute(name), s => int.Parse(s, CultureInfo.InvariantCulture));
        }

        public int GetIntAttribute(string name, int defaultValue)
        {
            string value = _reader.GetAttribute(name);
            return value == null ? defaultValue : Parse(name, value, s => int.Parse(s, CultureInfo.InvariantCulture));
        }

        public float GetFloatAttribute(string name)
        {
            return Parse(name, GetStringAttribute(name), s => float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        public double GetDoubleAttribute(string name)
        {
            return Parse(name, GetStringAttribute(name), s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        public Guid GetGuidAttribute(string name)
        {
            return Parse(name, GetStringAttribute(name), Guid.Parse);
        }

        private T Parse<T>(string name, string value, Func<string, T> parse)
        {
            try
            {
                return parse(value);
            }
            catch (FormatException)
            {
                throw MakeException($"Attribute \"{name}\" of element \"{_reader.LocalName}\" has the bad value \"{value}\"");
            }
        }

        private XmlException MakeException(string message)
        {
            var info = _reader as IXmlLineInfo;
            return new XmlException(message, null, info?.LineNumber ?? 0, info?.LinePosition ?? 0);
        }
    }
}
