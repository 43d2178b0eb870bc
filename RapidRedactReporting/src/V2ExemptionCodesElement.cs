/*
 * Turns a version-2 exemption-code block of Code, Description and Location text children into
 * ExemptionCode objects. Children are paired in document order: a Code sets the pending code, and
 * the next Description uses it to create an entry, then resets the pending code to empty. Location
 * children are accepted but produce nothing.
 */
using System;
using System.Collections.Generic;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	/// <summary>
	/// Element to hold Version 2 ExemptionCode strings.
	/// </summary>

	internal class V2ExemptionCodesElement : IElement {
		public const string XmlName = "ExemptionCode";
		private const string codeElementName = "Code";
		private const string descElementName = "Description";
		private const string locnElementName = "Location";

		private const string defaultCode = "";

		/// <summary>
		/// Holds the code between a Code child and the Description that consumes it.
		/// </summary>
		private string currentCode = defaultCode;

		public ICollection<ExemptionCode> ExemptionCodes {
			get {
				return exemptionCodes;
			}
		}


		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type> {
					{ codeElementName, typeof(SimpleContentElement) },
					{ descElementName, typeof(SimpleContentElement) },
					{ locnElementName, typeof(SimpleContentElement) },
				};
			}
		}

		public void Start(XmlHelper helper) {
		}

		public void End(IElement[] children, string content) {
			foreach (IElement child in children) {
				AddExemptionCode(child);
			}
		}

		private void AddExemptionCode(IElement child) {
			SimpleContentElement simpleElem = child as SimpleContentElement;
			if (simpleElem == null) {
				return;
			}

			// A second Code before any Description overwrites the first, which is then lost.
			if (simpleElem.XmlName == codeElementName) {
				currentCode = simpleElem.Content;
				return;
			}

			// A Description without a pending Code gets an empty code. For example, Code "A",
			// Description "X", Description "Y" yields ("A","X") and ("","Y").
			if (simpleElem.XmlName == descElementName) {
				string description = simpleElem.Content;
				ExemptionCode exemptionCode = new ExemptionCode(currentCode, description);
				exemptionCodes.Add(exemptionCode);
				currentCode = defaultCode;
			}
		}

		private List<ExemptionCode> exemptionCodes = new List<ExemptionCode>();
	}
}
