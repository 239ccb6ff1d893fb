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
        private string _home;
        private string _previousDataHome;
        private string _previousDirectory;
        private Mock<IGlobalEvents> _keys;
        private ConfigurationStorage _settings;
        private TemplateForm _form;

        [SetUp]
        public void SetUp()
        {
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            _home = Path.Combine(Path.GetTempPath(), "hk-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_home);
            _previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
            _previousDirectory = Environment.CurrentDirectory;
            // The client runs in its own folder, where its key map is.
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
            ServiceLocator.RegisterInstance(Mock.Of<IApplicationEnvironment>());
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.RootCollection.Roots).Returns(new EnumerableSourceList<IRootContainer>());
            ServiceLocator.RegisterInstance(provider.Object);
            _keys = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(_keys.Object);
            _settings = new ConfigurationStorage(false);
            ServiceLocator.RegisterInstance<IConfigurationStorage>(_settings);
            _form = new TemplateForm("Client", SystemIcons.Application, false);
        }

        [TearDown]
        public void TearDown()
        {
            _form.Dispose();
            _settings.Dispose();
            ServiceLocator.UnregisterInstance<IConfigurationStorage>();
            ServiceLocator.UnregisterInstance<IGlobalEvents>();
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            ServiceLocator.UnregisterInstance<IApplicationEnvironment>();
            Environment.CurrentDirectory = _previousDirectory;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _previousDataHome);
            Directory.Delete(_home, true);
        }

        [Test]
        public void OnAFirstStartTheKeyboardsDefaultKeyRaisesItsCommand()
        {
            using (var hotKeys = new HotKeysInputManager(_form))
            {
                Assert.IsInstanceOf<NativeKeyboardHotKeysDevice>(hotKeys.ConfiguredDevices.Single());
                IHotKeyCommand raised = null;
                hotKeys.CommandExecuteRequest += (s, e) => raised = e.Command;

                _keys.Raise(k => k.GlobalKeyDown += null, _keys.Object, new GlobalKeyEventArgs(new KeyEventArgs(Keys.F8)));

                Assert.IsInstanceOf<SelectNextCamera>(raised);
            }
        }

        // The manager disposed with its window (a log off) disposes its configured devices, so the keyboard
        // no longer raises commands into it.
        [Test]
        public void ADisposedManagersKeyboardRaisesNoCommand()
        {
            var hotKeys = new HotKeysInputManager(_form);
            Assert.IsInstanceOf<NativeKeyboardHotKeysDevice>(hotKeys.ConfiguredDevices.Single());
            IHotKeyCommand raised = null;
            hotKeys.CommandExecuteRequest += (s, e) => raised = e.Command;
            hotKeys.Dispose();

            _keys.Raise(k => k.GlobalKeyDown += null, _keys.Object, new GlobalKeyEventArgs(new KeyEventArgs(Keys.F8)));

            Assert.IsNull(raised);
        }
    }
}
