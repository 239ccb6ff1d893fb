using System;
using System.IO;
using System.Threading;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using NUnit.Framework;

namespace Utility.Tests
{
    /// <summary>
    /// The user settings file is written under a temporary XDG data folder, not the user's own.
    /// </summary>
    [TestFixture]
    public class ConfigurationStorageTests
    {
        private string _home;
        private string _previousDataHome;

        [SetUp]
        public void SetUp()
        {
            _home = Path.Combine(Path.GetTempPath(), "cfg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_home);
            _previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
        }

        [TearDown]
        public void TearDown()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _previousDataHome);
            Directory.Delete(_home, true);
        }

        // The client's start sets --full_screen on the cached UI options; the connection window's refresh of
        // the user settings keeps it while the stored copy is unchanged.
        [Test]
        public void RefreshKeepsTheCachedUIOptionsWhileTheStoredCopyIsUnchanged()
        {
            using (var storage = new ConfigurationStorage(false))
            {
                var options = new object();
                storage.UIOptions = options;

                storage.RefreshUserSettings();

                Assert.That(storage.UIOptions, Is.SameAs(options));
            }
        }

        [Test]
        public void SavedUserSettingsAreReadBackByTheNextStart()
        {
            using (var storage = new ConfigurationStorage(false))
            {
                Assert.That(storage.IsFirstExecution, Is.True);
                storage.CultureName = "de-DE";
                storage.CalendarType = CalendarType.Persian;
                storage.SerializedUIOptions = "eyJVc2VGdWxsU2NyZWVuIjp0cnVlfQ==";
                storage.HostName = HostName.FromString("server:20111");
                storage.AutoLogonPassword = "secret";
                storage.ExportUserSettings.TextColor = storage.ColorToString(System.Drawing.Color.FromArgb(128, 1, 2, 3));
                storage.Save();
            }

            using (var storage = new ConfigurationStorage(false))
            {
                Assert.That(storage.IsFirstExecution, Is.False);
                Assert.That(storage.CultureName, Is.EqualTo("de-DE"));
                Assert.That(storage.CalendarType, Is.EqualTo(CalendarType.Persian));
                Assert.That(storage.SerializedUIOptions, Is.EqualTo("eyJVc2VGdWxsU2NyZWVuIjp0cnVlfQ=="));
                Assert.That(storage.UIOptions, Is.Null);
                Assert.That(storage.HostName.Address, Is.EqualTo("server"));
                Assert.That(storage.AutoLogonPassword, Is.EqualTo("secret"));
                Assert.That(storage.ParseColor(storage.ExportUserSettings.TextColor), Is.EqualTo(System.Drawing.Color.FromArgb(128, 1, 2, 3)));
            }
        }

        // A fresh user's export settings start in the default export folder the storage seeds, so the
        // export dialog opens with a folder (was: empty, and the dialog's path check threw).
        [Test]
        public void AFreshUsersExportSettingsStartInTheDefaultExportFolder()
        {
            using (var storage = new ConfigurationStorage(false))
            {
                var folder = storage.EntryPathToDirectoryOfExportingVideo;
                Assert.That(folder, Is.Not.Empty);
                Assert.That(storage.ExportUserSettings.OutputPath, Is.EqualTo(folder));
                Assert.That(storage.QuickExportSettings.OutputPath, Is.EqualTo(folder));
                Assert.That(storage.LiveExportSettings.OutputPath, Is.EqualTo(folder));
            }
        }

        [Test]
        public void MonitoringStorageSeesWhatAnotherProcessSaved()
        {
            using (var tray = new ConfigurationStorage(true))
            using (var changed = new ManualResetEventSlim())
            {
                tray.ConfigurationChanged += (sender, e) =>
                {
                    if (tray.CultureName == "fr-FR")
                    {
                        changed.Set();
                    }
                };
                using (var client = new ConfigurationStorage(false))
                {
                    client.CultureName = "fr-FR";
                    client.Save();
                }

                Assert.That(changed.Wait(TimeSpan.FromSeconds(10)), Is.True);
            }
        }
    }
}
