using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using OCL_Trapeze;
using RapidRedact.ExCodeGroups;

namespace RapidRedact
{
	/// <summary>
	/// Converts exemption codes to and from the engine's format, where each code is a source code
	/// (the code) paired with a replacement code (its description).
	/// </summary>
	public static class ExemptionCodeHelper
	{
		public static TrapezeExemptionCodes ToTrapezeFormat(List<ExemptionCode> exemptionCodes, bool showLine)
		{
			var result = new TrapezeExemptionCodes(showLine);
			foreach (var exemptionCode in exemptionCodes)
				result.Add(exemptionCode.Code, exemptionCode.Description);
			return result;
		}

		public static List<ExemptionCode> FromTrapezeFormat(TrapezeExemptionCodes trapezeExemptionCodes)
		{
			var result = new List<ExemptionCode>();
			if (trapezeExemptionCodes == null || !trapezeExemptionCodes.HasValues())
				return result;

			trapezeExemptionCodes.GetValues(out List<string> sourceCodes, out List<string> replacementCodes);
			for (var i = 0; i < sourceCodes.Count; i++)
				result.Add(new ExemptionCode(sourceCodes[i], i < replacementCodes.Count ? replacementCodes[i] : ""));
			return result;
		}

		/// <summary>
		/// The codes as ExemptionCode elements, for search target lists and templates.
		/// </summary>
		internal static IEnumerable<XElement> ToXml(IEnumerable<ExemptionCode> exemptionCodes)
		{
			return exemptionCodes.Select(code => new XElement("ExemptionCode", new XAttribute("code", code.Code), new XAttribute("description", code.Description ?? "")));
		}

		internal static List<ExemptionCode> FromXml(XElement parent)
		{
			return parent.Elements("ExemptionCode").Select(code => new ExemptionCode((string)code.Attribute("code"), (string)code.Attribute("description") ?? "")).ToList();
		}

		/// <summary>
		/// The codes of the visible exemption code groups, sub-menus flattened, for the engine's
		/// exemption code dialog and menu (TrapezePlugin.ExemptionCodeSource).
		/// </summary>
		public static IEnumerable<KeyValuePair<string, TrapezeExemptionCodes>> GetVisibleGroupCodes()
		{
			return Settings.ExemptionCodeGroups.Where(group => group.IsVisible)
				.Select(group => new KeyValuePair<string, TrapezeExemptionCodes>(group.LongName, ToTrapezeFormat(GetCodes(group), false)));
		}

		private static List<ExemptionCode> GetCodes(ExCodeMenu menu)
		{
			return menu.Items.SelectMany(item => item.IsMenu ? GetCodes((ExCodeMenu)item) : new List<ExemptionCode> { ((ExCodeLeaf)item).ExemptionCode }).ToList();
		}
	}
}
