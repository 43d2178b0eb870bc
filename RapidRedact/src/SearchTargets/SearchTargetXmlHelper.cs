/*
 * Converts search targets to and from XML. Writing puts one element per target under a
 * SearchTargets root. Each element is named by the target's RedactionSource and carries its id,
 * showLine, the attributes of its kind and its exemption codes. Reading turns each child element
 * back into a target. Targets that cannot be read are left out and set BadXml, so one broken entry
 * does not lose the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using OCL_Logging;

namespace RapidRedact.SearchTargets
{
	/// <summary>
	/// Search targets as XML, for target list files and for the working file's search target
	/// annotation. Each target is an element named after its redaction source, with its exemption
	/// codes as child elements.
	/// </summary>
	public class SearchTargetXmlHelper
	{
		private const string RootName = "SearchTargets";

		public SearchTargetXmlHelper(List<SearchTarget> searchTargets)
		{
			SearchTargets = searchTargets;
		}

		public SearchTargetXmlHelper(TextReader textReader)
			: this(textReader.ReadToEnd())
		{
		}

		/// <summary>
		/// Reads the targets from the XML. Whatever cannot be read is left out and sets BadXml.
		/// </summary>
		public SearchTargetXmlHelper(string xml)
		{
			SearchTargets = new List<SearchTarget>();
			try
			{
				var root = XDocument.Parse(xml).Root;
				// A wrong root name sets BadXml, yet its children are still read.
				BadXml = root.Name != RootName;
				// |= keeps BadXml set once any element fails, and a failed element does not stop
				// the rest from being read.
				foreach (var element in root.Elements())
					BadXml |= !ReadTargetOk(element);
			}
			catch (XmlException ex)
			{
				// Only unparseable XML ends up here, leaving no targets; faults inside one target
				// are handled per element in ReadTargetOk.
				Log.Warning($"Failed to read redaction targets from XML: {ex.Message}");
				BadXml = true;
			}
		}

		public List<SearchTarget> SearchTargets { get; }

		public bool BadXml { get; }

		/// <summary>
		/// The targets in the XML; none for null or empty XML.
		/// </summary>
		public static List<SearchTarget> GetSearchTargets(string xml)
		{
			// Null or empty text skips parsing and logs nothing; anything else goes to the parser.
			return string.IsNullOrEmpty(xml) ? new List<SearchTarget>() : new SearchTargetXmlHelper(xml).SearchTargets;
		}

		public static string GetXml(List<SearchTarget> searchTargets)
		{
			return new SearchTargetXmlHelper(searchTargets ?? new List<SearchTarget>()).GetXml();
		}

		public string GetXml()
		{
			// DisableFormatting writes the XML on one line with no indentation.
			return MakeRoot().ToString(SaveOptions.DisableFormatting);
		}

		public void WriteToFile(string filePath)
		{
			new XDocument(MakeRoot()).Save(filePath);
		}

		private XElement MakeRoot()
		{
			var root = new XElement(RootName);
			foreach (var searchTarget in SearchTargets)
				root.Add(WriteTarget(searchTarget));
			return root;
		}

		private static XElement WriteTarget(SearchTarget searchTarget)
		{
			// The element name is the redaction source that ReadTarget switches on when reading
			// back.
			var element = new XElement(searchTarget.RedactionSource,
				new XAttribute("id", searchTarget.Id),
				new XAttribute("showLine", searchTarget.ShowLine));
			// Canned targets match no case here: their kind fixes their pattern, so the common
			// attributes suffice.
			switch (searchTarget)
			{
				case PlainTextSearchTarget plainText:
					element.Add(new XAttribute("text", plainText.PlainTextTarget),
						new XAttribute("matchCase", plainText.IsCaseSensitive),
						new XAttribute("wholeWord", plainText.MatchWholeWord));
					break;
				case BracketedTextSearchTarget bracketed:
					element.Add(new XAttribute("bracketType", bracketed.BracketTypeID));
					break;
				case CustomRegexSearchTarget custom:
					element.Add(new XAttribute("name", custom.Name),
						new XAttribute("regex", custom.RegularExpression),
						new XAttribute("matchCase", custom.IsCaseSensitive));
					break;
			}

			element.Add(ExemptionCodeHelper.ToXml(searchTarget.ExemptionCodes));
			return element;
		}

		private bool ReadTargetOk(XElement element)
		{
			// A broken element throws one of the caught types. A missing id or matchCase attribute
			// gives ArgumentNullException, an id or boolean that does not parse gives
			// FormatException, and an invalid regex gives ArgumentException.
			try
			{
				var searchTarget = ReadTarget(element);
				if (searchTarget != null)
					SearchTargets.Add(searchTarget);
				// Null comes from an element name that is no known kind, e.g. <Foo/>, and counts
				// as a failure.
				return searchTarget != null;
			}
			catch (Exception ex) when (ex is ArgumentException || ex is FormatException)
			{
				Log.Warning($"Failed to read redaction target {element}: {ex.Message}");
				return false;
			}
		}

		private static SearchTarget ReadTarget(XElement element)
		{
			var id = Guid.Parse((string)element.Attribute("id"));
			// A missing showLine reads as true.
			var showLine = (bool?)element.Attribute("showLine") ?? true;
			var exemptionCodes = ExemptionCodeHelper.FromXml(element);

			switch (element.Name.LocalName)
			{
				case PlainTextSearchTarget.redactionSource:
					return new PlainTextSearchTarget(id, (string)element.Attribute("text"), (bool)element.Attribute("matchCase"),
						(bool)element.Attribute("wholeWord"), exemptionCodes, showLine);
				case BracketedTextSearchTarget.redactionSource:
					// An unknown bracketType falls back through GetBracketType instead of failing.
					return new BracketedTextSearchTarget(id, BracketedTextSearchTarget.GetBracketType((string)element.Attribute("bracketType")), exemptionCodes, showLine);
				case CustomRegexSearchTarget.redactionSource:
					return new CustomRegexSearchTarget(id, (string)element.Attribute("name"), (string)element.Attribute("regex"),
						(bool)element.Attribute("matchCase"), exemptionCodes, showLine);
				default:
					return CannedSearchTarget.Make(element.Name.LocalName, id, exemptionCodes, showLine);
			}
		}
	}
}
