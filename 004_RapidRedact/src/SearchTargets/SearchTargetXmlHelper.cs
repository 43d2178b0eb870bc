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
				BadXml = root.Name != RootName;
				foreach (var element in root.Elements())
					BadXml |= !ReadTargetOk(element);
			}
			catch (XmlException ex)
			{
				Log.Warning($"Failed to read redaction targets from XML: {ex.Message}");
				BadXml = true;
			}
		}

		public List<SearchTarget> SearchTargets { get; }

		public bool BadXml { get; }

		public string GetXml()
		{
			var root = new XElement(RootName);
			foreach (var searchTarget in SearchTargets)
				root.Add(WriteTarget(searchTarget));
			return root.ToString(SaveOptions.DisableFormatting);
		}

		public void WriteToFile(string filePath)
		{
			new XDocument(XElement.Parse(GetXml())).Save(filePath);
		}

		private static XElement WriteTarget(SearchTarget searchTarget)
		{
			var element = new XElement(searchTarget.RedactionSource,
				new XAttribute("id", searchTarget.Id),
				new XAttribute("showLine", searchTarget.ShowLine));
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

			foreach (var exemptionCode in searchTarget.ExemptionCodes)
				element.Add(new XElement("ExemptionCode", new XAttribute("code", exemptionCode.Code), new XAttribute("description", exemptionCode.Description ?? "")));
			return element;
		}

		private bool ReadTargetOk(XElement element)
		{
			try
			{
				var searchTarget = ReadTarget(element);
				if (searchTarget != null)
					SearchTargets.Add(searchTarget);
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
			var showLine = (bool?)element.Attribute("showLine") ?? true;
			var exemptionCodes = new List<ExemptionCode>();
			foreach (var code in element.Elements("ExemptionCode"))
				exemptionCodes.Add(new ExemptionCode((string)code.Attribute("code"), (string)code.Attribute("description") ?? ""));

			switch (element.Name.LocalName)
			{
				case PlainTextSearchTarget.redactionSource:
					return new PlainTextSearchTarget(id, (string)element.Attribute("text"), (bool)element.Attribute("matchCase"),
						(bool)element.Attribute("wholeWord"), exemptionCodes, showLine);
				case BracketedTextSearchTarget.redactionSource:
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
