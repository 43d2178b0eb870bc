/*
 * Reads a "Location" element's rectangle from four float attributes: x, y, x2 and y2. It has no
 * children or content; V2RedactionElement keeps the element itself as a redaction's location.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	/// <summary>
	/// Version 2 of RRPT-format location element.
	/// </summary>
	internal class V2LocationElement : IElement {
		public const string XmlName = "Location";

		private const string x1AttrName = "x";
		private float x1;

		private const string y1AttrName = "y";
		private float y1;

		private const string x2AttrName = "x2";
		private float x2;

		private const string y2AttrName = "y2";
		private float y2;

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type>();
			}
		}

		public void Start(XmlHelper helper) {
			// The corners are stored as read; nothing checks that x2 is greater than x or y2
			// greater than y.
			x1 = helper.GetFloatAttribute(x1AttrName);
			y1 = helper.GetFloatAttribute(y1AttrName);
			x2 = helper.GetFloatAttribute(x2AttrName);
			y2 = helper.GetFloatAttribute(y2AttrName);
		}

		public void End(IElement[] children, string content) {
		}
	}
}
