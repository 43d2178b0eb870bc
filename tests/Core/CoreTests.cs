/*
 * Checks core pieces of RapidRedact with no licence installed. These are Settings backed by the
 * current user's registry, the licence gates, the IPC proxy the Review Tool is driven through, and
 * CompletionMonitor notifications. The settings test writes to the real current-user key and
 * deletes the whole Settings subtree afterwards. For that reason it is in the "Settings registry"
 * collection, which xunit never runs in parallel with other tests in that collection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting;
using System.Runtime.Serialization;
using Microsoft.Win32;
using RapidRedact;
using Xunit;

namespace Tests.Core
{
    [Collection("Settings registry")]
    public class CoreTests
    {
        private const string SettingsKey = @"Software\RapidRedact\Settings";

        [Fact]
        public void SettingIsKeptInTheRegistryAndAMissingOneGivesItsDefault()
        {
            using (var key = Registry.CurrentUser.CreateSubKey(SettingsKey))
            {
                // With false, DeleteValue does not throw when the value is absent; it removes a
                // leftover value so the first read gives the default.
                key.DeleteValue("RedactedPageText", false);
            }
            try
            {
                Assert.Equal("Page Redacted", Settings.RedactedPageText);
                Settings.RedactedPageText = "Withheld";
                Settings.OcrLevel = Settings.OcrLevels.OcrAllPages;
                Settings.ExCodePrefs = new Settings.ExCodePreferences { Font = new Font("Arial", 14f, FontStyle.Italic), FontColour = Color.Blue, BorderColour = Color.Blue };

                using (var key = Registry.CurrentUser.OpenSubKey(SettingsKey))
                {
                    Assert.Equal("Withheld", key.GetValue("RedactedPageText"));
                }
                Assert.Equal("Withheld", Settings.RedactedPageText);
                // Setting OcrAllPages is expected to read back as AnySource, not as the level
                // given.
                Assert.Equal(Settings.OcrLevels.AnySource, Settings.OcrLevel);
                var prefs = Settings.ExCodePrefs;
                Assert.Equal(14f, prefs.FontPointSize);
                Assert.Equal(FontStyle.Italic, prefs.Font.Style);
                // Colours are compared by ToArgb because Color equality also compares the colour's
                // name, so a known colour and the same ARGB read back would differ.
                Assert.Equal(Color.Blue.ToArgb(), prefs.FontColour.ToArgb());
            }
            finally
            {
                // With false, DeleteSubKeyTree does not throw when the key is missing; it clears
                // every value the test wrote.
                Registry.CurrentUser.DeleteSubKeyTree(SettingsKey, false);
            }
        }

        [Fact]
        public void WithoutALicenceFeaturesStayShutAndTheDocumentManagerRefusesWork()
        {
            Assert.False(Feature.Reporting.Licensed);
            Assert.False(Feature.EcmIntegration.IsEnabled(LicenseHelper.Current));
            Assert.False(LicenseHelper.LicenceChecksOutOk(null, false));

            // Built without its constructor, which would start the Document Manager.
            var documentManager = (DocumentManagerInvocation)FormatterServices.GetUninitializedObject(typeof(DocumentManagerInvocation));
            var e = Assert.Throws<RapidRedactException>(() => documentManager.RedactFile(null, DestTypes.Default, "page.tif", false, false));
            Assert.Equal(MessageID.NotLicensed, e.MessageID);
        }

        [Fact]
        public void ReviewToolProxyRaisesAddPageSentThroughIpc()
        {
            // The program's own IPC client channel.
            RuntimeHelpers.RunClassConstructor(typeof(Invocation).TypeHandle);
            AddPageEventArgs received = null;
            // Only the AddPage handler is given; it keeps the arguments the server receives.
            ReviewToolProxy.RegisterServer((sender, e) => received = e, null, null, null, null);

            // The URL is built from this process's id and the service name, so the client reaches
            // the server registered just above. Activator.GetObject returns a transparent proxy,
            // and the assertion shows the call goes through the IPC channel rather than straight
            // to an object.
            var url = $"ipc://{ReviewToolProxy.GetPortName(Process.GetCurrentProcess().Id)}/{ReviewToolProxy.serviceName}";
            var proxy = (ReviewToolProxy)Activator.GetObject(typeof(ReviewToolProxy), url);
            Assert.True(RemotingServices.IsTransparentProxy(proxy));
            proxy.AddPageFile(3, 7, "/tmp/page3.tif");

            Assert.Equal(3, received.PageNum);
            Assert.Equal(7, received.TotalPages);
            // Page number, total and path must all arrive unchanged after crossing the channel.
            Assert.Equal("/tmp/page3.tif", received.FilePath);
        }

        [Fact]
        public void CompletionNotificationsReachAnOpenMonitorInOrderAndAreDroppedWithoutOne()
        {
            var replaced = new CompletionMonitor();
            using (var monitor = new CompletionMonitor())
            {
                // A replaced project view closes its monitor after the new view opened its own.
                replaced.Dispose();
                // The order matters: the replaced monitor opened first and closed after the new
                // one, yet notifications still reach the open monitor, first in first out, and
                // null means none are left.
                CompletionMonitor.SendNotification("ECM:doc1", false);
                CompletionMonitor.SendNotification("ECM:doc2", false);
                Assert.Equal("ECM:doc1", monitor.GetNotification());
                Assert.Equal("ECM:doc2", monitor.GetNotification());
                Assert.Null(monitor.GetNotification());
            }
            // Sent while no monitor is open, the notification is dropped, so a monitor opened
            // later finds nothing.
            CompletionMonitor.SendNotification("ECM:doc3", true);
            using (var monitor = new CompletionMonitor())
            {
                Assert.Null(monitor.GetNotification());
            }
        }
    }
}
