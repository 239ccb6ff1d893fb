using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Model;
using DRAREREX.Framework.UI.Component.Keyboard;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.ToolTipProcessor;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace MainWindow.Tests
{
    // The client's main window (046 TemplateForm) under Xvfb: it opens with its graphic pane over the whole client
    // area and the header, left and right areas laid out on the root pane; as the main window it registers the
    // hot-key input (no joystick attached: none found) and unregisters it when it closes.
    [TestFixture]
    public class MainWindowTests
    {
        [Test]
        public void MainWindowOpensWithItsAreasAndHotKeysAndReleasesThemOnClose()
        {
            // The client takes its UI thread at start, as the connection window does.
            DRAREREX.Framework.Utility.CallHelper.InitializeMainTaskScheduler();
            var environment = new Mock<IApplicationEnvironment>();
            ServiceLocator.RegisterInstance(environment.Object);
            ServiceLocator.RegisterInstance<IKeyboardDriver>(new KeyboardDriver());
            ServiceLocator.RegisterInstance(Mock.Of<DRAREREX.Framework.UI.Contracts.ThemeManagement.IThemeManager>());
            ServiceLocator.RegisterInstance(Mock.Of<DRAREREX.Framework.UI.Utility.IConfigurationStorage>());
            var provider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            provider.Setup(p => p.RootCollection.Roots).Returns(new EnumerableSourceList<IRootContainer>());
            ServiceLocator.RegisterInstance(provider.Object);

            var factory = new Mock<IGraphicControlsFactory>();
            var layers = new DRAREREX.Framework.UI.Factories.GraphicControlLayerFactory();
            factory.Setup(f => f.LayerFactory).Returns(layers);
            factory.Setup(f => f.CreateToolTipProcessor()).Returns(Mock.Of<IToolTipProcessor>());
            factory.Setup(f => f.CreateRootPane(It.IsAny<Control>(), It.IsAny<IToolTipProcessor>(), null))
                .Returns((Control peer, IToolTipProcessor tips, object dragDrop) => new RootPane(peer, tips, null, null, layers));
            factory.Setup(f => f.CreateImageBox(It.IsAny<string>())).Returns(() => new ImageBox(Mock.Of<DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox.IImageBoxRenderer>(), layers));
            factory.Setup(f => f.CreateWidget(It.IsAny<string>())).Returns(() => new Widget(string.Empty, null, null));

            var form = new TemplateForm("Client", SystemIcons.Application, true) { Size = new Size(1024, 768) };
            form.InitializeComponent(Mock.Of<IFrameTimer>(), factory.Object, provider.Object, null);
            form.Show();
            Application.DoEvents();

            var pane = form.Controls.OfType<Control>().Single();
            Assert.AreEqual(form.ClientRectangle, pane.Bounds);
            Assert.AreEqual(form.ClientRectangle, form.RootPane.Bounds);
            form.RootPane.ValidateLayout();
            var areas = form.RootPane.Controls.Skip(1).ToArray();
            Assert.AreEqual(3, areas.Length);
            // The left area runs from under the header to the bottom, up to the right area.
            Assert.AreEqual(areas[0].Bounds.Bottom, areas[1].Bounds.Top);
            Assert.AreEqual(form.ClientSize.Height, areas[1].Bounds.Bottom);
            Assert.AreEqual(areas[2].Bounds.Left, areas[1].Bounds.Right);
            Assert.AreEqual(form.ClientSize.Width, areas[2].Bounds.Right);

            var hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
            Assert.IsEmpty(hotKeys.GetUnusedDevices(_ => true));
            Assert.AreSame(form, ServiceLocator.GetInstance<DRAREREX.Framework.Utility.Win32.INewDeviceService>());

            form.Close();
            Assert.IsNull(ServiceLocator.GetInstanceOrDefault<IHotKeysInputManager>());
        }
    }
}
