/*
 * Turns mouse drags on a PictureBox into an HSV colour range and draws the picked area over the
 * image. The constructor hooks the box's mouse and paint events. MouseDown starts a selection, and
 * MouseMove extends it while one is in progress. MouseUp either finishes it or, for a release that
 * barely moved, raises ClearSelectedColorRequested. Each point first passes through
 * CorrectClickPoint, then the subclass's SetSelectedColorArea maps the two points to ResultColor
 * and raises ResultColorPairChanged. Paint hands ResultColor to the subclass's
 * DrawSelectedColorArea.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norvivio.Bl.Primitive;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.HsvColorSelection
{
    abstract class BaseColorSelectionStrategy
    {
        /// <summary>
        /// Fraction of the image width next to each edge that subclasses treat as the edge itself
        /// when correcting click points.
        /// </summary>
        protected const float VALUE_TO_LINK_TO_BORDER = 0.1f;
        protected readonly PictureBox PictureBox;
        /// <summary>
        /// Largest distance in pixels, on each axis, at which a release still counts as a click on
        /// the start point.
        /// </summary>
        private const int MIN_SELECTION_PIXEL_DELTA = 3;

        /// <summary>
        /// Replaced with a fresh range on construction and by ClearSelection; subclasses change its
        /// Min and Max in place.
        /// </summary>
        public HsvColorRange ResultColor { get; private set; }

        public event EventHandler ResultColorPairChanged;
        public event EventHandler ClearSelectedColorRequested;

        /// <summary>
        /// True from MouseDown until a MouseUp that completes a drag; move and up events outside
        /// that window are ignored.
        /// </summary>
        private bool _isSelectionInProcess;
        private Point _selectionStart = Point.Empty;
        private Point _selectionEnd = Point.Empty;

        internal BaseColorSelectionStrategy(PictureBox sourceImage)
        {
            ResultColor = new HsvColorRange();

            PictureBox = sourceImage;
            PictureBox.MouseDown += pictureBox_OnMouseDown;
            PictureBox.MouseUp += pictureBox_OnMouseUp;
            PictureBox.MouseMove += pictureBox_OnMouseMove;
            PictureBox.Paint += pictureBox_OnPaint;
        }

        /// <summary>
        /// Resets the points and the range without invalidating the box or raising an event, so
        /// callers must repaint themselves.
        /// </summary>
        public void ClearSelection()
        {
            _selectionStart = Point.Empty;
            _selectionEnd = Point.Empty;
            ResultColor = new HsvColorRange();
            _isSelectionInProcess = false;
        }

        protected abstract void SetSelectedColorArea(Point firstPoint, Point secondPoint);

        protected abstract void DrawSelectedColorArea(Graphics g, Size imageSize, HsvColorRange colors);

        protected Point SelectionStart => _selectionStart;

        protected Point SelectionEnd => _selectionEnd;

        /// <summary>
        /// Requires PictureBox.Image to be set, because Paint reads it on every repaint.
        /// </summary>
        protected Size ImageSize => PictureBox.Image.Size;

        protected void OnResultColorPairChanged()
        {
            CallHelper.Call(ResultColorPairChanged, this);
        }

        private void onClearSelectedColorRequested()
        {
            CallHelper.Call(ClearSelectedColorRequested, this);
        }

        /// <summary>
        /// Hook for subclasses to snap raw mouse positions; the default returns the point
        /// unchanged.
        /// </summary>
        protected virtual Point CorrectClickPoint(Point point) => point;

        private void pictureBox_OnPaint(object sender, PaintEventArgs paintEventArgs)
        {
            // A failure while drawing is logged and swallowed so it does not escape the paint
            // handler.
            try
            {
                DrawSelectedColorArea(paintEventArgs.Graphics, ImageSize, ResultColor);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "DrawSelectedColorArea");
            }
        }

        private void pictureBox_OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            if (!_isSelectionInProcess)
            {
                return;
            }

            _selectionEnd = CorrectClickPoint(mouseEventArgs.Location);

            SetSelectedColorArea(_selectionStart, _selectionEnd);
        }

        private void pictureBox_OnMouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            if (!_isSelectionInProcess)
            {
                return;
            }

            // Example: start (10,10) and release (12,13) differ by at most 3 pixels on both axes,
            // so a clear is requested instead of a finished drag; _isSelectionInProcess is left
            // set here and is reset when the handler calls ClearSelection.
            if (isPointsNear(_selectionStart, CorrectClickPoint(mouseEventArgs.Location)))
            {
                onClearSelectedColorRequested();

                return;
            }

            _selectionEnd = CorrectClickPoint(mouseEventArgs.Location);
            _isSelectionInProcess = false;

            SetSelectedColorArea(_selectionStart, _selectionEnd);
        }

        private void pictureBox_OnMouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            _isSelectionInProcess = true;
            _selectionStart = CorrectClickPoint(mouseEventArgs.Location);
            // Start and end coincide at first, so the subclass sees a zero-width area until the
            // mouse moves.
            _selectionEnd = _selectionStart;
            SetSelectedColorArea(_selectionStart, _selectionEnd);
        }

        private bool isPointsNear(Point p1, Point p2)
        {
            return Math.Abs(p1.X - p2.X) <= MIN_SELECTION_PIXEL_DELTA && Math.Abs(p1.Y - p2.Y) <= MIN_SELECTION_PIXEL_DELTA;
        }

        /// <summary>
        /// Builds a logger bound to this instance on each access.
        /// </summary>
        protected DRAREREX.Framework.BaseUtils.Logging.ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
    }
}
