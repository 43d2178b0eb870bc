/*
 * Reads a version-2 redaction record for reporting. It takes guid, version and an optional tag
 * from attributes, then location, user, term, type, exemption codes and state from child elements.
 * End passes every child through each setter, and each setter acts only on its own kind of child,
 * so a later child of the same kind overwrites an earlier one. The type string selects the full
 * and sanitised descriptions, with the tag feeding the searched-text and regex wording. Write and
 * AddLocation throw, and the page number comes from SetPageNum, not from the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;
using OCL_Trapeze;
using OCL_UI;


namespace RapidRedact.Reporting {
	// Note that this class does not inherit from RRModel.RedactionElement
	// (otherwise, it would have to implement all the additional requirements
	// therebeby inherited - that's what happens with C#!).
	internal class V2RedactionElement : IElement, IRedactionElement {

		public const string XmlName = "Redaction";

		private const string termElementName = "RedactionTerm";
		private const string typeElementName = "RedactionType";
		private const string stateElementName = "State";
		private const string stampTextElementName = "StampText";
		private const string addedTimeElementName = "AddedTime";
		private const string modifiedTimeElementName = "ModifiedTime";

		private const string guidAttrName = "guid";
		private Guid guid;

		private const string versionAttrName = "version";
		/// <summary>
		/// Compared against "current" by IsCurrentVersion.
		/// </summary>
		private string version;
		private const string CurrentVersionValue = "current";

		private const string tagAttrName = "tag";
		/// <summary>
		/// Null when the attribute is absent; it appears in searched-text and regex descriptions.
		/// </summary>
		private string tag;

		private V2LocationElement location = null;
		private UserElement user = null;
		/// <summary>
		/// Keyed by code, so each code is kept once and the first one seen wins.
		/// </summary>
		private Dictionary<string, ExemptionCode> exemptionCodesByCode = new Dictionary<string, ExemptionCode>();

		private string state;
		private const string DeletedStateValue = "Deleted";

		private string term;
		private string type;

		private int pageNum;
		/// <summary>
		/// Empty until SetPageNum runs, then holds exactly one number.
		/// </summary>
		private List<int> pageNums = new List<int>(1);

		public void Write(XmlWriter writer) {
			throw new InvalidOperationException("Cannot write older version document element");
		}

		/// <summary>
		/// Public overload for callers; it follows the same first-wins rule as the private one used
		/// by End.
		/// </summary>
		public void AddExemptionCodes(IEnumerable<ExemptionCode> exemptionCodes) {
			foreach (ExemptionCode exemptionCode in exemptionCodes) {
				AddExemptionCode(exemptionCode);
			}
		}

		public void AddLocation(int pageNum, WinRect boundingRect) {
			throw new InvalidOperationException("Cannot add locations to older version document element");
		}

		public string Description {
			get {
				return MakeDescription();
			}
		}

		public string SanitisedDescription {
			get {
				return MakeSanitisedDescription();
			}
		}

		public bool IsPlainText {
			get {
				// Exact, case-sensitive comparison with the stored RedactionType content.
				return type == "RapidRedact_SearchedText";
			}
		}

		public ICollection<int> PageNums {
			get {
				return pageNums;
			}
		}

		public ICollection<ExemptionCode> ExemptionCodes {
			get {
				// Returns the dictionary's live Values view, not a copy.
				return exemptionCodesByCode.Values;
			}
		}

		public UserElement User {
			get {
				return user;
			}
		}

		public Guid Guid {
			get {
				return guid;
			}
		}

		public bool IsCurrentVersion {
			get {
				return version == CurrentVersionValue;
			}
		}

		public bool IsDeleted {
			get {
				return state == DeletedStateValue;
			}
		}

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type> {
					{ V2LocationElement.XmlName, typeof(V2LocationElement) },
					{ V2DeletePageElement.XmlName, typeof(V2DeletePageElement) },
					{ UserElement.XmlName, typeof(UserElement) },
					{ termElementName, typeof(SimpleContentElement) },
					{ typeElementName, typeof(SimpleContentElement) },
					{ V2ExemptionCodesElement.XmlName, typeof(V2ExemptionCodesElement) },
					{ stateElementName, typeof(SimpleContentElement) },
					{ stampTextElementName, typeof(SimpleContentElement) },
					{ addedTimeElementName, typeof(SimpleContentElement) },
					{ modifiedTimeElementName, typeof(SimpleContentElement) },
				};
			}
		}

		public void Start(XmlHelper helper) {
			guid = helper.GetGuidAttribute(guidAttrName);
			version = helper.GetStringAttribute(versionAttrName);
			// Passing null as the default makes a missing tag null rather than throwing.
			tag = helper.GetStringAttribute(tagAttrName, null);
		}

		public void End(IElement[] children, string content) {
			foreach (IElement child in children) {
				SetLocation(child);
				SetUser(child);
				SetTerm(child);
				SetType(child);
				AddExemptionCodes(child);
				SetState(child);
			}
		}

		/// <summary>
		/// Whichever of Location or DeletePage comes last decides the result: Location then
		/// DeletePage leaves null, while DeletePage then Location keeps the location.
		/// </summary>
		private void SetLocation(IElement child) {
			if (child is V2LocationElement) {
				location = child as V2LocationElement;
			}

			if (child is V2DeletePageElement) {
				location = null;
			}
		}

		private void SetUser(IElement child) {
			if (child is UserElement) {
				user = child as UserElement;
			}
		}

		private void SetTerm(IElement child) {
			SimpleContentElement termElem = child as SimpleContentElement;
			if (termElem == null) {
				return;
			}

			// SimpleContentElement children share one type, so the setters tell them apart by
			// XmlName.
			if (termElem.XmlName == termElementName) {
				term = termElem.Content;
			}
		}

		private void SetType(IElement child) {
			SimpleContentElement typeElem = child as SimpleContentElement;
			if (typeElem == null) {
				return;
			}

			if (typeElem.XmlName == typeElementName) {
				type = typeElem.Content;
			}
		}

		/// <summary>
		/// This overload takes an IElement, so the call in End resolves here and not to the public
		/// IEnumerable overload.
		/// </summary>
		private void AddExemptionCodes(IElement child) {
			if (child is V2ExemptionCodesElement) {
				foreach (ExemptionCode exemptionCode in (child as V2ExemptionCodesElement).ExemptionCodes) {
					if (!exemptionCodesByCode.ContainsKey(exemptionCode.Code)) {
						exemptionCodesByCode.Add(exemptionCode.Code, exemptionCode);
					}
				}
			}
		}

		private void SetState(IElement child) {
			SimpleContentElement stateElem = child as SimpleContentElement;
			if (stateElem == null) {
				return;
			}

			if (stateElem.XmlName == stateElementName) {
				state = stateElem.Content;
			}
		}

		/// <summary>
		/// Replaces any earlier number, so PageNums always reports this single page.
		/// </summary>
		internal void SetPageNum(int pageNum) {
			this.pageNum = pageNum;
			pageNums.Clear();
			pageNums.Add(pageNum);
		}

		/// <summary>
		/// For example, type "RapidRedact_SearchedText" with tag "abc" gives Searched text: "abc".
		/// Unknown types are returned as is, and a missing RedactionType child gives null through
		/// the default branch.
		/// </summary>
		private string MakeDescription() {
			switch (type) {
				case "RapidRedact_Manual":
					return "Manual redaction";

				case "RapidRedact_SearchedText":
					return string.Format("Searched text: \"{0}\"", tag);

				case "RapidRedact_BracketedText":
					return "Bracketed text";

				case "RapidRedact_TFN":
					return "Australian tax file number";

				case "RapidRedact_RegularExpression":
					return MakeRegExDescription(tag);

				case "RapidRedact_CCN":
					return "Credit card number";

				case "RapidRedact_Template":
					return "Template redaction";

				case "RapidRedact_ImageArea":
					return "Non-text area (not a redaction)";

				default:
					return type;
			}
		}

		/// <summary>
		/// Same mapping as MakeDescription but without the tag. Unknown or missing types give
		/// "Redaction", the XmlName.
		/// </summary>
		private string MakeSanitisedDescription() {
			switch (type) {
				case "RapidRedact_Manual":
					return "Manual redaction";

				case "RapidRedact_SearchedText":
					return "Searched text";

				case "RapidRedact_BracketedText":
					return "Bracketed text";

				case "RapidRedact_TFN":
					return "Australian tax file number";

				case "RapidRedact_RegularExpression":
					return "Regular expression";

				case "RapidRedact_CCN":
					return "Credit card number";

				case "RapidRedact_Template":
					return "Template redaction";

				case "RapidRedact_ImageArea":
					return "Non-text area (not a redaction)";

				default:
					return XmlName;
			}
		}

		/// <summary>
		/// A null tag produces "Custom Regex: " with nothing after it, because string.Format
		/// renders null as empty.
		/// </summary>
		private string MakeRegExDescription(string tag) {
			switch (tag) {
				case "Phone":
				case "US_PhoneNumber":
					return "US phone number";

				case "FigiCardNumber":
					return "FIGI number";

				case "SocialSecurityNumber":
					return "Social security number";

				case "EmailAddress":
					return "Email address";

				default:
					return string.Format("Custom Regex: {0}", tag);
			}
		}

		/// <summary>
		/// The first code wins; later codes with the same Code value are ignored.
		/// </summary>
		private void AddExemptionCode(ExemptionCode exemptionCode) {
			if (exemptionCodesByCode.ContainsKey(exemptionCode.Code)) {
				return;
			}

			exemptionCodesByCode.Add(exemptionCode.Code, exemptionCode);
		}
	}
}
