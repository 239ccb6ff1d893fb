using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.Utility;
using Moq;
using NUnit.Framework;

namespace Map.Tests
{
    // The first step to the maps, the map button: it stands over a video channel, which takes the mouse capture on a
    // press as VideoChannelElementsView does; the button traps the press, so the channel takes no capture and the
    // button gets the release and its click.
    [TestFixture]
    public class MapButtonTests
    {
        [Test]
        public void ButtonOverAChannelGetsItsClickAndTheChannelNoCapture()
        {
            IMouseSupport capture = null;
            var focus = new Mock<IFocusManager>();
            focus.SetupGet(f => f.CurrentCapture).Returns(() => capture);
            focus.Setup(f => f.SetCapture(It.IsAny<IMouseSupport>())).Callback<IMouseSupport>(c => capture = c);
            var layers = Mock.Of<IGraphicControlLayerFactory>();
            var factory = Mock.Of<IGraphicControlsFactory>(f => f.LayerFactory == layers && f.CreateLabel(It.IsAny<string>()) == Mock.Of<ILabel>());
            var button = new SimpleButton("", factory, null);
            var channel = new CapturingChannel(focus.Object, layers);
            var root = Mock.Of<IBaseRootPane>(r => r.FocusManager == focus.Object && r.GetTargetControl(It.IsAny<Point>()) == button
                && r.GetTargetControls(It.IsAny<Point>(), null) == new IMouseSupport[] { button, channel });
            var clicks = 0;
            button.Click += (s, e) => clicks++;
            var dispatcher = new GraphicPaneMouseEventDispatcher(Mock.Of<IInputDeviceObserver>());

            using (var pane = new Pane(root))
            {
                dispatcher.ProcessMouseMove(pane, new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0));
                dispatcher.ProcessMouseDown(pane, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                dispatcher.ProcessMouseUp(pane, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            }

            Assert.IsNull(capture);
            Assert.AreEqual(1, clicks);
        }

        private class CapturingChannel : GraphicControl
        {
            private readonly IFocusManager _focus;

            public CapturingChannel(IFocusManager focus, IGraphicControlLayerFactory layers) : base(null, layers)
            {
                _focus = focus;
            }

            protected override void OnMouseDown(ChainedMouseEventArgs e)
            {
                _focus.SetCapture(this);
                e.Trapped = true;
                base.OnMouseDown(e);
            }
        }

        private class Pane : Control, IGraphicPane
        {
            public Pane(IBaseRootPane rootPane)
            {
                RootPane = rootPane;
            }

            public IBaseRootPane RootPane { get; }

            public void ReleaseWinFormsControlFocus()
            {
            }
        }
    }
}
