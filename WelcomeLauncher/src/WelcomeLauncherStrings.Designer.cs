using System.Resources;

namespace WelcomeLauncher
{
    /// <summary>
    /// The launcher's messages, from WelcomeLauncherStrings.resx in the current UI culture.
    /// </summary>
    internal static class WelcomeLauncherStrings
    {
        private static ResourceManager ResourceManager { get; } =
            new ResourceManager("WelcomeLauncher.WelcomeLauncherStrings", typeof(WelcomeLauncherStrings).Assembly);

        internal static string MainWelcomeForm_DefaultCancelledMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultCancelledMsg));
        internal static string MainWelcomeForm_DefaultCancelledTitle => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultCancelledTitle));
        internal static string MainWelcomeForm_DefaultCompleteMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultCompleteMsg));
        internal static string MainWelcomeForm_DefaultCompleteTitle => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultCompleteTitle));
        internal static string MainWelcomeForm_DefaultFailedMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFailedMsg));
        internal static string MainWelcomeForm_DefaultFailedTitle => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFailedTitle));
        internal static string MainWelcomeForm_DefaultFoldersErrorMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFoldersErrorMsg));
        internal static string MainWelcomeForm_DefaultFoldersErrorTitle => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFoldersErrorTitle));
        internal static string MainWelcomeForm_DefaultFoldersNoFilesErrorMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFoldersNoFilesErrorMsg));
        internal static string MainWelcomeForm_DefaultFoldersNoneErrorMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFoldersNoneErrorMsg));
        internal static string MainWelcomeForm_DefaultFoldersNoneErrorTitle => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFoldersNoneErrorTitle));
        internal static string MainWelcomeForm_DefaultFoldersNotLicensedMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DefaultFoldersNotLicensedMsg));
        internal static string MainWelcomeForm_DragDropMultipleEcmObjectsMsg => ResourceManager.GetString(nameof(MainWelcomeForm_DragDropMultipleEcmObjectsMsg));
        internal static string MainWelcomeForm_ErrorTitle => ResourceManager.GetString(nameof(MainWelcomeForm_ErrorTitle));
        internal static string MainWelcomeForm_FileCounts1 => ResourceManager.GetString(nameof(MainWelcomeForm_FileCounts1));
        internal static string MainWelcomeForm_FileCountsMany => ResourceManager.GetString(nameof(MainWelcomeForm_FileCountsMany));
        internal static string MainWelcomeForm_FileNotDeleted1 => ResourceManager.GetString(nameof(MainWelcomeForm_FileNotDeleted1));
        internal static string MainWelcomeForm_FileNotDeletedMany => ResourceManager.GetString(nameof(MainWelcomeForm_FileNotDeletedMany));
        internal static string MainWelcomeForm_FileNotRedacted1 => ResourceManager.GetString(nameof(MainWelcomeForm_FileNotRedacted1));
        internal static string MainWelcomeForm_FileNotRedactedMany => ResourceManager.GetString(nameof(MainWelcomeForm_FileNotRedactedMany));
        internal static string MainWelcomeForm_FileSkip1 => ResourceManager.GetString(nameof(MainWelcomeForm_FileSkip1));
        internal static string MainWelcomeForm_FileSkipMany => ResourceManager.GetString(nameof(MainWelcomeForm_FileSkipMany));
        internal static string MainWelcomeForm_InvalidProject => ResourceManager.GetString(nameof(MainWelcomeForm_InvalidProject));
        internal static string MainWelcomeForm_LicenseExpiredMsg => ResourceManager.GetString(nameof(MainWelcomeForm_LicenseExpiredMsg));
        internal static string MainWelcomeForm_LicenseExpiredTitle => ResourceManager.GetString(nameof(MainWelcomeForm_LicenseExpiredTitle));
        internal static string MainWelcomeForm_NotRedactedAlreadyOpenMsg => ResourceManager.GetString(nameof(MainWelcomeForm_NotRedactedAlreadyOpenMsg));
        internal static string MainWelcomeForm_NotRedactedDocMsg => ResourceManager.GetString(nameof(MainWelcomeForm_NotRedactedDocMsg));
        internal static string MainWelcomeForm_NotRedactedDocTitle => ResourceManager.GetString(nameof(MainWelcomeForm_NotRedactedDocTitle));
        internal static string MainWelcomeForm_NotRedactedMsg => ResourceManager.GetString(nameof(MainWelcomeForm_NotRedactedMsg));
        internal static string MainWelcomeForm_NotRedactedTitle => ResourceManager.GetString(nameof(MainWelcomeForm_NotRedactedTitle));
        internal static string MainWelcomeForm_NotSupportedTitle => ResourceManager.GetString(nameof(MainWelcomeForm_NotSupportedTitle));
        internal static string MainWelcomeForm_OpenErrorDefaultMsg => ResourceManager.GetString(nameof(MainWelcomeForm_OpenErrorDefaultMsg));
        internal static string MainWelcomeForm_OpenErrorMsg => ResourceManager.GetString(nameof(MainWelcomeForm_OpenErrorMsg));
        internal static string MainWelcomeForm_OpenMethodError => ResourceManager.GetString(nameof(MainWelcomeForm_OpenMethodError));
        internal static string MainWelcomeForm_OpenPasswordErrorMsg => ResourceManager.GetString(nameof(MainWelcomeForm_OpenPasswordErrorMsg));
        internal static string MainWelcomeForm_PrintErrorMsg => ResourceManager.GetString(nameof(MainWelcomeForm_PrintErrorMsg));
        internal static string MainWelcomeForm_PrintErrorTitle => ResourceManager.GetString(nameof(MainWelcomeForm_PrintErrorTitle));
        internal static string MainWelcomeForm_PrinterErrorTryAgain => ResourceManager.GetString(nameof(MainWelcomeForm_PrinterErrorTryAgain));
        internal static string MainWelcomeForm_ProcessingMethodError => ResourceManager.GetString(nameof(MainWelcomeForm_ProcessingMethodError));
        internal static string MainWelcomeForm_RedactProjectsRequired => ResourceManager.GetString(nameof(MainWelcomeForm_RedactProjectsRequired));
        internal static string MainWelcomeForm_ScaningLicenseMsg => ResourceManager.GetString(nameof(MainWelcomeForm_ScaningLicenseMsg));
        internal static string MainWelcomeForm_ScaningLicenseTitle => ResourceManager.GetString(nameof(MainWelcomeForm_ScaningLicenseTitle));
        internal static string MainWelcomeForm_UnableToConnectToContentManagerMsg => ResourceManager.GetString(nameof(MainWelcomeForm_UnableToConnectToContentManagerMsg));
        internal static string MainWelcomeForm_UnableToConnectToEcmMsg => ResourceManager.GetString(nameof(MainWelcomeForm_UnableToConnectToEcmMsg));
        internal static string MainWelcomeForm_UnableToGetNextDocumentTitle => ResourceManager.GetString(nameof(MainWelcomeForm_UnableToGetNextDocumentTitle));
        internal static string MainWelcomeForm_UnableToProcessPathMsg => ResourceManager.GetString(nameof(MainWelcomeForm_UnableToProcessPathMsg));
        internal static string MainWelcomeForm_UnableToProcessPathTitle => ResourceManager.GetString(nameof(MainWelcomeForm_UnableToProcessPathTitle));
    }
}
