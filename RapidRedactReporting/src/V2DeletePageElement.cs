/*
 * Reads a "DeletePage" element that has no attributes, children or content. Only its presence
 * matters: V2RedactionElement clears a redaction's location when it meets one.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class V2DeletePageElement : IElement {
		public const string XmlName = "DeletePage";

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type>();
			}
		}

		public void Start(XmlHelper helper) {
		}

		public void End(IElement[] children, string content) {
		}
	}
}
