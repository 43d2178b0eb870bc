using System;
using System.Collections.Generic;
using OCL_Trapeze;

namespace RapidRedact
{
	/// <summary>
	/// A redaction template: named regions (rectangles or whole pages) redacted on the pages they
	/// name in every document it is applied to.
	/// </summary>
	public class Template
	{
		public const string RedactionSource = "Template";

		public Template(Guid id, string name, List<TemplateRedaction> redactions)
		{
			Id = id;
			Name = name;
			Redactions = redactions;
		}

		public Guid Id { get; }

		public string Name { get; }

		public List<TemplateRedaction> Redactions { get; }

		public override string ToString() => Name;
	}

	/// <summary>
	/// One region of a template: a rectangle measured from the page's top left corner, or the whole
	/// page, on the pages given.
	/// </summary>
	public class TemplateRedaction
	{
		public TemplateRedaction(string name, TemplatePages pages, bool isFullPage, Measurement left, Measurement top, Measurement right, Measurement bottom,
			List<ExemptionCode> exemptionCodes, bool showLine)
		{
			Name = name;
			Pages = pages;
			IsFullPage = isFullPage;
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
			ExemptionCodes = exemptionCodes ?? new List<ExemptionCode>();
			ShowLine = showLine;
		}

		public string Name { get; }

		public TemplatePages Pages { get; }

		public bool IsFullPage { get; }

		public Measurement Left { get; }

		public Measurement Top { get; }

		public Measurement Right { get; }

		public Measurement Bottom { get; }

		public List<ExemptionCode> ExemptionCodes { get; }

		public bool ShowLine { get; }

		/// <summary>
		/// The exemption codes in the engine's format; the caller disposes them.
		/// </summary>
		public TrapezeExemptionCodes TrapezeExCodes => ExemptionCodeHelper.ToTrapezeFormat(ExemptionCodes, ShowLine);
	}

	public enum LengthUnits
	{
		Inches,
		Millimetres,
		Points
	}

	/// <summary>
	/// A distance on the page in a physical unit.
	/// </summary>
	public struct Measurement
	{
		public Measurement(double value, LengthUnits unit)
		{
			Value = value;
			Unit = unit;
		}

		public double Value { get; }

		public LengthUnits Unit { get; }

		public double ToUnit(LengthUnits unit) => Value * PerInch(unit) / PerInch(Unit);

		private static double PerInch(LengthUnits unit) => unit == LengthUnits.Inches ? 1 : unit == LengthUnits.Millimetres ? 25.4 : 72;
	}

	/// <summary>
	/// The pages a template region applies to: "all" (or nothing), or a comma-separated list of page
	/// numbers and ranges such as "1,3-5,8-" (8 to the end).
	/// </summary>
	public class TemplatePages
	{
		private readonly string _text;
		private readonly List<(int First, int Last)> _ranges = new List<(int First, int Last)>();

		public TemplatePages(string text)
		{
			_text = string.IsNullOrWhiteSpace(text) ? "all" : text.Trim();
			if (_text.Equals("all", StringComparison.OrdinalIgnoreCase))
				return;

			foreach (var part in _text.Split(','))
			{
				var ends = part.Split('-');
				var first = int.Parse(ends[0].Trim());
				var last = ends.Length == 1 ? first : ends[1].Trim().Length == 0 ? int.MaxValue : int.Parse(ends[1].Trim());
				if (ends.Length > 2 || first < 1 || last < first)
					throw new FormatException($"Invalid page range \"{part}\" in \"{_text}\"");
				_ranges.Add((first, last));
			}
		}

		public bool Contains(int pageNum)
		{
			if (_ranges.Count == 0)
				return true;

			foreach (var range in _ranges)
			{
				if (pageNum >= range.First && pageNum <= range.Last)
					return true;
			}
			return false;
		}

		public override string ToString() => _text;
	}
}
