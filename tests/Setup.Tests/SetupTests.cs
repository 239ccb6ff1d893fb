using System.IO;
using NUnit.Framework;

namespace Setup.Tests
{
    /// <summary>
    /// setup.exe's jobs, each from its start under Mono: this machine is no Windows, so an interactive run first
    /// asks whether to stop, and the test answers No.
    /// </summary>
    [TestFixture]
    public class SetupTests
    {
        private const string Uninstall = "msiexec.exe /x{5E1A2C3B-7D4F-4A0B-9C8D-1F2E3A4B5C6D}";

        [Test]
        public void WizardInstallsTheChosenTypeAndComponents()
        {
            using (var setup = new SetupRun())
            {
                setup.Start();
                setup.Press("MessageBoxForm", "No");
                Assert.That(setup.Read("ChooseLanguage", "LanguageComboBox")[0], Does.StartWith("English"));
                setup.Press("ChooseLanguage", "InstallBtn");
                setup.Press("ChooseClientServer", "ClientRBtn");
                Assert.That(setup.Read("ChooseClientServer", "TypeDescriptionLabel")[0], Does.StartWith("The client programs only"));
                setup.Press("ChooseClientServer", "NextBtn");
                // name | status | ID | to install: the database is no part of a client; the packages absent here can't be chosen
                Assert.That(setup.Read("InstallComponents", null), Has.Member("PostgreSQL database server|Not installed|Postgres|False")
                    .And.Member("Zoobla|Not installed|BaseProduct|True").And.Member("Guardant dongle drivers (64-bit)|Not in this distribution|Guardant_amd64|False"));
                setup.Press("InstallComponents", "InstallBtn");
                setup.Press("InstallComponents", "CancelBtn:Finish");
                setup.Join();
                Assert.That(setup.MsiexecCalls, Has.Length.EqualTo(1));
                Assert.That(setup.MsiexecCalls[0], Does.StartWith("/i " + Path.Combine(setup.Dir, "product.msi") + " /Li ")
                    .And.Contains(" CMD_INSTALLTYPE=Client RAFT_FEATURE=0 ").And.Not.EndsWith("/quiet"));
            }
        }

        [Test]
        public void QuietInstallsTheDatabaseAndTheProductWithoutWindows()
        {
            using (var setup = new SetupRun())
            {
                setup.Run(new[] { "/quiet", "/nooscheck" });
                Assert.That(setup.MsiexecCalls, Has.Length.EqualTo(2));
                Assert.That(setup.MsiexecCalls[0], Does.StartWith("/i " + Path.Combine(setup.Dir, "Redist", "PostgreSQL", "PostgresInstaller.msi")).And.EndsWith("/quiet"));
                Assert.That(setup.MsiexecCalls[1], Does.StartWith("/i " + Path.Combine(setup.Dir, "product.msi"))
                    .And.Contains(" CMD_INSTALLTYPE=ServerClient ").And.Contains(" NOOSCHECK=1 ").And.EndsWith("/quiet"));
            }
        }

        [Test]
        public void UninstallRunsTheProductsUninstallCommand()
        {
            using (var setup = new SetupRun())
            {
                setup.SetInstalled("4.0.0", Uninstall, "ServerClient");
                setup.Run(new[] { "/x" }, "MessageBoxForm", "No");
                Assert.That(setup.MsiexecCalls, Is.EqualTo(new[] { "/x{5E1A2C3B-7D4F-4A0B-9C8D-1F2E3A4B5C6D} REMOVEALL=no REMOVE=ALL /norestart /passive" }));
            }
        }

        [Test]
        public void UninstallDropsTheProgramNameInAnyLetterCase()
        {
            using (var setup = new SetupRun())
            {
                setup.SetInstalled("4.0.0", "MsiExec.exe /X{5E1A2C3B-7D4F-4A0B-9C8D-1F2E3A4B5C6D}", "ServerClient");
                setup.Run(new[] { "/x" }, "MessageBoxForm", "No");
                Assert.That(setup.MsiexecCalls, Is.EqualTo(new[] { "/X{5E1A2C3B-7D4F-4A0B-9C8D-1F2E3A4B5C6D} REMOVEALL=no REMOVE=ALL /norestart /passive" }));
            }
        }

