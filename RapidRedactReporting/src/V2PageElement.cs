/*
 * Reads a version-2 "Page" element: its "number" attribute and its Redaction children. End
 * converts each V2RedactionElement into a ReportingRedaction using this page's number. It
 * therefore relies on Start having read pageNum already.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class V2PageElement : IElement {
		public const string XmlName = "Page";
		private const string pageNumAttrName = "number";
		private int pageNum;
		private List<ReportingRedaction> redactions = new List<ReportingRedaction>();

		public int Num {
			get {
				return pageNum;
			}
		}

		/// <summary>
		/// Returns the live list that V2DocumentElement reads for counts and redactions.
		/// </summary>
		public ICollection<ReportingRedaction> Redactions {
			get {
				return redactions;
			}
		}

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type> {
					{ V2RedactionElement.XmlName, typeof(V2RedactionElement) },
				};
			}
		}

		public void Start(XmlHelper helper) {
			pageNum = helper.GetIntAttribute(pageNumAttrName);
		}

		public void End(IElement[] children, string content) {
			foreach (IElement child in children) {
				AddRedactionInfo(child);
			}
		}

		private void AddRedactionInfo(IElement child) {
			if (child is V2RedactionElement) {
				ReportingRedaction rdn = ReportingRedaction.GetRedaction(child as V2RedactionElement, pageNum);
				// GetRedaction may return null, and those results are skipped, as are entries
				// already present by ReportingRedaction equality.
				if (rdn != null && !redactions.Contains(rdn)) {
					redactions.Add(rdn);
				}
			}
		}
	}
}
