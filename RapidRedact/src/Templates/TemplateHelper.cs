/*
 * Reads and writes redaction templates as XML: a Template root with id and name attributes, and
 * one Region child per redaction. GetAll loads each .xml file in the template folder through
 * GetTemplate, keeps the ones that parse, and sorts them by name. GetXml writes the same shape
 * that GetTemplate reads, so a template can be written out and read back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// Templates as XML, kept one per .xml file in the template folder and inside working files.
	/// </summary>
	public static class TemplateHelper
	{
		/// <summary>
		/// The templates in the template folder, by name; files that are not templates are skipped.
		/// </summary>
		public static List<Template> GetAll()
		{
			var templates = new List<Template>();
			// If the folder is unset or missing, the result is an empty list rather than an error.
			if (!Settings.TemplateFolderIsSet || !Directory.Exists(Settings.TemplateFolderPath))
				return templates;

			foreach (var path in Directory.GetFiles(Settings.TemplateFolderPath, "*.xml"))
			{
				var template = GetTemplate(File.ReadAllText(path));
				if (template != null)
					templates.Add(template);
			}
			// Names are compared ignoring case in the current culture, so "alpha" sorts before
			// "Beta".
			templates.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase));
			return templates;
		}

		/// <summary>
		/// The template in the XML, or null if there is none or it cannot be read.
		/// </summary>
		public static Template GetTemplate(string xml)
		{
			// Null, empty or whitespace-only text counts as no template and is not logged.
			if (string.IsNullOrWhiteSpace(xml))
				return null;

			try
			{
				var root = XElement.Parse(xml);
				var redactions = new List<TemplateRedaction>();
				foreach (var region in root.Elements("Region"))
				{
					// With no units attribute, the edges are read in inches. An unknown unit name
					// makes Enum.Parse throw ArgumentException, which rejects the whole template.
					var unit = (LengthUnits)Enum.Parse(typeof(LengthUnits), (string)region.Attribute("units") ?? nameof(LengthUnits.Inches));
					// A missing fullPage attribute reads as false, and a missing showLine
					// attribute reads as true.
					redactions.Add(new TemplateRedaction((string)region.Attribute("name"), new TemplatePages((string)region.Attribute("pages")),
						(bool?)region.Attribute("fullPage") ?? false,
						GetMeasurement(region, "left", unit), GetMeasurement(region, "top", unit),
						GetMeasurement(region, "right", unit), GetMeasurement(region, "bottom", unit),
						ExemptionCodeHelper.FromXml(region), (bool?)region.Attribute("showLine") ?? true));
				}
				// A missing or malformed id makes Guid.Parse throw an exception that the catch
				// below handles, so that file gives no template.
				return new Template(Guid.Parse((string)root.Attribute("id")), (string)root.Attribute("name"), redactions);
			}
			catch (Exception ex) when (ex is XmlException || ex is ArgumentException || ex is FormatException || ex is OverflowException)
			{
				Log.Warning($"Failed to read redaction template: {ex.Message}");
				return null;
			}
		}

		public static string GetXml(Template template)
		{
			if (template == null)
				return "";

			var root = new XElement("Template", new XAttribute("id", template.Id), new XAttribute("name", template.Name));
			foreach (var redaction in template.Redactions)
			{
				// All four edges are written in the unit of the left edge, because GetTemplate
				// applies the single units attribute to every edge.
				var unit = redaction.Left.Unit;
				var region = new XElement("Region",
					new XAttribute("name", redaction.Name),
					new XAttribute("pages", redaction.Pages),
					new XAttribute("fullPage", redaction.IsFullPage),
					new XAttribute("showLine", redaction.ShowLine),
					new XAttribute("units", unit),
					new XAttribute("left", redaction.Left.ToUnit(unit)),
					new XAttribute("top", redaction.Top.ToUnit(unit)),
					new XAttribute("right", redaction.Right.ToUnit(unit)),
					new XAttribute("bottom", redaction.Bottom.ToUnit(unit)));
				region.Add(ExemptionCodeHelper.ToXml(redaction.ExemptionCodes));
				root.Add(region);
			}
			return root.ToString(SaveOptions.DisableFormatting);
		}

		private static Measurement GetMeasurement(XElement region, string name, LengthUnits unit)
		{
			var value = (string)region.Attribute(name);
			// An absent edge counts as 0. The number is parsed in the invariant culture, and a bad
			// number throws FormatException into GetTemplate's catch.
			return new Measurement(value == null ? 0 : double.Parse(value, CultureInfo.InvariantCulture), unit);
		}
	}
}
