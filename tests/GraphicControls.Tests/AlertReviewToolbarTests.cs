using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;
using static Norvivio.Bl.Events.AlertState.Types;

namespace GraphicControls.Tests
{
    // An alert under review shows the substrate's bottom toolbar (confirm, suspicious, false, escalate) at the
    // channel's bottom, over the channel's elements, which take every press (as VideoChannelElementsView does). The
    // substrate hands its own layer (video elements) on to what it holds; the toolbar stays on the top layer.
    [TestFixture]
    public class AlertReviewToolbarTests
    {
        private GraphicControlLayerFactory _layers;
        private Mock<IGraphicControlsFactory> _factory;
        private ThemeManager _themes;

        [SetUp]
        public void SetUp()
        {
            _layers = new GraphicControlLayerFactory();
            _factory = new Mock<IGraphicControlsFactory>();
            _factory.SetupGet(f => f.LayerFactory).Returns(_layers);
            _factory.Setup(f => f.CreateLabel(It.IsAny<string>())).Returns<string>(skin => new DRAREREX.Framework.UI.GraphicControls.Label.Label(skin, Mock.Of<DRAREREX.Framework.UI.Contracts.GraphicControls.Label.ILabelRenderer>(), _layers));
            _factory.Setup(f => f.CreateSimpleButton(It.IsAny<string>())).Returns<string>(skin => new SimpleButton(skin, _factory.Object, null));
            ServiceLocator.RegisterInstance(Mock.Of<IHotKeysInputManager>());
            // The buttons' text labels read the current theme's fonts.
            var fontName = new ThemeFontName("DejaVu Sans");
            _themes = new ThemeManager();
            _themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(_themes);
        }

        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IHotKeysInputManager>();
            ServiceLocator.UnregisterInstance(_themes);
        }

        [Test]
        public void AClickOnTheConfirmButtonOverTheChannelResolvesTheAlertAsAnAlarm()
        {
            using (var pane = new Pane())
            {
                var root = new Root(_layers) { Bounds = new Rectangle(0, 0, 640, 480) };
                var toolbar = new SubstrateBottomToolbar("", null, _factory.Object, false) { Bounds = new Rectangle(0, 440, 140, 40) };
                toolbar.Populate();
                toolbar.Controls.First().Bounds = new Rectangle(4, 0, 30, 30);
                var substrate = new Widget("", null, _layers) { Bounds = root.Bounds };
                substrate.Controls.Add(toolbar);
                root.Controls.Add(substrate);
                root.Controls.Add(new PressTakingElements(_layers) { Bounds = new Rectangle(0, 0, 640, 470) });
                // As Substrate.SetActiveSubstrate does.
                substrate.Layer = _layers.GetVideoElementsLayer();
                // Given its pane last, so that no skin (absent here) is applied.
                root.SetPeerContainer(pane);
                pane.RootPane = root;
                ESeverity? resolved = null;
                toolbar.AlertResolved += (s, e) => resolved = e.Data;
                var dispatcher = new GraphicPaneMouseEventDispatcher(Mock.Of<IInputDeviceObserver>());

                dispatcher.ProcessMouseDown(pane, new MouseEventArgs(MouseButtons.Left, 1, 15, 450, 0));
                dispatcher.ProcessMouseUp(pane, new MouseEventArgs(MouseButtons.Left, 1, 15, 450, 0));

                Assert.AreEqual(ESeverity.SeverityAlarm, resolved);
            }
        }

        // The fault: the substrate's layer, handed on, put the toolbar and its buttons on the video-elements layer,
        // where the channel's elements draw over them.
        [Test]
        public void TheToolbarAndItsButtonsStayOnTheTopLayerWhenTheSubstrateHandsOnItsLayer()
        {
            var toolbar = new SubstrateBottomToolbar("", null, _factory.Object, false);
            toolbar.Populate();
            var substrate = new Widget("", null, _layers);
            substrate.Controls.Add(toolbar);

            substrate.Layer = _layers.GetVideoElementsLayer();

            Assert.AreSame(_layers.GetTopLayer(), toolbar.Layer);
            Assert.IsTrue(toolbar.Controls.All(button => button.Layer == _layers.GetTopLayer()));
        }

        private class Root : BaseRootPane
        {
            public Root(IGraphicControlLayerFactory layers) : base(null, layers)
            {
            }
        }

        private class PressTakingElements : GraphicControl
        {
            public PressTakingElements(IGraphicControlLayerFactory layers) : base(null, layers)
            {
                Layer = layers.GetVideoElementsLayer();
            }

            protected override void OnMouseDown(ChainedMouseEventArgs e)
            {
                Capture = true;
                e.Trapped = true;
                base.OnMouseDown(e);
            }

            protected override void OnMouseUp(ChainedMouseEventArgs e)
            {
                Capture = false;
                base.OnMouseUp(e);
            }
        }

        private class Pane : Control, IGraphicPane
        {
            public IBaseRootPane RootPane { get; set; }

            public void ReleaseWinFormsControlFocus()
            {
            }
        }
    }
}
