using OCL_Logging;
using System.Windows.Forms;

namespace RapidRedact.Reporting
{
	/// <summary>
	/// Summary redaction data.
	/// </summary>
	public class RedactionsData
	{
		/// <summary>
		/// Plain data holder; the shown code never sets or reads these.
		/// </summary>
		public int TotalRedactions { get; set; }
		public int PagesWithRedactions { get; set; }
	}
}
