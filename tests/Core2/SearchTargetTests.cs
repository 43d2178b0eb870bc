/*
 * Exercises the search targets that find redaction candidates in text. Each target is built
 * directly, run through FindMatches via Found, and judged by the matched strings in their order.
 * Plain, bracketed, custom-regex and canned pattern targets are checked for what they accept and
 * what they reject. Lists of targets are then written to XML and read back, compared as strings
 * through Describe. Bad XML and CSV input is checked to be flagged through BadXml or BadCsv, not
 * thrown, while the readable entries still load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RapidRedact;
using RapidRedact.SearchTargets;
using Xunit;

namespace Tests.Core2
{
	public class SearchTargetTests
	{
		/// <summary>
		/// Shared empty exemption-code list, passed to the targets whose codes don't matter to the
		/// test.
		/// </summary>
		private static readonly List<ExemptionCode> NoCodes = new List<ExemptionCode>();

		/// <summary>
		/// Reduces the matches to their matched text in the order FindMatches yields them, so
		/// assertions compare both the strings found and their order.
		/// </summary>
		private static string[] Found(SearchTarget target, string text) => target.FindMatches(text).Select(m => m.Value).ToArray();

		[Fact]
		public void PlainTextHonoursMatchCaseAndWholeWordAndFindsAPhraseBrokenOverLines()
		{
			const string text = "Smith met SMITH and Smithers.\nJohn\nSmith left.";
			// With match case and whole word both off, "smith" finds four: Smith, SMITH, the Smith
			// inside Smithers and the Smith on the last line; turning both on leaves only the two
			// exact whole words.
			Assert.Equal(new[] { "Smith", "SMITH", "Smith", "Smith" }, Found(new PlainTextSearchTarget(Guid.NewGuid(), "smith", false, false, NoCodes, true), text));
			Assert.Equal(new[] { "Smith", "Smith" }, Found(new PlainTextSearchTarget(Guid.NewGuid(), "Smith", true, true, NoCodes, true), text));
			// The space in the search phrase also matches the newline between John and Smith, and
			// the match value keeps that newline.
			Assert.Equal(new[] { "John\nSmith" }, Found(new PlainTextSearchTarget(Guid.NewGuid(), "John Smith", true, true, NoCodes, true), text));
			// The parentheses and plus sign are matched as literal characters, and whole-word
			// matching still accepts a phrase that begins and ends with non-word characters.
			Assert.Equal(new[] { "(a+b)" }, Found(new PlainTextSearchTarget(Guid.NewGuid(), "(a+b)", false, true, NoCodes, true), "x (a+b) y"));
		}

		[Theory]
		[InlineData(Settings.BracketTypes.AngleBrackets, "<one>")]
		[InlineData(Settings.BracketTypes.CurlyBrackets, "{two}")]
		[InlineData(Settings.BracketTypes.Parentheses, "(three)")]
		[InlineData(Settings.BracketTypes.SquareBrackets, "[four]")]
		public void BracketedTextFindsOnlyItsOwnBrackets(Settings.BracketTypes bracketType, string expected)
		{
			// Each bracket type finds only the text in its own pair, brackets included, and the
			// stored BracketTypeID maps back to the same type through GetBracketType.
			var target = new BracketedTextSearchTarget(Guid.NewGuid(), bracketType, NoCodes, true);
			Assert.Equal(new[] { expected }, Found(target, "a <one> b {two} c (three) d [four] e"));
			Assert.Equal(bracketType, BracketedTextSearchTarget.GetBracketType(target.BracketTypeID));
		}

		[Fact]
		public void CustomRegexMatchesItsExpressionAndRefusesAnInvalidOne()
		{
			// With the flag after the expression false, lower-case case-12 still matches CASE-\d+,
			// while CASE-x fails because it has no digits.
			var target = new CustomRegexSearchTarget(Guid.NewGuid(), "Case numbers", @"CASE-\d+", false, NoCodes, true);
			Assert.Equal(new[] { "case-12", "CASE-3" }, Found(target, "case-12 and CASE-3 but not CASE-x"));
			// An expression with an unclosed group is rejected by the constructor itself with
			// ArgumentException.
			Assert.Throws<ArgumentException>(() => new CustomRegexSearchTarget(Guid.NewGuid(), "Bad", "a(b", false, NoCodes, true));
		}

		/// <summary>
		/// Each row gives a canned target type, the text, its expected matches joined by |, and a
		/// near-miss string in which nothing may match, such as a card number with one digit too
		/// many or a code with one letter changed.
		/// </summary>
		[Theory]
		[InlineData(typeof(CreditCardNumSearchTarget), "Card 4111 1111 1111 1111 or 3782-822463-10005.", "4111 1111 1111 1111|3782-822463-10005", "Ref 4111 1111 1111 11111")]
		[InlineData(typeof(EmailAddressSearchTarget), "Mail Jo.Smith@example.com.au now", "Jo.Smith@example.com.au", "jo@localhost or @example.com")]
		[InlineData(typeof(SocialSecurityNumSearchTarget), "SSN 123-45-6789.", "123-45-6789", "1234-56-7890 or 123-456-789")]
		[InlineData(typeof(TaxFileNumSearchTarget), "TFN 123 456 782 and 87654321", "123 456 782|87654321", "1234 5678 or 1234567890")]
		[InlineData(typeof(FigiCardNumSearchTarget), "FIGI BBG000BLNNH6 here", "BBG000BLNNH6", "BSG000BLNNH6 or BBX000BLNNH6 or BBG000BLNNH6X")]
		[InlineData(typeof(PhoneNumSearchTarget), "Call (555) 123-4567 or +1 555.123.4567", "(555) 123-4567|+1 555.123.4567", "Call 555-1234 or 123-45-6789")]
		public void CannedTargetFindsItsPatternAndNothingLikeIt(Type type, string text, string expected, string notMatching)
		{
			// Every canned type is created by reflection with the same (Guid, codes, bool)
			// argument list, so a type without that constructor fails here at run time.
			var target = (CannedSearchTarget)Activator.CreateInstance(type, Guid.NewGuid(), NoCodes, true);
			Assert.Equal(expected.Split('|'), Found(target, text));
			Assert.Empty(Found(target, notMatching));
			// The instance Name must agree with the static lookup keyed by RedactionSource, so the
			// two ways of naming a canned target stay in step.
			Assert.Equal(target.Name, CannedSearchTarget.GetName(target.RedactionSource));
		}

		[Fact]
		public void TargetsWrittenToXmlReadBackEqual()
		{
			// One description holds XML-special characters and the other is empty, so both
			// escaping and an empty value must survive the round trip.
			var codes = new List<ExemptionCode> { new ExemptionCode("s22", "Personal <privacy> & \"info\""), new ExemptionCode("s47F", "") };
			var targets = new List<SearchTarget>
			{
				new PlainTextSearchTarget(Guid.NewGuid(), "John Smith", true, false, codes, false),
				new BracketedTextSearchTarget(Guid.NewGuid(), Settings.BracketTypes.CurlyBrackets, NoCodes, true),
				new CustomRegexSearchTarget(Guid.NewGuid(), "Files", @"F\d{3}", true, codes, true),
				new EmailAddressSearchTarget(Guid.NewGuid(), codes, true)
			};
			// The temp file is deleted in finally, even when an assertion fails.
			var path = Path.GetTempFileName();
			try
			{
				// Written through the list constructor and read back through the TextReader
				// constructor: the two directions of the helper.
				new SearchTargetXmlHelper(targets).WriteToFile(path);
				SearchTargetXmlHelper helper;
				using (var reader = new StreamReader(path))
					helper = new SearchTargetXmlHelper(reader);

				Assert.False(helper.BadXml);
				Assert.Equal(Describe(targets), Describe(helper.SearchTargets));
				// Describe leaves out MatchWholeWord, so the false whole-word flag is checked
				// separately after the round trip.
				Assert.False(((PlainTextSearchTarget)helper.SearchTargets[0]).MatchWholeWord);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void XmlWithAnUnknownTargetKeepsTheOthersAndIsFlaggedBad()
		{
			// The helper's own XML output gets an element of an unknown kind inserted just before
			// the closing SearchTargets tag.
			var xml = new SearchTargetXmlHelper(new List<SearchTarget> { new PhoneNumSearchTarget(Guid.NewGuid(), NoCodes, true) }).GetXml()
				.Replace("</SearchTargets>", $"<Telepathy id=\"{Guid.NewGuid()}\" /></SearchTargets>");
			var helper = new SearchTargetXmlHelper(xml);
			// The unknown element sets BadXml but doesn't stop the phone target beside it from
			// loading.
			Assert.True(helper.BadXml);
			Assert.IsType<PhoneNumSearchTarget>(Assert.Single(helper.SearchTargets));

			// Text that is not XML at all is also reported through BadXml rather than by an
			// exception.
			Assert.True(new SearchTargetXmlHelper("not xml").BadXml);
		}

		[Fact]
		public void TargetsAreReadFromCsvAndBadLinesAreReported()
		{
			var notifier = new TestNotifier();
			// Four lines: a bare text, a quoted text containing a comma with yes/no flags and two
			// codes, a blank line, and a line whose flag value perhaps can't be read.
			var csv = "Smith\n\"Smith, John\",yes,no,s22,s47F\n\nJones,perhaps\n";
			var helper = new SearchTargetCsvHelper(new StringReader(csv), notifier);

			Assert.True(helper.BadCsv);
			// Exactly one message is shown, and it mentions 4, the number of the line holding
			// perhaps.
			Assert.Contains("4", notifier.Shown.Single());
			var second = (PlainTextSearchTarget)helper.SearchTargets[1];
			// Only the two good lines become targets; the blank and unreadable lines add none.
			Assert.Equal(2, helper.SearchTargets.Count);
			Assert.Equal("Smith, John", second.PlainTextTarget);
			// The yes column maps to case sensitivity and the following no to whole-word matching,
			// in that order.
			Assert.True(second.IsCaseSensitive);
			Assert.False(second.MatchWholeWord);
			Assert.Equal(new[] { "s22", "s47F" }, second.ExemptionCodes.Select(c => c.Code));
		}

		/// <summary>
		/// Flattens each target to its type, id, name, expression, flags and code=description
		/// pairs, so two lists compare element by element as strings.
		/// </summary>
		private static string[] Describe(IEnumerable<SearchTarget> targets) =>
			targets.Select(t => $"{t.GetType().Name}|{t.Id}|{t.Name}|{t.RegularExpression}|{t.IsCaseSensitive}|{t.ShowLine}|" +
				string.Join(";", t.ExemptionCodes.Select(c => c.Code + "=" + c.Description))).ToArray();
	}
}
