using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.JoysticService;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands;
using DRAREREX.Framework.Joystick.NativeKeyboard;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace MainWindow.Tests
{
    // The main window's hot-key input (046 HotKeysInputManager) on a first start's settings (072, the user file under a
    // temporary XDG data folder): the keyboard is its configured device, with the client's default key map, and the
    // next channel's key raises that command (the next layout's, the layout selector's, works alike).
    [TestFixture]
    public class HotKeysTests
    {
        [Test]
        public void OnAFirstStartTheKeyboardsDefaultKeyRaisesItsCommand()
        {
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            var home = Path.Combine(Path.GetTempPath(), "hk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            var previousDirectory = Environment.CurrentDirectory;
            // The client runs in its own folder, where its key map is.
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
            ServiceLocator.RegisterInstance(Mock.Of<IApplicationEnvironment>());
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.RootCollection.Roots).Returns(new EnumerableSourceList<IRootContainer>());
            ServiceLocator.RegisterInstance(provider.Object);
            var keys = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(keys.Object);
            var settings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(settings);
            var form = new TemplateForm("Client", SystemIcons.Application, false);
            var hotKeys = new HotKeysInputManager(form);
            try
            {
                Assert.IsInstanceOf<NativeKeyboardHotKeysDevice>(hotKeys.ConfiguredDevices.Single());
                IHotKeyCommand raised = null;
                hotKeys.CommandExecuteRequest += (s, e) => raised = e.Command;

                keys.Raise(k => k.GlobalKeyDown += null, keys.Object, new GlobalKeyEventArgs(new KeyEventArgs(Keys.F8)));

                Assert.IsInstanceOf<SelectNextCamera>(raised);
            }
            finally
            {
                hotKeys.Dispose();
                form.Dispose();
                settings.Dispose();
                ServiceLocator.UnregisterInstance<IConfigurationStorage>();
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                Environment.CurrentDirectory = previousDirectory;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
                Directory.Delete(home, true);
            }
        }

        // Job 1.13: the manager disposed with its window (a log off) disposes its configured devices, so the keyboard
        // no longer raises commands into it.
        [Test]
        public void ADisposedManagersKeyboardRaisesNoCommand()
        {
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            var home = Path.Combine(Path.GetTempPath(), "hk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            var previousDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
            ServiceLocator.RegisterInstance(Mock.Of<IApplicationEnvironment>());
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.RootCollection.Roots).Returns(new EnumerableSourceList<IRootContainer>());
            ServiceLocator.RegisterInstance(provider.Object);
            var keys = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(keys.Object);
            var settings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(settings);
            var form = new TemplateForm("Client", SystemIcons.Application, false);
            try
            {
                var hotKeys = new HotKeysInputManager(form);
                Assert.IsInstanceOf<NativeKeyboardHotKeysDevice>(hotKeys.ConfiguredDevices.Single());
                IHotKeyCommand raised = null;
                hotKeys.CommandExecuteRequest += (s, e) => raised = e.Command;
                hotKeys.Dispose();

                keys.Raise(k => k.GlobalKeyDown += null, keys.Object, new GlobalKeyEventArgs(new KeyEventArgs(Keys.F8)));

                Assert.IsNull(raised);
            }
            finally
            {
                form.Dispose();
                settings.Dispose();
                ServiceLocator.UnregisterInstance<IConfigurationStorage>();
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
                ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
                Environment.CurrentDirectory = previousDirectory;
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
                Directory.Delete(home, true);
            }
        }
    }
}
