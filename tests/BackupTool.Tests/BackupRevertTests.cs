using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.BackupTool;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Factory;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.Application.Common;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using NUnit.Framework;

namespace BackupTool.Tests
{
    /// <summary>
    /// Job 2.8's revert through the wizard as the tool's start builds it: root logs in on the server stand-in, the revert
    /// page lists the revisions the server's shell (stubs/ngpsh) reports, and reverting to the first one adds a revision.
    /// </summary>
    public class BackupRevertTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private static TPage Next<TPage>(BackupWizardView view) where TPage : class
        {
            ((BasePage)view.Page).ToNextPage();
            var clock = Stopwatch.StartNew();
            while (!(view.Page is TPage) && clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.That(view.Page, Is.InstanceOf<TPage>());
            return (TPage)(object)view.Page;
        }

        [Test, Apartment(ApartmentState.STA)]
        public void RootRevertsTheConfigurationToAListedRevision()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var server = NgpServer.Program.Start(0, 0, Path.Combine(TestContext.CurrentContext.TestDirectory, "seed"), temp);
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../../stubs/ngpsh")) + ":" + path);
            Environment.SetEnvironmentVariable("NGPSH_STATE", temp);

            // Set up as Program.Main sets up the tool.
            ServiceLocator.RegisterInstance<IApplicationEnvironment>(new BackupToolEnvironment());
            var storage = AppRunInitializer.InitConfigurationStorage(false);
            AppRunInitializer.InitializeLocalization(storage);
            var themeManager = AppRunInitializer.InitThemeManager(storage);
            AppRunInitializer.InitResourceManager(themeManager);
            var appearanceSetter = new WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}");
            var view = new BackupWizardView(themeManager, BackupWizardView.WIN_FORM_APPEARANCE_SKIN_ID, appearanceSetter);
            ServiceLocator.RegisterInstance<ISynchronizeInvoke>(view);
            CallHelper.InitializeMainTaskScheduler();
            var hostNames = new HostNamesList();
            ServiceLocator.RegisterInstance<IHostNamesList>(hostNames);
            var controller = new WizardController(view, new StatesFactory(appearanceSetter, view.Style, storage));
            try
            {
                var login = (LoginPage)view.Page;
                login.HostName = "127.0.0.1:" + server.Port;
                login.UserName = "root";
                login.Password = "root";
                Next<ChooseModePage>(view);
                var revert = Next<RevertPage>(view);
                var revisions = Field<ListBox>(revert, "_listRevisions");
                Assert.That(revisions.Items.Cast<string>().Select(item => item.Substring(item.LastIndexOf("  ") + 2)), Is.EqualTo(new[] { "Empty configuration", "Changed configuration" }));

                revisions.SelectedIndex = 0;
                var result = Next<OperationResultPage>(view);

                Assert.That(Field<Label>(result, "_statusLabel").Text, Is.EqualTo(StringResources.BackupTool_Revert_OperationResult_Ok));
                Assert.That(File.ReadAllLines(Path.Combine(temp, "config.revisions")).Last(), Does.StartWith("r:3 ").And.EndWith("(to r:1)"));
            }
            finally
            {
                controller.Dispose();
                ServiceLocator.GetInstanceOrDefault<IBackupBusinessLayerProvider>()?.Dispose();
                view.Dispose();
                ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                hostNames.Dispose();
                Environment.SetEnvironmentVariable("PATH", path);
                server.StopAsync().Wait();
            }
        }
    }
}