        [Test]
        public void RepairReinstallsTheProductOfTheInstalledType()
        {
            using (var setup = new SetupRun())
            {
                setup.SetInstalled("4.0.0", Uninstall, "ServerClient");
                setup.Run(new[] { "/r" }, "MessageBoxForm", "No");
                Assert.That(setup.MsiexecCalls, Has.Length.EqualTo(3));
                Assert.That(setup.MsiexecCalls[2], Does.StartWith("/famus " + Path.Combine(setup.Dir, "product.msi"))
                    .And.Contains(" CMD_INSTALLTYPE=ServerClient ").And.EndsWith("/quiet"));
            }
        }

        [Test]
        public void HelpShowsTheSwitches()
        {
            using (var setup = new SetupRun())
            {
                setup.Start("/?");
                setup.Press("MessageBoxForm", "No");
                Assert.That(setup.Read("HelpDialog", "HelpTextBox")[0], Does.Contain("/installtype=").And.Contains("/quiet"));
                setup.Close("HelpDialog");
                setup.Join();
                Assert.That(setup.MsiexecCalls, Is.Empty);
            }
        }

        [Test]
        public void SwitchesAreMatchedWholeOrByPrefixInAnyCase()
        {
            var args = new CommandParams(new[] { "/LANG=De", "/installtype=other", "/InstallType=raftserver", "/cmd=A='x y'",
                "/launchproduct=1", "/launchproduct=yes", "/QUIETX", "/R", "/x" });
            Assert.That(args.LANG, Is.EqualTo("De"));
            Assert.That(args.INSTALLTYPE, Is.EqualTo(Constants.InstallType.RaftServer));
            Assert.That(args.CMD, Is.EqualTo("A=\"x y\""));
            Assert.That(args.LaunchProduct, Is.False);
            Assert.That(args.Action, Is.EqualTo(Constants.InstallationAction.Repair));

            var none = new CommandParams(new string[0]);
            Assert.That(none.LANG, Is.Null);
            Assert.That(none.AddList, Is.Empty);
            Assert.That(none.INSTALLTYPE, Is.EqualTo(Constants.InstallType.No));
            Assert.That(none.Action, Is.EqualTo(Constants.InstallationAction.No));
        }

        [Test]
        public void LanguageTypeAndComponentListsSteerAQuietInstall()
        {
            using (var setup = new SetupRun())
            {
                string german = Directory.CreateDirectory(Path.Combine(setup.Dir, "Languages", "Setup", "de")).FullName;
                File.WriteAllBytes(Path.Combine(german, "de.mst"), new byte[0]);
                File.Copy(Path.Combine(setup.Dir, "Languages", "Setup", "en", "Redist.resources.dll"), Path.Combine(german, "Redist.resources.dll"));
                setup.Run(new[] { "/quiet", "/nooscheck", "/lang=de", "/installtype=RaftServer", "/add=RaftLauncher_x64", "/remove=Postgres" });
                // a Raft server installs as ServerClient with RAFT_FEATURE, without the database's password
                Assert.That(setup.MsiexecCalls, Has.Length.EqualTo(2));
                Assert.That(setup.MsiexecCalls[0], Does.StartWith("/i " + Path.Combine(setup.Dir, "product.msi") + " TRANSFORMS=" + Path.Combine(german, "de.mst") + " /Li ")
                    .And.Contains(" CMD_INSTALLTYPE=ServerClient RAFT_FEATURE=1 ").And.Contains(" PG_ADMIN_BDPASSWORD= ").And.Contains(" INSTALLTYPE=RaftServer "));
                Assert.That(setup.MsiexecCalls[1], Does.StartWith("/i " + Path.Combine(setup.Dir, @"Redist\RaftLauncher\x64\RaftLauncher.msi")));
            }
        }

        [Test]
        public void ASwitchThatDoesNotFitTheProductsStateOpensTheWizard()
        {
            using (var setup = new SetupRun())
            {
                setup.SetInstalled("4.0.0", Uninstall, "Client");
                setup.Run(new[] { "/quiet", "/nooscheck" }, "ChooseLanguage", "CancelBtn", "ExitDialog", "YesBtn");
                Assert.That(setup.MsiexecCalls, Is.Empty);
            }
            using (var setup = new SetupRun())
            {
                setup.Run(new[] { "/x" }, "MessageBoxForm", "No", "ChooseLanguage", "CancelBtn", "ExitDialog", "YesBtn");
                Assert.That(setup.MsiexecCalls, Is.Empty);
            }
        }
    }
}
