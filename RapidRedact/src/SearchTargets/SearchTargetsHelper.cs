/*
 * Keeps the last chosen search targets and template as XML text in two StickyString values. Each
 * setter turns the object into XML through SearchTargetXmlHelper or TemplateHelper. Each getter
 * parses the stored text back through the same helper.
 */
using System.Collections.Generic;
using OCL_Persist;

namespace RapidRedact.SearchTargets
{
	/// <summary>
	/// The search targets and template last chosen, remembered between runs.
	/// </summary>
	public static class SearchTargetsHelper
	{
		public const string NoTemplateName = "(No template)";

		private static readonly StickyString StickySearchTargets = new StickyString("Search targets");
		private static readonly StickyString StickyTemplate = new StickyString("Redaction template");

		public static List<SearchTarget> GetStickySearchTargets()
		{
			return SearchTargetXmlHelper.GetSearchTargets(StickySearchTargets.Value);
		}

		/// <summary>
		/// Each call replaces the whole stored list with the XML of the list given; there is no
		/// per-item update.
		/// </summary>
		public static void SetStickySearchTargets(List<SearchTarget> searchTargets)
		{
			StickySearchTargets.Value = SearchTargetXmlHelper.GetXml(searchTargets);
		}

		public static Template GetStickyTemplate()
		{
			return TemplateHelper.GetTemplate(StickyTemplate.Value);
		}

		public static void SetStickyTemplate(Template template)
		{
			StickyTemplate.Value = TemplateHelper.GetXml(template);
		}
	}
}
