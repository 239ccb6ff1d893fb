using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Utility.Wizard;
using DRAREREX.Framework.UI.WinFormControls.SupportTool.Wizard;
using DRAREREX.LanriNix.Support.Wizard;
using DRAREREX.LanriNix.Support.Wizard.Page;
using NUnit.Framework;

namespace SupportTool.Tests
{
    public class SupportToolTests
    {
        private string _dir;

        [SetUp]
        public void CreateFolder() => _dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Support." + Guid.NewGuid().ToString("N"))).FullName;

        [TearDown]
        public void DeleteFolder() => Directory.Delete(_dir, true);

        [Test]
        public void InstalledFileVersionsSaverListsTheProductFilesWithTheirVersions()
        {
            // The product's installation folder, as the installer records it in the registry.
            string file = Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "install", "bin")).FullName, "NUnit.dll");
            File.Copy(typeof(Assert).Assembly.Location, file);
            string key = Directory.CreateDirectory(Path.Combine(_dir, "registry", "LocalMachine", "software", "microsoft", "windows", "currentversion", "uninstall", "obvetixnext")).FullName;
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"InstallLocation\" type=\"string\">" + Path.Combine(_dir, "install") + "</value></values>");

            var startInfo = new ProcessStartInfo("mono", "\"" + typeof(StateFactory).Assembly.Location + "\" -s") { UseShellExecute = false };
            startInfo.EnvironmentVariables["XDG_DATA_HOME"] = _dir;
            startInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(_dir, "registry");
            using (var process = Process.Start(startInfo))
                process.WaitForExit();

            string list = File.ReadAllText(Path.Combine(_dir, "SupportTemp", "OriginalFileVersions.xml"));
            Assert.That(list, Does.Contain("<FullPath>" + file + "</FullPath>"));
            Assert.That(list, Does.Contain("<Version>" + FileVersionInfo.GetVersionInfo(file).FileVersion + "</Version>"));
        }

        [Test]
        public void ConfigFilesOfTheClientGoIntoTheReportFolder()
        {
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dir);
            try
            {
                File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "DRAREREX")).FullName, "client.config"), "<configuration/>");
                string report = Directory.CreateDirectory(Path.Combine(_dir, "SupportTemp", "Report")).FullName;
                new DRAREREX.LanriNix.Support.Operations.CopyConfigFileOperation().Execute();
                Assert.That(File.Exists(Path.Combine(report, "client.config")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            }
        }

        [Test, Apartment(ApartmentState.STA)]
        public void WizardCollectsEachStepAndArchivesWhatItGathered()
        {
            string data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dir);
            // The archiver the tool unpacks from its packed resources, which stay absent: its stand-in.
            string archiver = Path.Combine(Directory.CreateDirectory(Path.Combine(_dir, "SupportTemp", "Utility")).FullName, "7za.exe");
            File.Copy(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../../stubs/7za/7za.exe"), archiver);
            Process.Start("chmod", "+x \"" + archiver + "\"").WaitForExit();
            var started = DateTime.Now.AddSeconds(-1);
            try
            {
                var storage = AppRunInitializer.InitConfigurationStorage(false);
                AppRunInitializer.InitializeLocalization(storage);
                var themeManager = AppRunInitializer.InitThemeManager(storage);
                using (var view = new SupportWizardView(themeManager, "{EE2C24FB-104D-4bbf-8AD3-B14DE21ACBEA}"))
                {
                    var factory = new StateFactory(new WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}"), view.Style);
                    new WizardController(view, factory.CreateSystemInformationState(null));
                    view.Show();
                    Assert.That(view.Page, Is.InstanceOf<SystemInformationPage>());

                    var next = (Control)typeof(SupportWizardView).GetField("_nextButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                    ((IButtonControl)next).PerformClick();
                    var page = (CollectingLogsPage)view.Page;
                    // Next comes back once every step has ended.
                    for (int i = 0; i < 1200 && !next.Enabled; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                    var steps = ((ListView)typeof(CollectingLogsPage).GetField("_progressStepTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page)).Items.Cast<ListViewItem>().ToList();
                    Assert.That(steps.Count, Is.EqualTo(21));
                    Assert.That(steps.Select(step => step.SubItems[1].Text), Has.None.EqualTo(DRAREREX.Framework.UI.LocalizableResources.StringResources.CollectingLogsPage_ProgressTable_Starting));
                    ((IButtonControl)next).PerformClick();
                    Assert.That(view.Page, Is.InstanceOf<FinishPage>());
                }

                string archive = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "support_*.7z").Single(file => File.GetLastWriteTime(file) >= started);
                var list = new ProcessStartInfo("7za", "l \"" + archive + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (var process = Process.Start(list))
                {
                    string contents = process.StandardOutput.ReadToEnd();
                    Assert.That(contents, Does.Contain("guardants.txt").And.Contain("drives_defrag_info.txt").And.Contain("OpenGLVersion.txt"));
                }
                File.Delete(archive);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            }
        }
    }
}
