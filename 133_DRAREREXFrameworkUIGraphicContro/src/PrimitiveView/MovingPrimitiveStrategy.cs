/*
 * Lets the user drag editable graphic primitives over a video drawing area. ProcessMouseDown
 * hit-tests the cursor and remembers the part under it and the start point; ProcessMouseMove,
 * while the view has capture, moves that part stepwise and advances the stored point;
 * ProcessMouseUp applies the remaining offset as a final move and drops the part. Offsets are
 * clamped to keep movable hotspot centers inside the video rectangle when the drawing area asks
 * for it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Hotspot;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView
{
    public class MovingPrimitiveStrategy
    {
        private readonly IWidget _view;
        private IVideoFrameDrawingArea _drawingArea;
        private IList<IGraphicPrimitive> _primitives;
        private IGraphicPrimitive _movingPrimitive; // primitive to move
        /// <summary>
        /// Pixel position the held part was last moved to; every offset is measured from it.
        /// </summary>
        private Point _movingPoint;

        /// <summary>
        /// Tolerance handed to PointBelongsToPrimitive and GetAtomicPrimitiveFor.
        /// </summary>
        private const float PRECISION = 6;
        /// <summary>
        /// Dead zone in pixels for drag steps.
        /// </summary>
        private const int JITTER = 2;

        /// <summary>
        /// The drawing area may be null; until SetDrawingArea supplies one, no point hits a
        /// primitive.
        /// </summary>
        public MovingPrimitiveStrategy(IWidget view, IVideoFrameDrawingArea drawingArea = null)
        {
            _view = Guard.ArgumentNotNull(view, nameof(view));
            _primitives = new List<IGraphicPrimitive>();
            _drawingArea = drawingArea;
        }

        public void SetDrawingArea(IVideoFrameDrawingArea drawingArea)
        {
            _drawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
        }

        public void SetPrimitives(IEnumerable<IGraphicPrimitive> graphicPrimitives)
        {
            // Copies the sequence, so later changes to the caller's collection do not reach this
            // list.
            _primitives = new List<IGraphicPrimitive>(graphicPrimitives);
        }

        public void AddPrimitive(IGraphicPrimitive primitive)
        {
            if (primitive != null)
            {
                _primitives.Add(primitive);
            }
        }

        public void RemovePrimitive(IGraphicPrimitive primitive)
        {
            _primitives.Remove(primitive);
        }

        public bool ProcessMouseMove(MouseEventArgs e)
        {
            if (_view.Capture)
            {
                movePrimitive(e.Location);
            }
            // True while a part is held, even without capture or movement.
            return _movingPrimitive != null;
        }

        public bool ProcessMouseUp(MouseEventArgs e)
        {
            return setEndLocationToMovingPrimitive(e.Location);
        }

        public bool ProcessMouseDown(MouseEventArgs e)
        {
            return e.Button == MouseButtons.Left && !KeyboardHelper.IsControlKeyPressed && checkMovingPrimitive(e.Location, true);
        }

        public bool IsPointBelongToMovablePrimitive(Point point)
        {
            return checkMovingPrimitive(point, false);
        }

        private bool setEndLocationToMovingPrimitive(Point point)
        {
            if (_movingPrimitive != null)
            {
                // The final Move passes true, and since the offset is measured from the last
                // applied point, only the remainder is added.
                _movingPrimitive.Move(getDX(point), getDY(point), true);
                _movingPrimitive = null;
                return true;
            }
            return false;
        }

        private bool checkMovingPrimitive(Point point, bool shouldSetPrimitive)
        {
            // Nothing can be picked while any editable primitive is still incomplete.
            if (_primitives.FirstOrDefault(pr => !pr.IsReadOnly && !pr.IsCompleted) != null)
            {
                return false;
            }

            bool isValid = false;
            PointF p = _drawingArea?.GetInputRelativeCoord(point, out isValid, true) ?? PointF.Empty;

            if (!isValid) {
                return false;
            }

            // Read-only primitives are skipped and the first hit in list order wins; the stored
            // part is the atomic piece under the point.
            foreach (IGraphicPrimitive pr in _primitives.Where(prm => !prm.IsReadOnly))
            {
                if (pr.PointBelongsToPrimitive(p, PRECISION))
                {
                    if (shouldSetPrimitive)
                    {
                        _movingPrimitive = pr.GetAtomicPrimitiveFor(p, PRECISION);
                        _movingPoint = point;
                    }

                    return true;
                }
            }

            return false;
        }

        private void movePrimitive(Point point)
        {
            if (_movingPrimitive == null)
            {
                return; // nothing to do
            }

            int dX = getDX(point);
            int dY = getDY(point);

            // _movingPoint is not advanced here, so steps add up: cursor at start +1,+1 is
            // ignored, cursor later at +3,+1 moves.
            if (Math.Abs(dX) <= JITTER && Math.Abs(dY) <= JITTER)
            {
                return; // don't move when cursor moves within JITTER pixels
            }

            int newDX = 0;
            int newDY = 0;

            Size drawingSize = _drawingArea.GetVideoRectangle().Size;

            // Each axis is checked alone: point plus offset minus the drawing offset must lie
            // within 0 and the video size, else that axis stays; e.g. X 100, dX 5, offset 20,
            // width 640 gives 85, so X moves by 5.
            if (dX != 0)
            {
                int newX = _movingPoint.X + dX - _drawingArea.Offset.Width;
                if (newX >= 0 && newX <= drawingSize.Width)
                {
                    newDX = dX;
                }
            }

            if (dY != 0)
            {
                int newY = _movingPoint.Y + dY - _drawingArea.Offset.Height;
                if (newY >= 0 && newY <= drawingSize.Height)
                {
                    newDY = dY;
                }
            }

            if (newDX != 0 || newDY != 0)
            {
                _movingPrimitive.Move(newDX, newDY, false);
                _movingPoint = new Point(_movingPoint.X + newDX, _movingPoint.Y + newDY);
            }
        }

        private static Point getHotspotCenter(IHotspot hotspot)
        {
            // Rounds (size - 1) / 2 away from zero: width 5 adds 2, width 4 adds 2, width 1 adds
            // 0.
            int x = hotspot.Location.X + Convert.ToInt32(Math.Round((hotspot.Width - 1) / 2d, MidpointRounding.AwayFromZero));
            int y = hotspot.Location.Y + Convert.ToInt32(Math.Round((hotspot.Height - 1) / 2d, MidpointRounding.AwayFromZero));
            return new Point(x, y);
        }

        private int getDX(Point end)
        {
            int dX = end.X - _movingPoint.X;

            if (_drawingArea?.RestrictByAreaBounds != true)
            {
                return dX; // it's OK
            }

            // Keeps every movable hotspot center within Left and Right - 1, checking left first;
            // e.g. Left 0, centers 10 and 50, dX -15 give -10; Right 640, centers 600 and 630, dX
            // 20 give 9.
            Rectangle drawingRectangle = _drawingArea.GetVideoRectangle();

            var toLeft = _movingPrimitive.GetMovableHotspots().Where(hotspot => getHotspotCenter(hotspot).X + dX < drawingRectangle.Left);
            if (toLeft.Any())
            {
                return drawingRectangle.Left - toLeft.Min(hotspot => getHotspotCenter(hotspot).X);
            }

            var toRight = _movingPrimitive.GetMovableHotspots().Where(hotspot => getHotspotCenter(hotspot).X + dX > drawingRectangle.Right - 1);
            if (toRight.Any())
            {
                dX = drawingRectangle.Right - 1 - toRight.Max(hotspot => getHotspotCenter(hotspot).X);
            }

            return dX;
        }

        private int getDY(Point end)
        {
            int dY = end.Y - _movingPoint.Y;

            if (_drawingArea?.RestrictByAreaBounds != true)
            {
                return dY; // it's OK
            }

            // Same vertically, but the top case measures from the smallest center Y of all movable
            // hotspots.
            Rectangle drawingRectangle = _drawingArea.GetVideoRectangle();

            var toTop = _movingPrimitive.GetMovableHotspots().Where(hotspot => getHotspotCenter(hotspot).Y + dY < drawingRectangle.Top);
            if (toTop.Any())
            {
                return drawingRectangle.Top - _movingPrimitive.GetMovableHotspots().Min(hotspot => getHotspotCenter(hotspot).Y);
            }

            var toBottom = _movingPrimitive.GetMovableHotspots().Where(hotspot => getHotspotCenter(hotspot).Y + dY > drawingRectangle.Bottom - 1);
            if (toBottom.Any())
            {
                dY = drawingRectangle.Bottom - 1 - toBottom.Max(hotspot => getHotspotCenter(hotspot).Y);
            }

            return dY;
        }
    }
}
