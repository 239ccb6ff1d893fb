/*
 * Tracks a rectangular zoom selection spanned by two corner points on the top graphic layer and
 * hands it to the renderer for drawing. A caller sets FirstCornerPoint, then passes pointer
 * positions to SetCornerPointToView, which clamps each one into the widget, stores it as the
 * second corner, repaints, and re-flags whether the area is too small. ResetArea clears both
 * corners. The corners stay null until set; GetZoomedArea and OnDraw test that null state
 * directly, while the public getters report Point.Empty instead.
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
    public class DigitalAreaZoomView : Widget.Widget, IDigitalAreaZoomView
    {
        /// <summary>
        /// Minimum size in pixels for both width and height of a usable selection.
        /// </summary>
        private const int MIN_AREA_WIDTH = 20;
        private readonly IAreaZoomViewRenderer _renderer;
        /// <summary>
        /// Null means "not yet chosen", which Point.Empty could not express, since (0,0) is a valid
        /// clamped corner.
        /// </summary>
        private Point? _firstCornerPoint;
        private Point? _secondCornerPoint;

        public DigitalAreaZoomView(string skinId, IAreaZoomViewRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");

            // Starts with no selection, flagged as incorrect until a large enough area is dragged.
            ResetArea();
            Layer = layerFactory.GetTopLayer();
        }

        public Point FirstCornerPoint
        {
            get => _firstCornerPoint ?? Point.Empty;
            set => _firstCornerPoint = value;
        }

        /// <summary>
        /// Only this setter calls Invalidate, so setting the first corner alone does not trigger a
        /// repaint.
        /// </summary>
        public Point SecondCornerPoint
        {
            get => _secondCornerPoint ?? Point.Empty;
            set
            {
                _secondCornerPoint = value;
                Invalidate();
            }
        }

        public IAreaZoomViewStyle Style { get; set; }

        public bool IsZoomValueIncorrect { get; set; }

        public void ResetArea()
        {
            _firstCornerPoint = null;
            _secondCornerPoint = null;
            IsZoomValueIncorrect = true;
        }

        public Rectangle GetZoomedArea()
        {
            if (_firstCornerPoint != null && _secondCornerPoint != null)
            {
                return VideoHelper.GetRectangleByTwoCorners(_firstCornerPoint.Value, _secondCornerPoint.Value);
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Clamps to 0..Width-1 and 0..Height-1. For example, with Width 640 a point at X = 700
        /// becomes 639 and X = -5 becomes 0. The first corner is not clamped here.
        /// </summary>
        public void SetCornerPointToView(Point mousePoint)
        {
            if (mousePoint.X < 0)
            {
                mousePoint.X = 0;
            }
            else if (mousePoint.X > Width - 1)
            {
                mousePoint.X = Width - 1;
            }

            if (mousePoint.Y < 0)
            {
                mousePoint.Y = 0;
            }
            else if (mousePoint.Y > Height - 1)
            {
                mousePoint.Y = Height - 1;
            }

            SecondCornerPoint = mousePoint;
            // Recomputed on every move, so the flag always reflects the latest second corner.
            IsZoomValueIncorrect = !checkAreaBounds(GetZoomedArea());
        }

        private bool checkAreaBounds(Rectangle area)
        {
            // Both sides must be at least 20. A 25 × 19 area fails, so the view is marked
            // incorrect.
            return area.Width >= MIN_AREA_WIDTH && !(area.Height < MIN_AREA_WIDTH);
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            // Skips the renderer when either corner is unset or both coincide. A bare click
            // therefore draws nothing beyond the base widget.
            if (_firstCornerPoint == null || _secondCornerPoint == null || _firstCornerPoint.Value == _secondCornerPoint.Value)
            {
                return;
            }

            _renderer.Draw(this, IsZoomValueIncorrect);
        }
    }
}
