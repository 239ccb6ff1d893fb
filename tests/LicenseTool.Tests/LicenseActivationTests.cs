using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Application.LicenseTool;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using NUnit.Framework;

namespace LicenseTool.Tests
{
    /// <summary>
    /// Licence activation through the wizard as the tool's start builds it, against the server stand-in: root logs in and reaches
    /// the mode choice; activation with a key file is refused by the stand-in's licence service and the result page
    /// shows the refusal.
    /// </summary>
    public class LicenseActivationTests
    {
        private static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

        private static object Create(Type anchor, string typeName, params object[] args) =>
            Activator.CreateInstance(anchor.Assembly.GetType(typeName, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);

        /// <summary>Moves the wizard on from its page and waits until it shows a page of the given type.</summary>
        private static TPage Next<TPage>(LicenseWizardView view) where TPage : BasePage
        {
            ((BasePage)view.Page).ToNextPage();
            var clock = Stopwatch.StartNew();
            while (!(view.Page is TPage) && clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.That(view.Page, Is.InstanceOf<TPage>());
            return (TPage)view.Page;
        }

        [Test, Apartment(ApartmentState.STA)]
        public void RootLogsInAndAnActivationWithAKeyFileIsRefused()
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            var temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            var server = NgpServer.Program.Start(0, 0, Path.Combine(TestContext.CurrentContext.TestDirectory, "seed"), temp);
            Environment.SetEnvironmentVariable("NGP_SERVER_ROOT_CERTIFICATE_PATH", server.CertificatePath);
            Environment.SetEnvironmentVariable("NGP_SERVER_COMMON_NAME", "ngp-server");
            var keyFile = Path.Combine(temp, "License.key");
            File.WriteAllText(keyFile, "not a key");

            // Set up as Program.Main sets up the tool.
            ServiceLocator.RegisterInstance<IApplicationEnvironment>(new LicenseToolEnvironment());
            var storage = AppRunInitializer.InitConfigurationStorage(false);
            AppRunInitializer.InitializeLocalization(storage);
            var themeManager = AppRunInitializer.InitThemeManager(storage);
            AppRunInitializer.InitResourceManager(themeManager);
            var appearanceSetter = new WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}");
            var hostNames = new HostNamesList();
            ServiceLocator.RegisterInstance<IHostNamesList>(hostNames);
            var view = new LicenseWizardView(themeManager, "{EE2C24FB-104D-4bbf-8AD3-B14DE21ACBEA}", appearanceSetter);
            ServiceLocator.RegisterInstance<ISynchronizeInvoke>(view);
            CallHelper.InitializeMainTaskScheduler();
            var factory = Create(typeof(LoginPage), "DRAREREX.Application.LicenseTool.Factory.StatesFactory", appearanceSetter, view.Style, storage);
            var controller = (IDisposable)Create(typeof(LoginPage), "DRAREREX.Application.LicenseTool.WizardController", view, factory);
            try
            {
                var login = (LoginPage)view.Page;
                login.HostName = "127.0.0.1:" + server.Port;
                login.UserName = "root";
                login.Password = "root";

                Next<ChooseLicenseUtilityModePage>(view);
                Next<ActivationModePage>(view);
                var load = Next<LicenseKeyLoadPage>(view);
                Field<TextBox>(load, "_pathToFileTextBox").Text = keyFile;
                var result = Next<OperationResultPage>(view);

                Assert.That(result.Header, Is.EqualTo(StringResources.LicenseTool_ActivationResultHeader));
                Assert.That(Field<Label>(result, "_statusLabel").Text, Is.EqualTo(StringResources.LicenseTool_Activation_DistributeActivationKeyError));
            }
            finally
            {
                controller.Dispose();
                ((IDisposable)factory.GetType().GetProperty("BusinessLayerFacade").GetValue(factory))?.Dispose();
                view.Dispose();
                ServiceLocator.UnregisterInstance<ISynchronizeInvoke>();
                ServiceLocator.UnregisterInstance<IHostNamesList>();
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                hostNames.Dispose();
                server.StopAsync().Wait();
            }
        }
    }
}
