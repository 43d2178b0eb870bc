/*
 * Turns CSV lines into plain text search targets. Each non-blank line is split into fields, then
 * read as one target with a new id and its line shown. The numbers of lines that fail are
 * collected and reported in a single warning through the notifier, which also sets BadCsv.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace RapidRedact.SearchTargets
{
	/// <summary>
	/// Reads words and phrases to redact from CSV, one per line:
	/// text[,match case[,whole word[,exemption code,...]]], where match case and whole word are
	/// yes/no (true/false, 1/0, or empty for no). Fields may be quoted, with "" for a quote.
	/// </summary>
	public class SearchTargetCsvHelper
	{
		public SearchTargetCsvHelper(TextReader textReader, Notifier notifier)
		{
			var badLines = new List<int>();
			string line;
			for (var lineNum = 1; (line = textReader.ReadLine()) != null; lineNum++)
			{
				// Blank lines are skipped but still counted, so the numbers in the warning match
				// the file's lines.
				if (line.Trim().Length == 0)
					continue;

				var searchTarget = ReadTarget(SplitFields(line));
				if (searchTarget == null)
					badLines.Add(lineNum);
				else
					SearchTargets.Add(searchTarget);
			}

			BadCsv = badLines.Count > 0;
			if (BadCsv)
				notifier.ShowWarning("Redaction Targets", $"These lines could not be read as redaction targets: {string.Join(", ", badLines)}.");
		}

		public List<SearchTarget> SearchTargets { get; } = new List<SearchTarget>();

		public bool BadCsv { get; }

		private static SearchTarget ReadTarget(List<string> fields)
		{
			var text = fields[0];
			// A line fails on empty text, or on a match case or whole word field that is neither a
			// yes nor a no, e.g. "secret,maybe".
			if (text.Length == 0 || !TryParseBool(fields, 1, out var matchCase) || !TryParseBool(fields, 2, out var wholeWord))
				return null;

			var exemptionCodes = new List<ExemptionCode>();
			for (var i = 3; i < fields.Count; i++)
			{
				// Blank code fields, such as those left by trailing commas, add no code.
				if (fields[i].Trim().Length > 0)
					exemptionCodes.Add(new ExemptionCode(fields[i].Trim(), ""));
			}
			return new PlainTextSearchTarget(Guid.NewGuid(), text, matchCase, wholeWord, exemptionCodes, true);
		}

		private static bool TryParseBool(List<string> fields, int index, out bool value)
		{
			// A missing field reads as empty, which is a valid no, so "secret" alone is
			// case-insensitive and not whole word.
			var text = index < fields.Count ? fields[index].Trim().ToLowerInvariant() : "";
			value = text == "yes" || text == "y" || text == "true" || text == "1";
			return value || text == "" || text == "no" || text == "n" || text == "false" || text == "0";
		}

		private static List<string> SplitFields(string line)
		{
			var fields = new List<string>();
			var field = new StringBuilder();
			var quoted = false;
			for (var i = 0; i < line.Length; i++)
			{
				var c = line[i];
				// Inside quotes a doubled quote gives one quote: "say ""hi""",yes splits into say
				// "hi" and yes.
				if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
					field.Append(line[++i]);
				else if (c == '"')
					quoted = !quoted;
				else if (c == ',' && !quoted)
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
					field.Append(c);
			}
			// The last field is added after the loop, so every line yields at least one field and
			// fields[0] exists.
			fields.Add(field.ToString());
			return fields;
		}
	}
}
