/*
 * Shows a bordered video frame with an armed status border, plus a flickering symbol laid over its
 * lower-left corner. The widget starts hidden. While it is visible, the symbol's animation runs. A
 * SpringLayout pins the frame to every edge of the widget and pins the symbol near the frame's
 * bottom-left corner. Hovering over the frame changes the widget's padding by one, working from
 * the padding value that was captured when the skin was applied.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    public class AlertPreview : Widget.Widget, IAlertPreview
    {
        /// <summary>
        /// Padding change applied on hover: mouse enter subtracts it from the skin padding and
        /// mouse leave adds it.
        /// </summary>
        private const int PADDING_DELTA = 1;

        private readonly SpringLayout _layout;
        /// <summary>
        /// Skin padding baseline, 0 until OnSkinApplied runs. Both hover handlers work from this
        /// value rather than from the current Padding, so repeated enter and leave events do not
        /// accumulate.
        /// </summary>
        private int _paddingAll;
        private readonly Contracts.GraphicControls.Label.ILabel _flickerSymbol;

        public AlertPreview(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory, IGraphicControlLayerFactory layerFactory, IBorderedVideoFrame frame, int maxZoom, int multiplierZoom)
            : base(skinId, renderer, layerFactory)
        {
            Frame = Guard.ArgumentNotNull(frame, "frame");
            // The frame always starts with the armed border.
            Frame.StatusBorder = StatusBorder.Armed;
            Controls.Add(Frame);

            _flickerSymbol = controlsFactory.CreateFlickerSymbol();
            Controls.Add(_flickerSymbol);

            // This widget is offered only the top layer.
            PossibleLayers = new List<IGraphicControlLayer> { LayerFactory.GetTopLayer() };

            _layout = new SpringLayout();
            Layout = _layout;

            // Constraints reference both children and the layout, so this call must come after
            // they are created and added.
            setConstraint();
            Frame.MouseEnter += frame_MouseEnter;
            Frame.MouseLeave += frame_MouseLeave;
            MaxZoom = maxZoom;
            BoundsMultiplier = multiplierZoom;

            // Hidden at construction. Once shown, OnVisibleChanged starts the symbol's animation.
            IsVisible = false;
        }

        public IBorderedVideoFrame Frame { get; }

        public int MaxZoom { get; }

        public int BoundsMultiplier { get; }

        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            // Keeps the animation running only while the widget is visible.
            _flickerSymbol.IsAnimationActive = IsVisible;
        }

        public override void Dispose()
        {
            // The IsDisposed guard makes repeated Dispose calls do nothing.
            if (IsDisposed)
            {
                return;
            }
            // The animation is stopped before base disposal, and the hover handlers are detached
            // after it.
            _flickerSymbol.IsAnimationActive = false;
            base.Dispose();
            Frame.MouseEnter -= frame_MouseEnter;
            Frame.MouseLeave -= frame_MouseLeave;
        }

        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // With WinForms Padding, All is -1 when the skin gives the sides different values.
            _paddingAll = Padding.All;
        }

        private void frame_MouseLeave(object sender, global::System.EventArgs e)
        {
            Padding = new Padding(_paddingAll + PADDING_DELTA);
            InvalidateLayout();
        }

        private void frame_MouseEnter(object sender, global::System.EventArgs e)
        {
            // Example: with a skin padding of 4, hovering gives 3 and leaving gives 5.
            Padding = new Padding(_paddingAll - PADDING_DELTA);
            InvalidateLayout();
        }

        private void setConstraint()
        {
            // Zero offsets on all four edges make the frame fill the widget.
            _layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, Frame, 0, Contracts.LayoutManager.Edge.Bottom, this);
            _layout.SetConstraint(Contracts.LayoutManager.Edge.Right, Frame, 0, Contracts.LayoutManager.Edge.Right, this);
            _layout.SetConstraint(Contracts.LayoutManager.Edge.Left, Frame, 0, Contracts.LayoutManager.Edge.Left, this);
            _layout.SetConstraint(Contracts.LayoutManager.Edge.Top, Frame, 0, Contracts.LayoutManager.Edge.Top, this);

            // Places the symbol's bottom 5 above the frame's bottom and its left edge 5 inside the
            // frame's left edge.
            _layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, _flickerSymbol, -5, Contracts.LayoutManager.Edge.Bottom, Frame);
            _layout.SetConstraint(Contracts.LayoutManager.Edge.Left, _flickerSymbol, 5, Contracts.LayoutManager.Edge.Left, Frame);
        }
    }
}
