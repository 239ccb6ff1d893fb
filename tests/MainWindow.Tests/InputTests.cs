using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.UI.Component.Keyboard;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Win32;
using Moq;
using NUnit.Framework;
using OpenTK.Graphics;

namespace MainWindow.Tests
{
    // The main window's input path (079 WindowMessageRouter): mouse messages of the graphic pane reach the graphic
    // control under the pointer in its own coordinates (enter, click, leave), and the user's idleness raises the
    // lock on idle after the UI options' lock time, and no logout while that time is zero.
    [TestFixture]
    public class InputTests
    {
        [Test]
        public void MouseMessagesOfThePaneReachTheControlUnderThePointer()
        {
            ServiceLocator.RegisterInstance<IKeyboardDriver>(new KeyboardDriver());
            ServiceLocator.RegisterInstance(Mock.Of<IThemeManager>());
            var layers = new GraphicControlLayerFactory();
            var factory = new Mock<IGraphicControlsFactory>();
            factory.Setup(f => f.LayerFactory).Returns(layers);
            factory.Setup(f => f.CreateRootPane(It.IsAny<Control>(), It.IsAny<IToolTipProcessor>(), null))
                .Returns((Control peer, IToolTipProcessor tips, object dragDrop) => new RootPane(peer, tips, null, null, layers));

            using (var form = new Form { ClientSize = new Size(400, 300) })
            {
                var pane = new GraphicPane(factory.Object, new RootPaneLayerDrawerFactory(), Mock.Of<IRenderingContext>(),
                    Mock.Of<IFrameTimer>(), null, Mock.Of<IToolTipProcessor>(), GraphicsMode.Default);
                form.Controls.Add(pane);
                pane.SetBounds(form.ClientRectangle, false);
                form.Show();
                var widget = new Widget(string.Empty, null, null) { Bounds = new Rectangle(20, 30, 100, 50) };
                pane.RootPane.Controls.Add(widget);
                var router = new WindowMessageRouter();
                Point? clicked = null;
                var entered = 0;
                var left = 0;
                widget.MouseClick += (s, e) => clicked = e.Location;
                widget.MouseEnter += (s, e) => entered++;
                widget.MouseLeave += (s, e) => left++;
                GlobalMouseEventArgs globalDown = null;
                ServiceLocator.GetInstance<IGlobalEvents>().GlobalMouseDown += (s, e) => globalDown = e;

                send(router, pane, Win32.WM_MOUSEMOVE, 45, 55);
                Assert.AreEqual(1, entered);
                Assert.IsTrue(widget.IsUnderMouse);

                send(router, pane, Win32.WM_LBUTTONDOWN, 45, 55);
                send(router, pane, Win32.WM_LBUTTONUP, 45, 55);
                Assert.AreEqual(new Point(25, 25), clicked);
                Assert.AreSame(widget, globalDown.ControlWithMouse);

                send(router, pane, Win32.WM_MOUSEMOVE, 300, 250);
                Assert.AreEqual(1, left);
                Assert.IsFalse(widget.IsUnderMouse);
                router.Stop();
            }
        }

        [Test]
        public void IdlenessLocksAfterTheLockTimeAndNeverLogsOutWhenItsTimeIsZero()
        {
            ServiceLocator.RegisterInstance<IKeyboardDriver>(new KeyboardDriver());
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.MainConfigurationManager.UIOptions.LockAppTime).Returns(TimeSpan.FromSeconds(1));
            provider.Setup(p => p.MainConfigurationManager.UIOptions.LogoutTime).Returns(TimeSpan.Zero);
            ServiceLocator.RegisterInstance(provider.Object);
            var router = new WindowMessageRouter();
            var globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();
            var locks = 0;
            var logouts = 0;
            globalEvents.LockAppOnIdle += (s, e) => locks++;
            globalEvents.LogoutOnIdle += (s, e) => logouts++;

            pump(TimeSpan.FromMilliseconds(600));
            globalEvents.ResetIdleTracking();
            pump(TimeSpan.FromMilliseconds(600));
            Assert.AreEqual(0, locks, "activity restarts the lock time");
            pump(TimeSpan.FromMilliseconds(1500));
            Assert.AreEqual(1, locks);
            Assert.AreEqual(0, logouts);
            router.Stop();
        }

        private static void send(WindowMessageRouter router, Control target, int msg, int x, int y)
        {
            var message = Message.Create(target.Handle, msg, IntPtr.Zero, (IntPtr)((y << 16) | (x & 0xFFFF)));
            router.PreFilterMessage(ref message);
        }

        private static void pump(TimeSpan time)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < time)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        // The client's hints option off (133 SystemToolbar's TabOpened, 046 TemplateForm) disables 079's ToolTipProcessor.
        [Test]
        public void NoTooltipComesUpWhileTheProcessorIsDisabled()
        {
            var tip = new Mock<DRAREREX.Framework.UI.Contracts.GraphicControls.ToolTipControl.IToolTipControl>();
            tip.SetupProperty(t => t.IsVisible);
            var factory = new Mock<IGraphicControlsFactory>();
            factory.Setup(f => f.CreateToolTipControl(It.IsAny<string>())).Returns(tip.Object);
            var pane = new Mock<IBaseRootPane>();
            pane.Setup(p => p.Controls).Returns(Mock.Of<DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.IGraphicControlCollection>());
            var sender = new Mock<IMouseSupport>();
            sender.Setup(s => s.ToolTipInfo).Returns(new ToolTipInfo { Title = "Entrance", InitialDelay = 0 });
            var processor = new DRAREREX.Framework.UI.Component.ToolTipProcessor.ToolTipProcessor(factory.Object) { IsEnabled = false };
            processor.SetRootPane(pane.Object);

            processor.ProcessMouseMove(sender.Object, new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));

            Assert.IsFalse(tip.Object.IsVisible);
        }
    }
}
