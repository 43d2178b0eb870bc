/*
 * Defines a fixed set of licensable features as static instances, each identified only by the name
 * passed to the licence's HasFeature. Licensed checks the current licence from LicenseHelper.
 * IsEnabled accepts any licence object, so a licence other than the current one can be checked the
 * same way.
 */
using OCL_Licensing;

namespace RapidRedact
{
	/// <summary>
	/// A part of the product that the licence must grant before it can be used.
	/// </summary>
	public sealed class Feature
	{
		/// <summary>
		/// The string given to each instance is what HasFeature is asked for, so changing it
		/// changes which licence entry grants the feature.
		/// </summary>
		public static readonly Feature OCR = new Feature("OCR");
		public static readonly Feature ExemptionCodes = new Feature("Exemption codes");
		public static readonly Feature DefaultFolders = new Feature("Default folders");
		public static readonly Feature RedactProjects = new Feature("Redact projects");
		public static readonly Feature PdfTronOfficeSupport = new Feature("Office documents");
		public static readonly Feature NoMachineInfo = new Feature("No machine information");
		public static readonly Feature SearchTargets = new Feature("Search targets");
		public static readonly Feature SaveSearchTargets = new Feature("Save search targets");
		public static readonly Feature BracketedText = new Feature("Bracketed text");
		public static readonly Feature CannedSearchTargets = new Feature("Canned search targets");
		public static readonly Feature UserDefinedRegExs = new Feature("User-defined regular expressions");
		public static readonly Feature Templates = new Feature("Templates");
		public static readonly Feature SaveWorkingCopy = new Feature("Save working copy");
		public static readonly Feature OpenWorkingCopy = new Feature("Open working copy");
		public static readonly Feature AuditCopy = new Feature("Audit copy");
		public static readonly Feature Reporting = new Feature("Reporting");
		public static readonly Feature EmailOutput = new Feature("E-mail output");
		public static readonly Feature PrinterOutput = new Feature("Printer output");
		public static readonly Feature RetainOcrText = new Feature("Retain OCR text");
		public static readonly Feature PageNumbering = new Feature("Page numbering");
		public static readonly Feature Scanning = new Feature("Scanning");
		public static readonly Feature InsertPages = new Feature("Insert pages");
		public static readonly Feature ScribbleTool = new Feature("Scribble tool");
		public static readonly Feature StampAndTextAnnotationTools = new Feature("Stamp and text annotation tools");
		public static readonly Feature StampAdmin = new Feature("Stamp administration");
		public static readonly Feature TrimIntegration = new Feature("TRIM integration");
		public static readonly Feature ContentManagerIntegration = new Feature("Content Manager integration");
		public static readonly Feature EcmIntegration = new Feature("ECM integration");

		/// <summary>
		/// The constructor is private, so the static fields are the only instances.
		/// </summary>
		private Feature(string name)
		{
			Name = name;
		}

		public string Name { get; }

		/// <summary>
		/// Whether the current licence grants this feature.
		/// </summary>
		public bool Licensed => IsEnabled(LicenseHelper.Current);

		/// <summary>
		/// Only a valid licence grants features.
		/// </summary>
		public bool IsEnabled(LorrovikLicence licence)
		{
			// A null licence gives false instead of throwing, and HasFeature is not asked when the
			// licence is invalid.
			return licence != null && licence.IsValid && licence.HasFeature(Name);
		}
	}
}
