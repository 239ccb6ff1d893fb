/*
 * Base class for picking a color range by dragging over an image in a PictureBox. The constructor
 * hooks the box's mouse and paint events. A press starts a selection at a point, moving updates
 * the end point, and releasing finishes it, with every step passed to the subclass's
 * SetSelectedColorArea. Each paint calls DrawSelectedColorArea with the current ResultColorPair. A
 * release within a few pixels of the start counts as a click and raises
 * ClearSelectedColorRequested instead of finishing the selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.HsvColorSelection
{
    internal abstract class BaseColorSelectionStrategy
    {
        #region Fields
        protected const float VALUE_TO_LINK_TO_BORDER = 0.1f;

        private Point _selectionStart = Point.Empty;
        private Point _selectionEnd = Point.Empty;
        /// <summary>
        /// This is true from mouse down until a release that finishes the selection; while it is
        /// set, mouse moves update the end point.
        /// </summary>
        private bool _isSelectionInProcess;
        
        protected readonly PictureBox PictureBox;

        /// <summary>
        /// A release whose X and Y both lie within this many pixels of the start is treated as a
        /// click, not a drag.
        /// </summary>
        private const int MIN_SELECTION_PIXEL_DELTA = 3;

        #endregion
        
        #region Abstract methods

        protected abstract void SetSelectedColorArea(Point firstPoint, Point secondPoint);
        protected abstract void DrawSelectedColorArea(Graphics g, Size imageSize, Pair<HsvColor, HsvColor> colors);

        #endregion

        internal BaseColorSelectionStrategy(PictureBox sourceImage)
        {
            ResultColorPair = new Pair<HsvColor, HsvColor>();
            PictureBox = sourceImage;
            
            // The handlers are attached in the constructor, so the strategy is live on the
            // PictureBox as soon as it is created.
            PictureBox.MouseDown += pictureBox_OnMouseDown;
            PictureBox.MouseUp += pictureBox_OnMouseUp;
            PictureBox.MouseMove += pictureBox_OnMouseMove;
            PictureBox.Paint += pictureBox_OnPaint;
        }

        #region Events

        //Used to notify about selection color changing
        public event EventHandler ResultColorPairChanged;
        public event EventHandler ClearSelectedColorRequested;

        #endregion

        public Pair<HsvColor, HsvColor> ResultColorPair
        {
            get; protected set;
        }

        /// <summary>
        /// This resets only the points, the colors and the drag flag; it raises no event and does
        /// not repaint the PictureBox.
        /// </summary>
        public void ClearSelection()
        {
            _selectionStart = Point.Empty;
            _selectionEnd = Point.Empty;

            // The existing pair object is changed in place, so holders of the ResultColorPair
            // reference see the cleared colors.
            ResultColorPair.First = default(HsvColor);
            ResultColorPair.Second = default(HsvColor);

            _isSelectionInProcess = false;
        }


        protected Point SelectionStart
        {
            get { return _selectionStart; }
        }

        protected Point SelectionEnd
        {
            get { return _selectionEnd; }
        }

        protected Size ImageSize
        {
            get { return PictureBox.Image.Size; }
        }


        protected void OnResultColorPairChanged()
        {
            var handler = ResultColorPairChanged;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        protected void OnClearSelectedColorRequested()
        {
            var handler = ClearSelectedColorRequested;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }


        private void pictureBox_OnPaint(object sender, PaintEventArgs paintEventArgs)
        {
            try
            {
                // ImageSize reads PictureBox.Image, so any failure while drawing, including a
                // missing image, is registered rather than thrown out of the Paint handler.
                DrawSelectedColorArea(paintEventArgs.Graphics, ImageSize, ResultColorPair);
            }
            catch (Exception ex)
            {
                DRAREREX.Framework.BaseUtils.Guard.RegisterException(ex);
            }
        }

        private void pictureBox_OnMouseMove(object sender, MouseEventArgs mouseEventArgs)
        {
            if (_isSelectionInProcess)
            {
                _selectionEnd = CorrectClickPoint(mouseEventArgs.Location);

                SetSelectedColorArea(_selectionStart, _selectionEnd);   
            }
        }

        private void pictureBox_OnMouseUp(object sender, MouseEventArgs mouseEventArgs)
        {
            if (_isSelectionInProcess)
            {
                // For example, a start at (10,10) and a release at (12,13) are near, but a release
                // at (10,14) is not.
                if (isPointsNear(_selectionStart, CorrectClickPoint(mouseEventArgs.Location)))
                {
                    OnClearSelectedColorRequested();
                    return;
                }

                // The end point is stored before the flag is cleared, so later moves no longer
                // change the finished selection.
                _selectionEnd = CorrectClickPoint(mouseEventArgs.Location);
                _isSelectionInProcess = false;

                SetSelectedColorArea(_selectionStart, _selectionEnd);   
            }
        }

        private void pictureBox_OnMouseDown(object sender, MouseEventArgs mouseEventArgs)
        {
            // The start and end points are the same here, so the subclass first sees a selection
            // of zero size.
            _isSelectionInProcess = true;

            _selectionStart = CorrectClickPoint(mouseEventArgs.Location);
            _selectionEnd = _selectionStart;

            SetSelectedColorArea(_selectionStart, _selectionEnd);
        }

        /// <summary>
        /// Every press, move and release point passes through this hook before it is stored.
        /// </summary>
        protected virtual Point CorrectClickPoint(Point point)
        {
            return point;
        }

        private bool isPointsNear(Point p1, Point p2)
        {
            return Math.Abs(p1.X - p2.X) <= MIN_SELECTION_PIXEL_DELTA && Math.Abs(p1.Y - p2.Y) <= MIN_SELECTION_PIXEL_DELTA;
        }
        
    }
}
