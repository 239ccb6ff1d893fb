using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls;
using ChannelView = DRAREREX.Framework.UI.GraphicControls.Widget.Widget;
using DRAREREX.Framework.Utility;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // Jobs 1.4 and 1.13 select a channel by a click: the press lands on the channel's elements, which take the mouse
    // capture and trap it (as VideoChannelElementsView does); the press still gives the focus to the channel, whose
    // focus selects it.
    [TestFixture]
    public class MouseDispatchTests
    {
        [Test]
        public void PressOnAChannelsElementsFocusesTheChannel()
        {
            IMouseSupport capture = null;
            var focus = new Mock<IFocusManager>();
            focus.SetupGet(f => f.CurrentCapture).Returns(() => capture);
            focus.Setup(f => f.SetCapture(It.IsAny<IMouseSupport>())).Callback<IMouseSupport>(c => capture = c);
            focus.Setup(f => f.ReleaseCapture()).Callback(() => capture = null);
            var layers = Mock.Of<IGraphicControlLayerFactory>();
            var channel = new ChannelView("", null, layers) { IsFocusable = true };
            var elements = new CapturingElements(layers);
            channel.Controls.Add(elements);
            var dispatcher = new GraphicPaneMouseEventDispatcher(Mock.Of<IInputDeviceObserver>());

            using (var pane = new Pane())
            {
                var root = Mock.Of<IBaseRootPane>(r => r.FocusManager == focus.Object && r.PeerContainer == pane
                    && r.GetTargetControls(It.IsAny<Point>(), null) == new IMouseSupport[] { elements, channel });
                pane.RootPane = root;
                pane.CreateControl();
                channel.SetRootPaneForControls(root);

                dispatcher.ProcessMouseDown(pane, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                dispatcher.ProcessMouseUp(pane, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
            }

            focus.Verify(f => f.RequestFocus(channel));
        }

        private class CapturingElements : GraphicControl
        {
            public CapturingElements(IGraphicControlLayerFactory layers) : base(null, layers)
            {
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
