using System;
using System.Collections.Generic;


namespace RapidRedact
{
	/// <summary>
	/// Represents the format for Reports.
	/// </summary>
	public class ReportFormat
	{
		/// <summary>
		/// HTML format.
		/// </summary>
		public static readonly ReportFormat Html = new ReportFormat("html", "HTML");

		/// <summary>
		/// CSV (comma separated value) format.
		/// </summary>
		public static readonly ReportFormat Csv = new ReportFormat("csv", "CSV");


		/// <summary>
		/// Code to specify this format to the RapidRedact software.
		/// </summary>
		public readonly string Code;


		/// <summary>
		/// Name of the format.
		/// </summary>
		private string name;

		/// <summary>
		/// Records added formats, indexed by code.
		/// </summary>
		private static Dictionary<string, ReportFormat> formatsByCode = new Dictionary<string, ReportFormat>();


		/// <summary>
		/// Processes static data.
		/// </summary>
		static ReportFormat()
		{
			// Registration runs once, in the static constructor; adding a second format with the
			// same code would make Dictionary.Add throw and fail the type initializer.
			Add(Html);
			Add(Csv);
		}

		
		/// <summary>
		/// Gets a report format associated with a code.
		/// </summary>
		/// /// <param name="code">Identifies the format.</param>
		/// <returns>The format, or <see cref="Html"/> if no format with the code is found.</returns>
		public static ReportFormat GetFormatForCode(string code)
		{
			// Unknown or null codes fall back to HTML rather than throwing, so a stale stored code
			// still yields a usable format.
			if (code == null || !formatsByCode.ContainsKey(code))
			{
				return Html;
			}

			return formatsByCode[code];
		}


		/// <summary>
		/// The file extension for this format, including the dot.
		/// </summary>
		public string FileExtension
		{
			get
			{
				// For example, the code "csv" gives ".csv"; callers compare this against
				// Path.GetExtension results, which include the dot.
				return "." + Code;
			}
		}

		
		/// <summary>
		/// The name of this format.
		/// </summary>
		/// <returns>The name of this format.</returns>
		public override string ToString()
		{
			return name;
		}


		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="code">Code to specify the format to the RapidRedact software.</param>
		/// <param name="name">Name of the format.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="code"/> is <b>null</b>.</exception>
		private ReportFormat(string code, string name)
		{
			if (code == null) throw new ArgumentNullException("Report formats must have a non-null code.", "code");

			Code = code;
			this.name = name;
		}

		
		/// <summary>
		/// Add a format to the object.
		/// </summary>
		/// <param name="format">The format to add.</param>
		private static void Add(ReportFormat format)
		{
			// Add throws on a duplicate code, so each format must have a unique code.
			formatsByCode.Add(format.Code, format);
			OCL_Logging.Log.Verbose("Added report format " + format, 1);
		}
	}
}
