using System.Windows.Forms;
using OCL_Licensing;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// The product's licence: checks at start-up, the current licence, changing it, and telling the
	/// licence server how many pages were finalised.
	/// </summary>
	public static class LicenseHelper
	{
		private static LorrovikLicence _current;

		public static LorrovikLicence Current => _current ?? (_current = LicenceSource.Load(RapidRedact.ProductName));

		public static bool IsTrialLicense => Current.IsTrial;

		public static string PurchasePageUrl => LicenceSource.PurchasePageUrl;

		/// <summary>
		/// True when the licence is valid; otherwise logs why, and tells the user when asked to.
		/// </summary>
		public static bool LicenceChecksOutOk(Form owner, bool showMessages)
		{
			var licence = Current;
			if (licence.IsValid)
			{
				return true;
			}
			Log.Warning(string.Format("Licence check failed: {0}", licence.Problem), 1);
			if (showMessages)
			{
				Notifier.ShowError("Not Licensed", string.Format("{0} is not licensed.\n\n{1}", RapidRedact.ProductName, licence.Problem), owner);
			}
			return false;
		}

		public static void ChangeOnlineLicense(Form owner)
		{
			if (LicenceSource.ContactServer(RapidRedact.ProductName, "change subscription", out string error))
			{
				LicenceChanged();
				return;
			}
			Notifier.ShowError("Change Subscription", string.Format("Failed to change the subscription.\n\n{0}", error), owner);
		}

		public static void LogFinalizedPages(int pages)
		{
			if (!LicenceSource.ContactServer(RapidRedact.ProductName, string.Format("finalized pages {0}", pages), out string error))
			{
				Log.Warning(string.Format("Failed to report {0} finalized pages: {1}", pages, error), 1);
			}
		}

		/// <summary>
		/// The licence is read again when next asked for.
		/// </summary>
		internal static void LicenceChanged()
		{
			_current = null;
		}
	}
}
