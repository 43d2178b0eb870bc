/*
 * Collects a report document's redactions and writes them out as a "Redactions" XML element.
 * Redactions come in two ways: as parsed Redaction child elements, or by scanning one page's
 * annotations through a TrapezePlugin. Both ways lead into Add, which drops duplicates and keeps
 * two views in step: a flat list, and a dictionary of lists keyed by each redaction's own PageNum.
 * Write walks the per-page dictionary, so the output is grouped by page.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using OCL_Persist;
using OCL_Trapeze;


namespace RapidRedact.Reporting {
	internal class RedactionListElement : IElement {
		public const string XmlName = "Redactions";

		/// <summary>
		/// Returns the live dictionary, not a copy. Entries added through it skip Add's duplicate
		/// check and will not appear in Redactions.
		/// </summary>
		public Dictionary<int, List<ReportingRedaction>> RedactionsByPage {
			get {
				return _redactionsByPage;
			}
		}

		public ICollection<ReportingRedaction> Redactions {
			get {
				return _redactions;
			}
		}


		/// <summary>
		/// A new dictionary is built on every read. Only the name "Redaction" is mapped, to
		/// RedactionElement.
		/// </summary>
		public Dictionary<string, Type> ChildTypes {
			get {
				return new Dictionary<string, Type> {
					{ "Redaction", typeof(RedactionElement) },
				};
			}
		}

		public void Start(XmlHelper helper) {
		}

		/// <summary>
		/// AddRedaction silently skips children that are not RedactionElement.
		/// </summary>
		public void End(IElement[] children, string content) {
			foreach (IElement child in children) {
				AddRedaction(child);
			}
		}

		/// <summary>
		/// Add filters duplicates with Contains. Whether a repeat call for the same page adds
		/// entries therefore depends on how ReportingRedaction compares for equality.
		/// </summary>
		public void AddPage(int pageNum, TrapezePlugin plugin) {
			MakeRedactionElements(plugin, pageNum);
		}

		public void Write(XmlWriter writer) {
			writer.WriteStartElement(XmlName);
			// Pages are written in the dictionary's enumeration order, not sorted by page number.
			foreach (int pageNum in _redactionsByPage.Keys) {
				foreach (ReportingRedaction redaction in _redactionsByPage[pageNum]) {
					redaction.Write(writer);
				}
			}
			writer.WriteEndElement();
		}

		private void MakeRedactionElements(TrapezePlugin plugin, int pageNum) {
			// This must come before reading CurrentPageAnnotations, because the loop reads
			// whatever page the plugin is on. It also leaves the plugin positioned on this page
			// afterwards.
			plugin.CurrentPageNum = pageNum;
			foreach (RR_Annotation annotation in plugin.CurrentPageAnnotations) {
				// Only annotations that ReportingHelper.IsRedaction accepts become report entries.
				if (ReportingHelper.IsRedaction(annotation)) {
					ReportingRedaction rr = ReportingRedaction.GetRedaction(annotation, pageNum, plugin);
					Add(rr);
				}
			}
		}

		private void Add(ReportingRedaction redaction) {
			// List.Contains is a linear scan using ReportingRedaction's equality, so each add
			// costs O(n) in the number already held.
			if (_redactions.Contains(redaction)) {
				return;
			}

			// The page bucket comes from the redaction's own PageNum, not from the pageNum given
			// to AddPage.
			int pageNum = redaction.PageNum;

			if (!_redactionsByPage.ContainsKey(pageNum)) {
				_redactionsByPage.Add(pageNum, new List<ReportingRedaction>());
			}
			_redactionsByPage[pageNum].Add(redaction);

			_redactions.Add(redaction);
		}

		private readonly List<ReportingRedaction> _redactions = new List<ReportingRedaction>();
		private readonly Dictionary<int, List<ReportingRedaction>> _redactionsByPage = new Dictionary<int, List<ReportingRedaction>>();

		private void AddRedaction(IElement child) {
			RedactionElement redaction = child as RedactionElement;
			if (redaction == null) {
				return;
			}

			ReportingRedaction redn = new ReportingRedaction(redaction);
			Add(redn);
		}
	}
}
