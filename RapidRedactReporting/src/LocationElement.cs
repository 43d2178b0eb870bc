/*
 * Records where a redaction sits: a page number plus an optional rectangle. Write emits a Location
 * element with a page attribute, and adds the rectangle's child element only when a rectangle is
 * present. Loading goes through Start for the page and End for the rectangle.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;
using OCL_Trapeze;

namespace RapidRedact.Reporting
{
    public class LocationElement : IElement
    {
        public const string XmlName = "Location";


        const string pageNumAttrName = "page";
        int pageNum;


        RedactionRectangleElement rectangle;


        public LocationElement()
            : base()
        {
        }

        public LocationElement(int pageNum)
            : base()
        {
            // There is no rectangle here, so Write leaves out the child element.
            this.pageNum = pageNum;
            this.rectangle = null;
        }

        public LocationElement(int pageNum, WinRect rectangle)
            : base()
        {
            this.pageNum = pageNum;
            this.rectangle = new RedactionRectangleElement(rectangle);
        }


        public void Write(XmlWriter writer)
        {
            writer.WriteStartElement(XmlName);

            writer.WriteAttributeString(pageNumAttrName, pageNum.ToString());

            if (rectangle != null)
                rectangle.Write(writer);

            writer.WriteEndElement();
        }



        public int PageNum
        {
            get { return pageNum; }
        }


        #region IElement Members

        public Dictionary<string, Type> ChildTypes
        {
            get
            {
                Dictionary<string, Type> types = new Dictionary<string, Type>();
                // Maps child elements named ImageRectangle to RedactionRectangleElement; End picks
                // those children out.
                types.Add("ImageRectangle", typeof(RedactionRectangleElement));

                return types;
            }
        }

        public void Start(XmlHelper helper)
        {
            pageNum = helper.GetIntAttribute(pageNumAttrName);
        }

        public void End(IElement[] children, string content)
        {
            // If several rectangle children appear, the last one wins. With none, the rectangle
            // stays null, as with the page-only constructor.
            foreach (IElement child in children)
                SetRectangle(child);
        }

        private void SetRectangle(IElement child)
        {
            if (child is RedactionRectangleElement)
                this.rectangle = child as RedactionRectangleElement;
        }


        #endregion
    }
}
