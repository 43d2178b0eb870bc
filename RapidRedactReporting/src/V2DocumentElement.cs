/*
 * Reads a version-2 document record: search targets from plain-text and regex target lists, and
 * pages with their redactions. Start records the version attribute (1 if missing) and calls
 * ReportingRedaction.StartDocument. End sorts the parsed children into targets and pages. The
 * report properties compute their answers afresh from the stored pages on every call: target
 * names, page count, redacted page numbers and redactions. Writing is refused.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;
using OCL_UI;


namespace RapidRedact.Reporting {
	/// <summary>
	/// Version 2 of RRpt-format document element.
	/// </summary>
	internal class V2DocumentElement : IElement, IDocumentElement {
		public const string XmlName = "DocumentInformation";

		private const string versionAttrName = "version";
		private int version;

		/// <summary>
		/// This method can't sensibly be implemented in this class, because it 
		/// only ever exists at read time: once you've read a document, it gets 
		/// converted to ReportingDocument format, and saved that way. So we 
		/// don't need to (and, if you did, couldn't) write V2DocumentElements.
		/// </summary>
		public void Write(XmlWriter writer) {
			throw new InvalidOperationException("Cannot write older version document element");
		}

		/// <summary>
		/// Names follow document order, so plain-text and regex targets are interleaved as their
		/// lists appeared; duplicates are kept.
		/// </summary>
		public ICollection<string> SearchTargets {
			get {
				List<string> targetNames = new List<string>(targets.Count);
				foreach (BaseAutoTargetElement target in targets) {
					targetNames.Add(target.Name);
				}
				return targetNames;
			}
		}

		/// <summary>
		/// Counts Page elements read, so two Page elements with the same number count twice.
		/// </summary>
		public int PageCount {
			get {
				return pages.Count;
			}
		}

		/// <summary>
		/// Adds a number once per Page element that has at least one redaction; repeated Page
		/// numbers repeat here.
		/// </summary>
		public ICollection<int> RedactedPageNums {
			get {
				List<int> redactedPageNums = new List<int>();
				foreach (V2PageElement pageElement in pages) {
					if (pageElement.Redactions.Count > 0) {
						redactedPageNums.Add(pageElement.Num);
					}
				}
				return redactedPageNums;
			}
		}

		/// <summary>
		/// Merges redactions from every Page element with a matching number; returns an empty list
		/// when none match.
		/// </summary>
		public ICollection<ReportingRedaction> GetRedactions(int pageNum) {
			List<ReportingRedaction> redactions = new List<ReportingRedaction>();
			foreach (V2PageElement pageElement in pages) {
				if (pageElement.Num == pageNum) {
					foreach (ReportingRedaction redaction in pageElement.Redactions) {
						redactions.Add(redaction);
					}
				}
			}
			return redactions;
		}

		public ICollection<ReportingRedaction> GetRedactions() {
			List<ReportingRedaction> redactions = new List<ReportingRedaction>();
			foreach (V2PageElement pageElement in pages) {
				foreach (ReportingRedaction redn in pageElement.Redactions) {
					redactions.Add(redn);
				}
			}
			return redactions;
		}

		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type> {
					{ V2PlainTextTargetsElement.XmlName, typeof(V2PlainTextTargetsElement) },
					{ V2RegexTargetsElement.XmlName, typeof(V2RegexTargetsElement) },
					{ V2PageElement.XmlName, typeof(V2PageElement) }
				};
			}
		}

		public void Start(XmlHelper helper) {
			version = helper.GetIntAttribute(versionAttrName, 1);
			ReportingRedaction.StartDocument();
		}

		public void End(IElement[] children, string content) {
			// Each child is offered to all three adders, and each adder ignores types it does not
			// handle.
			foreach (IElement child in children) {
				AddPlainTextTargets(child);
				AddRegexTargets(child);
				AddPage(child);
			}
		}

		private void AddPlainTextTargets(IElement child) {
			if (child is V2PlainTextTargetsElement) {
				V2PlainTextTargetsElement pttArray = child as V2PlainTextTargetsElement;

				targets.AddRange(pttArray.Targets);
			}
		}

		private void AddRegexTargets(IElement child) {
			if (child is V2RegexTargetsElement) {
				V2RegexTargetsElement regexArray = child as V2RegexTargetsElement;

				targets.AddRange(regexArray.Targets);
			}
		}

		private void AddPage(IElement child) {
			if (child is V2PageElement) {
				pages.Add(child as V2PageElement);
			}
		}

		private List<BaseAutoTargetElement> targets = new List<BaseAutoTargetElement>();
		private List<V2PageElement> pages = new List<V2PageElement>();
	}
}
