using System;
using System.Collections.Generic;

namespace RapidRedact
{
	/// <summary>
	/// A built-in pattern such as credit card numbers. Each kind's redactionSource names it in
	/// redactions, reports and saved target lists.
	/// </summary>
	public abstract class CannedSearchTarget : SearchTarget
	{
		protected CannedSearchTarget(Guid id, string name, string regularExpression, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, name, regularExpression, false, exemptionCodes, showLine)
		{
		}

		internal override string RedactionTarget => RedactionSource;

		/// <summary>
		/// The display name of the canned target with this redaction source, or the source itself if
		/// there is none.
		/// </summary>
		public static string GetName(string redactionSource)
		{
			return Make(redactionSource, Guid.Empty, null, false)?.Name ?? redactionSource;
		}

		/// <summary>
		/// The canned target with this redaction source, or null if there is none.
		/// </summary>
		internal static CannedSearchTarget Make(string redactionSource, Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
		{
			switch (redactionSource)
			{
				case CreditCardNumSearchTarget.redactionSource: return new CreditCardNumSearchTarget(id, exemptionCodes, showLine);
				case EmailAddressSearchTarget.redactionSource: return new EmailAddressSearchTarget(id, exemptionCodes, showLine);
				case FigiCardNumSearchTarget.redactionSource: return new FigiCardNumSearchTarget(id, exemptionCodes, showLine);
				case PhoneNumSearchTarget.redactionSource: return new PhoneNumSearchTarget(id, exemptionCodes, showLine);
				case SocialSecurityNumSearchTarget.redactionSource: return new SocialSecurityNumSearchTarget(id, exemptionCodes, showLine);
				case TaxFileNumSearchTarget.redactionSource: return new TaxFileNumSearchTarget(id, exemptionCodes, showLine);
				default: return null;
			}
		}
	}

	/// <summary>
	/// 16-digit card numbers in groups of four, and 15-digit American Express numbers (4-6-5), with
	/// optional spaces or hyphens between the groups.
	/// </summary>
	public class CreditCardNumSearchTarget : CannedSearchTarget
	{
		public const string redactionSource = "CreditCardNum";
		public const string CannedSearchTargetName = "Credit card numbers";

		public CreditCardNumSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, CannedSearchTargetName, @"(?<!\d)(?:(?:\d{4}[ -]?){3}\d{4}|3[47]\d{2}[ -]?\d{6}[ -]?\d{5})(?!\d)", exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;
	}

	public class EmailAddressSearchTarget : CannedSearchTarget
	{
		public const string redactionSource = "EmailAddress";
		public const string CannedSearchTargetName = "Email addresses";

		public EmailAddressSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, CannedSearchTargetName, @"[A-Z0-9._%+-]+@[A-Z0-9-]+(?:\.[A-Z0-9-]+)*\.[A-Z]{2,}", exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;
	}

	/// <summary>
	/// Financial Instrument Global Identifiers: two consonants (not BS, BM, GG, GB, GH, KY or VG), G,
	/// eight consonants or digits and a check digit, e.g. BBG000BLNNH6.
	/// </summary>
	public class FigiCardNumSearchTarget : CannedSearchTarget
	{
		public const string redactionSource = "FigiCardNum";
		public const string CannedSearchTargetName = "FIGI card numbers";

		public FigiCardNumSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, CannedSearchTargetName, @"(?<![A-Z0-9])(?!BS|BM|GG|GB|GH|KY|VG)[B-DF-HJ-NP-TV-Z]{2}G[B-DF-HJ-NP-TV-Z0-9]{8}\d(?![A-Z0-9])", exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;
	}

	/// <summary>
	/// US phone numbers: an optional +1, an area code (in brackets or not) and seven digits, e.g.
	/// (555) 123-4567 or 555.123.4567.
	/// </summary>
	public class PhoneNumSearchTarget : CannedSearchTarget
	{
		public const string redactionSource = "PhoneNum";
		public const string CannedSearchTargetName = "US phone numbers";

		public PhoneNumSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, CannedSearchTargetName, @"(?<![\d(])(?:\+?1[ .-]?)?(?:\(\d{3}\)[ .-]?|\d{3}[ .-])\d{3}[ .-]\d{4}(?!\d)", exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;
	}

	/// <summary>
	/// US social security numbers: 123-45-6789.
	/// </summary>
	public class SocialSecurityNumSearchTarget : CannedSearchTarget
	{
		public const string redactionSource = "SocialSecurityNum";
		public const string CannedSearchTargetName = "Social security numbers";

		public SocialSecurityNumSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, CannedSearchTargetName, @"(?<!\d)\d{3}-\d{2}-\d{4}(?!\d)", exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;
	}

	/// <summary>
	/// Australian tax file numbers: eight or nine digits, usually written 123 456 782.
	/// </summary>
	public class TaxFileNumSearchTarget : CannedSearchTarget
	{
		public const string redactionSource = "TaxFileNum";
		public const string CannedSearchTargetName = "Australian tax file numbers";

		public TaxFileNumSearchTarget(Guid id, List<ExemptionCode> exemptionCodes, bool showLine)
			: base(id, CannedSearchTargetName, @"(?<!\d)\d{3}[ -]?\d{3}[ -]?\d{2,3}(?!\d)", exemptionCodes, showLine)
		{
		}

		public override string RedactionSource => redactionSource;
	}
}
