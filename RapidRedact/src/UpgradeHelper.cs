using Microsoft.Win32;
using OCL_Logging;

namespace RapidRedact
{
	/// <summary>
	/// Brings settings stored by an earlier version up to date.
	/// </summary>
	public static class UpgradeHelper
	{
		/// <summary>
		/// Versions before 5.1 kept the fixed exemption codes under the name "ExemptionCodes"; they
		/// are moved to the name they have now.
		/// </summary>
		public static void RenameExemptionCodes()
		{
			using (var key = Registry.CurrentUser.OpenSubKey(RapidRedact.RegistryRoot + @"\Settings", true))
			{
				var codes = key?.GetValue("ExemptionCodes");
				if (codes == null)
				{
					return;
				}
				if (key.GetValue(nameof(Settings.FixedExCodes)) == null)
				{
					key.SetValue(nameof(Settings.FixedExCodes), codes);
				}
				key.DeleteValue("ExemptionCodes");
				Log.Info("Renamed the stored exemption codes");
			}
		}
	}
}
