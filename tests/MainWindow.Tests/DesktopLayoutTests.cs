using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.Joystick;
using DRAREREX.Framework.Joystick.HkConfiguration;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands;
using DRAREREX.Framework.Joystick.NativeKeyboard;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using Moq;
using NUnit.Framework;
using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

namespace MainWindow.Tests
{
    // 123's DesktopLayoutController: a desktop layout of two monitors shows in the desktop-layout toolbar, its button
    // opens the panel with its monitors and picking the second monitor opens a window there with the current layout
    // (a layout switch); a keyboard hot key bound to "next camera" selects the next channel of the active window.
    [TestFixture]
    public class DesktopLayoutTests
    {
        private Mock<IAdditionalFormCreator> _forms;
        private Mock<IMainFormController> _main;
        private Mock<IDesktopLayoutToolbar> _toolbar;
        private Mock<IDesktopLayoutPanel> _panel;
        private Mock<IHotKeysInputManager> _hotKeys;
        private readonly Mock<IVideoWallDesktopContainer> _container = new Mock<IVideoWallDesktopContainer> { DefaultValue = DefaultValue.Mock };
        private DesktopLayoutController _controller;
        private readonly ScreenEx _second = new ScreenEx("Display 1", false, new Rectangle(1024, 0, 1024, 768), new Rectangle(1024, 0, 1024, 768));
        private readonly Monitor _secondMonitor = new Monitor(Environment.MachineName, 1, "Display 1", new Rectangle(1024, 0, 1024, 768),
            new RectangleF(0.5f, 0, 0.5f, 1), null, false, false);
        private IDesktopLayout _desktop;

        [SetUp]
        public void StartController()
        {
            var layouts = new Mock<ILayoutManager> { DefaultValue = DefaultValue.Mock };
            layouts.SetupProperty(l => l.CurrentLayout, Mock.Of<ILayout>(l => l.Clone() == Mock.Of<ILayout>()));
            ServiceLocator.RegisterInstance(layouts.Object);
            ServiceLocator.RegisterInstance(Mock.Of<IGlobalEvents>());
            ServiceLocator.RegisterInstance(Mock.Of<IMapManager>());
            ServiceLocator.RegisterInstance(new Mock<IVideoWallController> { DefaultValue = DefaultValue.Mock }.Object);
            ServiceLocator.RegisterInstance(Mock.Of<ILicenseTypeService>());
            ServiceLocator.RegisterInstance(new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock }.Object);
            _hotKeys = new Mock<IHotKeysInputManager>();
            ServiceLocator.RegisterInstance(_hotKeys.Object);
            var main = new Monitor(Environment.MachineName, 0, "Display 0", new Rectangle(0, 0, 1024, 768), new RectangleF(0, 0, 0.5f, 1), null, true, true);
            _desktop = Mock.Of<IDesktopLayout>(d => d.HostName == Environment.MachineName && d.Monitors == new List<Monitor> { main, _secondMonitor });
            _forms = new Mock<IAdditionalFormCreator> { DefaultValue = DefaultValue.Mock };
            _forms.Setup(f => f.GetDesktopLayout()).Returns(_desktop);
            _forms.Setup(f => f.IsMultiMonitorConfigurationAvailable).Returns(true);
            _forms.Setup(f => f.CanAdditionalFormBeCreated()).Returns(true);
            _forms.Setup(f => f.FormControllers).Returns(new IBaseFormController[0]);
            _forms.Setup(f => f.GetFormController(It.IsAny<ScreenEx>())).Returns((IBaseFormController)null);
            ServiceLocator.RegisterInstance(_forms.Object);
            var screens = new Mock<ISystemMonitorController>();
            screens.Setup(s => s.FindScreenForBounds(_secondMonitor.Bounds)).Returns(_second);
            _main = new Mock<IMainFormController> { DefaultValue = DefaultValue.Mock };
            _toolbar = new Mock<IDesktopLayoutToolbar> { DefaultValue = DefaultValue.Mock };
            _panel = new Mock<IDesktopLayoutPanel> { DefaultValue = DefaultValue.Mock };
            var factory = new Mock<IUIControlsFactory> { DefaultValue = DefaultValue.Mock };
            factory.Setup(f => f.CreateVideoWallDesktopContainer(It.IsAny<string>(), It.IsAny<IDesktopLayoutPanel>(), It.IsAny<IVideoWallDesktopEditor>()))
                .Returns(_container.Object);
            _controller = new DesktopLayoutController(screens.Object, _toolbar.Object, _panel.Object,
                new Mock<ILayoutSelectorController> { DefaultValue = DefaultValue.Mock }.Object, _main.Object, factory.Object);
            _controller.Start();
        }

        [TearDown]
        public void StopController()
        {
            _controller.Stop();
            ServiceLocator.UnregisterInstance<ILayoutManager>();
            ServiceLocator.UnregisterInstance<IGlobalEvents>();
            ServiceLocator.UnregisterInstance<IMapManager>();
            ServiceLocator.UnregisterInstance<IVideoWallController>();
            ServiceLocator.UnregisterInstance<ILicenseTypeService>();
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
            ServiceLocator.UnregisterInstance<IAdditionalFormCreator>();
        }

        [Test]
        public void ADesktopLayoutShowsItsMonitorsAndOpensAWindowOnTheOnePicked()
        {
            _toolbar.Verify(t => t.Update(_desktop));
            var button = Mock.Of<IDesktopLayoutButton>(b => b.DesktopLayout == _desktop);
            _toolbar.Setup(t => t.SelectedButton).Returns(button);
            _toolbar.Setup(t => t.GetRootPane()).Returns(new Mock<IBaseRootPane> { DefaultValue = DefaultValue.Mock }.Object);
            _toolbar.Raise(t => t.SelectedButtonChanged += null, EventArgs.Empty);
            _container.Verify(c => c.ViewSingleDesktopLayout(_desktop));

            _panel.Raise(p => p.SelectMonitor += null, _panel.Object, new DataEventArgs<Monitor>(_secondMonitor));
            _forms.Verify(f => f.CreateAdditionalForm(_second, It.IsNotNull<ILayout>(), -1));
        }

        [Test]
        public void AKeyboardHotKeySelectsTheNextChannel()
        {
            var builder = new HkCommandBuilder();
            ServiceLocator.RegisterInstance(builder);
            var keys = new Mock<IGlobalEvents>();
            ServiceLocator.RegisterInstance(keys.Object);
            try
            {
                var bindings = new Dictionary<IHotKeyCommand, IHotKeyCode> { { builder.GetInstance<SelectNextCamera>(), new KeyboardPressedKeyCode(Keys.F8) } };
                using var keyboard = new NativeKeyboardHotKeysDevice(new HotKeyDeviceInfo("Keyboard", NativeKeyboardHotKeysDevice.DEVICE_TYPE_NAME, bindings), true);
                keyboard.CommandExecuteRequest += (s, e) => _hotKeys.Raise(h => h.CommandExecuteRequest += null, _hotKeys.Object, e);

                keys.Raise(k => k.GlobalKeyDown += null, keys.Object, new GlobalKeyEventArgs(new KeyEventArgs(Keys.F8)));

                Mock.Get(_main.Object.MonitorController).Verify(m => m.SwitchCamera(1), Times.Once);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(builder);
            }
        }
    }
}
