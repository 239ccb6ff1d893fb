using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.NTServiceOpts;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;
using NUnit.Framework;

namespace Tools.Tests
{
    [TestFixture, Apartment(ApartmentState.STA)]
    public class NTServiceOptsTests
    {
        private string _savedOptions;
        private string _savedPath;

        [SetUp]
        public void SetUp()
        {
            _savedOptions = RegistryHelper.GetNGPNTServiceOpts();
            _savedPath = Environment.GetEnvironmentVariable("PATH");
            // The stand-in for net.exe, which restarts the service after a save.
            var stubs = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../../stubs/net"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + _savedPath);
        }

        [TearDown]
        public void TearDown()
        {
            RegistryHelper.SetNGPNTServiceOpts(_savedOptions);
            Environment.SetEnvironmentVariable("PATH", _savedPath);
        }

        [Test]
        public void OpensWithRegistryOptionsAndSavesThemBack()
        {
            RegistryHelper.SetNGPNTServiceOpts("--ngp-node-name=srv01 --ngp-port-base=5000 --ngp-iface-whitelist=eth0");
            using (var form = new NTServiceOptsForm())
            {
                form.Show();
                Assert.That(Windows.Field<NumericUpDown>(form, "_ngpPportBase").Value, Is.EqualTo(5000));
                Assert.That(Windows.Field<TextBox>(form, "_ngpIfaceWhitelist").Text, Is.EqualTo("eth0"));

                Windows.Field<TextBox>(form, "_ngpAltAddr").Text = "127.0.0.1";
                var messages = Windows.Click(Windows.Field<Button>(form, "_btnSave"), window => window.Close());

                Assert.That(messages, Is.EqualTo(0));
                Assert.That(RegistryHelper.GetNGPNTServiceOpts(), Is.EqualTo(
                    "--ngp-node-name=srv01 --ngp-port-base=5000 --ngp-iface-whitelist=eth0 --ngp-port-span=1000 --ngp-alt-addr=127.0.0.1"));
                Assert.That(Windows.Field<Label>(form, "_labelMessage").Text, Is.EqualTo(StringResources.SaveInfoPanel_SaveProcessCompleted));
            }
        }

        [Test]
        public void SaveReportsAServiceThatFailsToStart()
        {
            // A net.exe that fails, as it does when the service cannot start, comes first on the path.
            var failing = Path.Combine(Path.GetTempPath(), "net-fails-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(failing);
            File.WriteAllText(Path.Combine(failing, "net.exe"), "#!/bin/sh\nexit 2\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(failing, "net.exe") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", failing + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            RegistryHelper.SetNGPNTServiceOpts("--ngp-port-base=5000 --ngp-iface-whitelist=eth0");
            try
            {
                using (var form = new NTServiceOptsForm())
                {
                    form.Show();
                    var messages = Windows.Click(Windows.Field<Button>(form, "_btnSave"), window => window.Close());

                    Assert.That(messages, Is.EqualTo(0));
                    Assert.That(Windows.Field<Label>(form, "_labelMessage").Text, Is.EqualTo(StringResources.SaveInfoPanel_ErrorInSaveProcess));
                }
            }
            finally
            {
                Directory.Delete(failing, true);
            }
        }

        [Test]
        public void SaveRefusesEmptyWhitelistAndValuesWithDashesOrSpaces()
        {
            const string stored = "--ngp-port-base=5000 --ngp-iface-whitelist=eth0";
            RegistryHelper.SetNGPNTServiceOpts(stored);
            var refused = new[]
            {
                new { Whitelist = "", AltAddr = "" },
                new { Whitelist = "eth0--eth1", AltAddr = "" },
                new { Whitelist = "eth0", AltAddr = "srv 01" },
            };
            using (var form = new NTServiceOptsForm())
            {
                form.Show();
                Assert.Multiple(() =>
                {
                    foreach (var values in refused)
                    {
                        Windows.Field<TextBox>(form, "_ngpIfaceWhitelist").Text = values.Whitelist;
                        Windows.Field<TextBox>(form, "_ngpAltAddr").Text = values.AltAddr;
                        var messages = Windows.Click(Windows.Field<Button>(form, "_btnSave"), window => window.Close());

                        Assert.That(messages, Is.EqualTo(1), values.ToString());
                        Assert.That(RegistryHelper.GetNGPNTServiceOpts(), Is.EqualTo(stored), values.ToString());
                    }
                });
            }
        }
    }
}
