/*
 * Builds a search target for text inside one bracket type. The type chooses both the display name
 * and the regular expression given to the base, and its enum name is the ID saved in XML and
 * written as the redaction target.
 */
using System;
using System.Collections.Generic;

namespace RapidRedact
{
	/// <summary>
	/// Text between a pair of brackets of one type, brackets included.
	/// </summary>
	public class BracketedTextSearchTarget : SearchTarget
	{
		public const string redactionSource = "BracketedText";

		public BracketedTextSearchTarget(Guid id, Settings.BracketTypes bracketType, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, MakeName(bracketType), MakeRegex(bracketType), false, exemptionCodes, showLine)
		{
			BracketType = bracketType;
		}

		public Settings.BracketTypes BracketType { get; }

		public string BracketTypeID => GetBracketTypeID(BracketType);

		public override string RedactionSource => redactionSource;

		internal override string RedactionTarget => BracketTypeID;

		public static string GetBracketTypeID(Settings.BracketTypes bracketType) => bracketType.ToString();

		/// <summary>
		/// The bracket type with this ID; an unknown ID gives the first type.
		/// </summary>
		public static Settings.BracketTypes GetBracketType(string bracketTypeID)
		{
			// This TryParse overload is case-sensitive, so "parentheses" does not match and gives
			// the enum's default value.
			return Enum.TryParse(bracketTypeID, out Settings.BracketTypes bracketType) ? bracketType : default(Settings.BracketTypes);
		}

		public static string MakeName(Settings.BracketTypes bracketType)
		{
			switch (bracketType)
			{
				case Settings.BracketTypes.AngleBrackets: return "Text in <angle brackets>";
				case Settings.BracketTypes.CurlyBrackets: return "Text in {curly braces}";
				case Settings.BracketTypes.Parentheses: return "Text in (parentheses)";
				// The default branch covers square brackets and any other value; MakeRegex uses
				// the same cases, so the two must stay in step.
				default: return "Text in [square brackets]";
			}
		}

		private static string MakeRegex(Settings.BracketTypes bracketType)
		{
			switch (bracketType)
			{
				// Each pattern forbids both brackets of its type inside the match, so nesting
				// yields the innermost pair: in "(a (b) c)" only "(b)" matches.
				case Settings.BracketTypes.AngleBrackets: return @"<[^<>]*>";
				case Settings.BracketTypes.CurlyBrackets: return @"\{[^{}]*\}";
				case Settings.BracketTypes.Parentheses: return @"\([^()]*\)";
				default: return @"\[[^\[\]]*\]";
			}
		}
	}
}
