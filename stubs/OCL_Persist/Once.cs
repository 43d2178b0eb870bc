// Stand-in for the maker's OCL_Persist library (cannot be had): work done once per install
// (the installed version kept in the registry) and once per day.
using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace OCL_Persist
{
    public abstract class OncePerInstall
    {
        private const string VersionValueName = "Version";
        private readonly string _registrySubPath;
        private readonly Version _currentVersion;

        protected OncePerInstall(string registrySubPath, Version currentVersion)
        {
            _registrySubPath = registrySubPath;
            _currentVersion = currentVersion;
        }

        /// <summary>Runs NewInstall when no version is stored, UpdateInstall when an older one is, and
        /// stores the current version when that work succeeds.</summary>
        public void CheckForFirstRun(IWin32Window owner)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(_registrySubPath))
            {
                bool done;
                if (!Version.TryParse(key.GetValue(VersionValueName) as string, out Version stored))
                {
                    done = NewInstall(owner, _currentVersion);
                }
                else if (stored < _currentVersion)
                {
                    done = UpdateInstall(owner, stored, _currentVersion);
                }
                else
                {
                    return;
                }
                if (done)
                {
                    key.SetValue(VersionValueName, _currentVersion.ToString());
                }
            }
        }

        protected abstract bool NewInstall(IWin32Window dialogOwner, Version toVersion);

        protected abstract bool UpdateInstall(IWin32Window dialogOwner, Version fromVersion, Version toVersion);
    }

    public static class OncePerDay
    {
        public static string RegistryKeyPath { get; set; } = @"Software\RapidRedact\Activities";

        /// <summary>True the first time it is asked for an activity on a given day.</summary>
        public static bool IsFirstToday(string activity)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(RegistryKeyPath))
            {
                string today = DateTime.Today.ToString("yyyy-MM-dd");
                if (key.GetValue(activity) as string == today)
                {
                    return false;
                }
                key.SetValue(activity, today);
                return true;
            }
        }
    }
}
