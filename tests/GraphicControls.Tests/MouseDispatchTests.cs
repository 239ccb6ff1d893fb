using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Component.InputHandling;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Factories;
using DRAREREX.Framework.UI.GraphicControls.Button;
using DRAREREX.Framework.UI.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.ThemeManagement;
using DRAREREX.Framework.UI.Utility.Theme;
using ChannelView = DRAREREX.Framework.UI.GraphicControls.Widget.Widget;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace GraphicControls.Tests
{
    // Layout editing and the hot keys select a channel by a click: the press lands on the channel's elements, which take the mouse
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

        // The preset list keeps an edit on a press only on the control named TelemetryPresetToolbar's
        // OK_BUTTON_NAME, so that the OK button can save it; a press on the button's caption is a press on the button.
        [Test]
        public void PressOnThePresetToolbarsOkCaptionReachesTheGlobalListenersAsTheOkButton()
        {
            var fontName = new ThemeFontName("DejaVu Sans");
            var themes = new ThemeManager();
            themes.AddNewThemeAndMakeItCurrent("Test", fontName, fontName, fontName, new ThemeFontRatio(1f), new ThemeParameter<Size>(new Size(75, 23)));
            ServiceLocator.RegisterInstance<IThemeManager>(themes);
            var observer = new Mock<IInputDeviceObserver>();
            GlobalMouseEventArgs down = null;
            observer.Setup(o => o.NotifyMouseDown(It.IsAny<GlobalMouseEventArgs>())).Callback<GlobalMouseEventArgs>(e => down = e);
            try
            {
                var factory = new UIControlsFactory();
                var toolbar = (TelemetryPresetToolbar)factory.CreateTelemetryPresetToolbar("");
                toolbar.IsOkButtonVisible = true;
                var okButton = toolbar.Controls.OfType<SimpleButton>().Single(button => button.Name == TelemetryPresetToolbar.OK_BUTTON_NAME);
                toolbar.Bounds = new Rectangle(0, 0, 30, 100);
                okButton.Bounds = new Rectangle(3, 70, 24, 24);
                // Its caption, "Ok".
                okButton.Controls.First().Bounds = new Rectangle(4, 6, 16, 12);
                using (var pane = new Pane())
                {
                    // The root pane's hit test (BaseRootPane.GetTargetControls) over the toolbar alone; no skin is applied.
                    var root = new Mock<IBaseRootPane>();
                    root.Setup(r => r.GetTargetControls(It.IsAny<Point>(), null)).Returns<Point, Func<IGraphicControl, bool>>((point, predicate) => toolbar.GetChildrenAtPoint(point));
                    pane.RootPane = root.Object;

                    new GraphicPaneMouseEventDispatcher(observer.Object).ProcessMouseDown(pane, new MouseEventArgs(MouseButtons.Left, 1, 15, 82, 0));
                }

                Assert.AreSame(okButton, down.ControlWithMouse);
            }
            finally
            {
                ServiceLocator.UnregisterInstance(themes);
            }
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
