using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace RapidRedact
{
	/// <summary>
	/// Something to find and redact automatically in a page's text: a word or phrase, bracketed text,
	/// a built-in pattern or a user's regular expression. Every kind comes down to a regular expression.
	/// </summary>
	public abstract class SearchTarget
	{
		private readonly Regex _regex;

		protected SearchTarget(Guid id, string name, string regularExpression, bool isCaseSensitive, List<ExemptionCode> exemptionCodes, bool showLine)
		{
			Id = id;
			Name = name;
			RegularExpression = regularExpression;
			IsCaseSensitive = isCaseSensitive;
			ExemptionCodes = exemptionCodes ?? new List<ExemptionCode>();
			ShowLine = showLine;
			// Throws ArgumentException, whose message says what is wrong, for an invalid expression.
			_regex = new Regex(regularExpression, (isCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase) | RegexOptions.CultureInvariant);
		}

		public Guid Id { get; }

		public string Name { get; }

		public string RegularExpression { get; }

		public bool IsCaseSensitive { get; }

		public List<ExemptionCode> ExemptionCodes { get; }

		public bool ShowLine { get; }

		/// <summary>
		/// The source group given to this target's redactions, telling reports what made them.
		/// </summary>
		public abstract string RedactionSource { get; }

		/// <summary>
		/// The value of the redactions' "Redaction" property that reports read back (the text, bracket
		/// type ID, regex name or canned source).
		/// </summary>
		internal abstract string RedactionTarget { get; }

		/// <summary>
		/// The non-empty matches of this target in a page's text.
		/// </summary>
		public IEnumerable<Match> FindMatches(string text)
		{
			foreach (Match match in _regex.Matches(text ?? ""))
			{
				if (match.Length > 0)
					yield return match;
			}
		}
	}

	/// <summary>
	/// A word or phrase; a space in it matches any run of white space, so a phrase broken over two
	/// lines is still found.
	/// </summary>
	public class PlainTextSearchTarget : SearchTarget
	{
		public const string redactionSource = "PlainText";

		public PlainTextSearchTarget(Guid id, string plainTextTarget, bool isCaseSensitive, bool matchWholeWord, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, MakeName(plainTextTarget), MakeRegex(plainTextTarget, matchWholeWord), isCaseSensitive, exemptionCodes, showLine)
		{
			PlainTextTarget = plainTextTarget;
			MatchWholeWord = matchWholeWord;
		}

		public string PlainTextTarget { get; }

		public bool MatchWholeWord { get; }

		public override string RedactionSource => redactionSource;

		internal override string RedactionTarget => PlainTextTarget;

		public static string MakeName(string target) => $"\"{target}\"";

		private static string MakeRegex(string text, bool matchWholeWord)
		{
			var regex = Regex.Escape(text).Replace(@"\ ", @"\s+");
			return matchWholeWord ? $@"(?<!\w){regex}(?!\w)" : regex;
		}
	}

	/// <summary>
	/// A user-defined regular expression with a name.
	/// </summary>
	public class CustomRegexSearchTarget : SearchTarget
	{
		public const string redactionSource = "CustomRegex";

		public CustomRegexSearchTarget(Guid id, string name, string regularExpression, bool isCaseSensitive, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, name, regularExpression, isCaseSensitive, exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;

		internal override string RedactionTarget => Name;
	}
}
