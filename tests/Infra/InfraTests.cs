/*
 * Checks small shared services that keep state in the registry or read outside data: sticky
 * settings, first-run and once-a-day checks, the licence source with no licence present, the ECM
 * document's JSON fields, and the page-number settings dialog. Each registry test points its class
 * at a fresh key from NewKey, so runs never see each other's values.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Newtonsoft.Json;
using NORDALIN;
using OCL_Licensing;
using OCL_Persist;
using RenteRia;
using Xunit;

namespace Tests.Infra
{
    public class InfraTests
    {
        private static string NewKey() => @"Software\RapidRedactTests\" + Guid.NewGuid().ToString("N");

        [Fact]
        public void StickyValueSetIsReadByANewInstance()
        {
            // RegistryKeyPath is static, so setting it moves every sticky value used below to the
            // new key.
            StickyValue.RegistryKeyPath = NewKey();
            new StickyString("Last folder", "none").Value = "/tmp/in";
            new StickyBool("Show", false).Value = true;

            Assert.Equal("/tmp/in", new StickyString("Last folder", "none").Value);
            Assert.True(new StickyBool("Show", false).Value);
            // A name never set yields its default.
            Assert.Equal("none", new StickyString("Never set", "none").Value);
        }

        private class CountingInstall : OncePerInstall
        {
            public int News, Updates;
            public CountingInstall(string path, Version version) : base(path, version) { }
            protected override bool NewInstall(IWin32Window owner, Version to) { News++; return true; }
            protected override bool UpdateInstall(IWin32Window owner, Version from, Version to) { Updates++; return true; }
        }

        [Fact]
        public void OncePerInstallAndOncePerDayFireOnce()
        {
            string path = NewKey();
            var first = new CountingInstall(path, new Version(5, 0));
            first.CheckForFirstRun(null);
            first.CheckForFirstRun(null);
            // Each instance is checked twice and only the first check may count; the same path
            // with a higher version counts as an update, not a new install.
            var upgrade = new CountingInstall(path, new Version(5, 1));
            upgrade.CheckForFirstRun(null);
            upgrade.CheckForFirstRun(null);
            Assert.Equal((1, 0), (first.News, first.Updates));
            Assert.Equal((0, 1), (upgrade.News, upgrade.Updates));

            OncePerDay.RegistryKeyPath = NewKey();
            // The first check for a name today returns true and records it, so the second returns
            // false.
            Assert.True(OncePerDay.IsFirstToday("Usage"));
            Assert.False(OncePerDay.IsFirstToday("Usage"));
        }

        [Fact]
        public void LicenceSourceRefusesEveryWay()
        {
            // With no licence installed, loading, installing a made-up key and contacting the
            // server all fail, and install gives an error text.
            var licence = LicenceSource.Load("Redact");
            Assert.False(licence.IsValid);
            Assert.False(licence.HasFeature("OCR"));
            Assert.False(LicenceSource.Install("Redact", "AAAA-BBBB-CCCC", out string error));
            Assert.NotEmpty(error);
            Assert.False(LicenceSource.ContactServer("Redact", "subscription", out _));
        }

        [Fact]
        public void EcmDocumentReadsItsEtag()
        {
            var doc = JsonConvert.DeserializeObject<EcmDocument>(
                "{\"id\":\"d1\",\"name\":\"Letter\",\"$etag\":\"W/\\\"7\\\"\",\"currentVersionNumber\":3}");
            Assert.Equal(("d1", "W/\"7\"", 3), (doc.Id, doc.ETag, doc.CurrentVersionNumber));
        }

        [Fact]
        public void PageNumberSettingsSavesThePosition()
        {
            string root = NewKey();
            using (var form = new PageNumberSettings(root))
            {
                form.Show();
                form.Position = Positions.topRightTrapezeAnnotationSizeLocation;
                ((Button)form.AcceptButton).PerformClick();
                // Clicking the accept button closes with OK, which saves the chosen position.
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            using (var key = Registry.CurrentUser.OpenSubKey(root))
            {
                // The position is stored under RegKeys.POSTION as 3, the number for
                // topRightTrapezeAnnotationSizeLocation.
                Assert.Equal(3, key.GetValue(RegKeys.POSTION));
            }
            using (var form = new PageNumberSettings(root))
            {
                // A new form over the same root reads the saved 3 back.
                Assert.Equal(3, form.Position);
            }
        }
    }
}
