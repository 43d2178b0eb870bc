/*
 * Parses the Review Tool's arguments in the constructor into a case-insensitive map from name to
 * value. It then checks the job id, source and file, and throws CommandLineException on any broken
 * rule. The properties only read that map: a value option gives its text or null, and a flag is
 * true when present.
 */
using System;
using System.Collections.Generic;
using OCL_CommandLine;

namespace RapidRedact
{
	/// <summary>
	/// The Review Tool's command line. Each argument is "/name:value" or, for a flag, "/name"; names
	/// ignore case:
	///   /job:id (required)  /source:Document|Scanner  /file:path (required for Document)
	///   /origin:ECM or Content Manager id  /targets:redaction targets file  /basename:name
	///   /defaultfolders  /autofinalise  /thendelete  /licencemessages
	/// </summary>
	public class ReviewToolCommandLine
	{
		/// <summary>
		/// A name must be in one of these lists, and the list it is in decides whether it needs a
		/// value or must have none.
		/// </summary>
		private static readonly string[] ValueNames = { "job", "source", "file", "origin", "targets", "basename" };
		private static readonly string[] FlagNames = { "defaultfolders", "autofinalise", "thendelete", "licencemessages" };
		private readonly Dictionary<string, string> _args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		/// <exception cref="CommandLineException">The command line breaks a rule above.</exception>
		public ReviewToolCommandLine(string[] args)
		{
			foreach (var arg in args)
			{
				var colon = arg.IndexOf(':');
				// Without a leading slash the name is null, which matches neither list and so is
				// reported as unknown. Only the first colon splits, so "/file:C:\a.pdf" keeps
				// "C:\a.pdf" as its value.
				var name = !arg.StartsWith("/") ? null : colon < 0 ? arg.Substring(1) : arg.Substring(1, colon - 1);
				var value = colon < 0 ? null : arg.Substring(colon + 1);
				var isValue = Array.Exists(ValueNames, n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
				var isFlag = Array.Exists(FlagNames, n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
				if (!(isValue || isFlag))
					throw new CommandLineException($"Unknown argument \"{arg}\".");
				// Both "/job:", with nothing after the colon, and "/thendelete:", with any colon
				// at all, are rejected; && binds tighter than ||.
				if (isValue && string.IsNullOrEmpty(value) || isFlag && value != null)
					throw new CommandLineException(isValue ? $"\"/{name}\" needs a value." : $"\"/{name}\" takes no value.");
				// The map ignores case, so "/Job:1 /job:2" counts as given twice.
				if (_args.ContainsKey(name))
					throw new CommandLineException($"\"/{name}\" is given twice.");
				// Flags are stored with a null value, so their properties test only whether the
				// name is present.
				_args[name] = value;
			}

			// "/job:42" gives 42; a missing or non-numeric job throws.
			if (!_args.TryGetValue("job", out var job) || !int.TryParse(job, out var jobId))
				throw new CommandLineException("A numeric job id (/job:id) is required.");
			JobId = jobId;

			var source = Get("source") ?? nameof(Source.Unknown);
			// Matching the enum's names first lets "document" find Document, and turns away a
			// number such as "1", which Enum.Parse alone would accept.
			var sourceName = Array.Find(Enum.GetNames(typeof(Source)), n => n.Equals(source, StringComparison.OrdinalIgnoreCase));
			if (sourceName == null)
				throw new CommandLineException($"Unknown source \"{source}\".");
			Source = (Source)Enum.Parse(typeof(Source), sourceName);
			if (Source == Source.Document && SourceFilePath == null)
				throw new CommandLineException("A document needs its file (/file:path).");
		}

		public int JobId { get; }
		public Source Source { get; }
		public string SourceFilePath => Get("file");
		public bool HasOrigin => Origin != null;
		public string Origin => Get("origin");
		public bool HasTargetsFile => TargetsFilePath != null;
		public string TargetsFilePath => Get("targets");
		public bool HasBaseFileName => BaseFileName != null;
		public string BaseFileName => Get("basename");
		public bool UseDefaultFolders => _args.ContainsKey("defaultfolders");
		public bool AutoFinalise => _args.ContainsKey("autofinalise");
		public bool ThenDelete => _args.ContainsKey("thendelete");
		public bool ShowLicenceMessages => _args.ContainsKey("licencemessages");

		private string Get(string name) => _args.TryGetValue(name, out var value) ? value : null;
	}
}
