using OCL_Logging;
using OCL_Persist;
using System;
using System.IO;
using System.Windows.Forms;

namespace RapidRedact
{
  /// <summary>
  /// Class to control tasks that happen only once per install.
  /// </summary>
  public class OncePerRapidRedactInstall : OncePerInstall
  {
    #region "Static readonly"

    private static readonly string regSubPath = Path.Combine(RapidRedact.RegistryRoot, "1.0");

    #endregion

    /// <summary>
    /// Construct a new object to satisfy a particular installed version.
    /// </summary>
    public OncePerRapidRedactInstall() : base(regSubPath, RapidRedact.AssemblyVersion)
    {
    }

    /// <summary>
    /// Override to perform "new install" activity.
    /// </summary>
    protected override bool NewInstall(IWin32Window dialogOwner, Version toVersion)
    {
      // A fresh install has no earlier data to migrate.
      return true;
    }

    /// <summary>
    /// Override to perform "update install" activity.
    /// </summary>
    protected override bool UpdateInstall(IWin32Window dialogOwner, Version fromVersion, Version toVersion)
    {
      // A target version with major number 0 skips every upgrade step.
      if (toVersion.Major == 0)
        return true;
      
      // The checks are independent. For example, upgrading from 2.0 shows this dialog and then
      // renames the codes. ShowDialog blocks, so the rename waits for the user's choice.
      if (fromVersion < new Version(2, 3))
      {
        var form = new ReportingDataDeleteForm();
        form.ShowDialog(dialogOwner);
      }

      // if upgrading from a version before 5.1, update exemption codes
      if (fromVersion < new Version(5, 1))
      {
        UpgradeHelper.RenameExemptionCodes();
      }

      return true;
    }
  }
}
