/*
 * Same selection model as the two-corner view, except the zoom area is given by a centre and one
 * corner, and VideoHelper.GetRectangleByCenterAndCorner turns them into a rectangle. No point is
 * clamped here and IsZoomValueIncorrect is never recomputed. ResetArea sets the flag to true, and
 * after that it changes only through its public setter.
 */
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.AreaZoomView
{
    public class TelemetryAreaZoomView : Widget.Widget, ITelemetryAreaZoomView
    {
        private readonly IAreaZoomViewRenderer _renderer;
        /// <summary>
        /// Null marks an unchosen point so that (0,0) stays a real position.
        /// </summary>
        private Point? _center;
        private Point? _cornerPoint;

        public TelemetryAreaZoomView(string skinId, IAreaZoomViewRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            // Clears both points and raises the incorrect flag before the view is placed on the
            // top layer.
            ResetArea();
            Layer = layerFactory.GetTopLayer();
        }

        public Point Center
        {
            get => _center ?? Point.Empty;
            // No repaint here. Only a CornerPoint change invalidates the view.
            set => _center = value;
        }

        public Point CornerPoint
        {
            get => _cornerPoint ?? Point.Empty;
            set
            {
                _cornerPoint = value;
                Invalidate();
            }
        }

        public IAreaZoomViewStyle Style { get; set; }

        public bool IsZoomValueIncorrect { get; set; }

        public void ResetArea()
        {
            _center = null;
            _cornerPoint = null;
            IsZoomValueIncorrect = true;
        }

        public Rectangle GetZoomedArea()
        {
            // Returns Rectangle.Empty until both the centre and the corner are set.
            if (_center != null && _cornerPoint != null)
            {
                return VideoHelper.GetRectangleByCenterAndCorner(_center.Value, _cornerPoint.Value);
            }

            return Rectangle.Empty;
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            // A corner equal to the centre yields no area, so nothing is drawn beyond the base
            // widget.
            if (_center == null || _cornerPoint == null || _center.Value == _cornerPoint.Value)
            {
                return;
            }

            _renderer.Draw(this, IsZoomValueIncorrect);
        }
    }
}
