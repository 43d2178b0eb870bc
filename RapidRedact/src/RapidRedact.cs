using System;

namespace RapidRedact
{
	/// <summary>
	/// The product: its name, version and contacts, and where it keeps its settings.
	/// </summary>
	public static partial class RapidRedact
	{
		public const string ProductName = "RapidRedact";
		public const string CompanyName = "RapidRedact";
		public const string ContactUrl = "https://redact.example";
		public const string ContactEmail = "contact@redact.example";
		public const string SupportUrl = "https://redact.example/support";

		/// <summary>
		/// The product's key under the current user's registry.
		/// </summary>
		public const string RegistryRoot = @"Software\RapidRedact";

		public static Version AssemblyVersion => typeof(RapidRedact).Assembly.GetName().Version;
		public static string Version => string.Format("Version {0}", AssemblyVersion);
		public static string Copyright => string.Format("Copyright © {0}", DateTime.Now.Year);
	}
}
