using System.Drawing;

namespace RapidRedact.Properties
{
	/// <summary>
	/// Resources embedded in the RapidRedact assembly.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// The product's icon.
		/// </summary>
		internal static Icon Icon => new Icon(typeof(Resources).Assembly.GetManifestResourceStream("RapidRedact.Properties.Icon.ico"));
	}
}
