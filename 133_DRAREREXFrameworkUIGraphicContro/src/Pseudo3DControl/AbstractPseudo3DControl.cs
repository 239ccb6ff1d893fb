/*
 * Turns a grid of pre-rendered images into a draggable stick. While the left button is held, the
 * mouse position inside the style's motion region picks a column and a row of the image matrix,
 * and that slice becomes a normalized stick position between -1 and 1 on each axis. After release,
 * or loss of focus or capture, ProcessPrepareScene steps the slice back toward the matrix center
 * one frame at a time, then restores the normal-state image. Each frame it also raises
 * StickPositionChanged if the position moved, at most once per notification interval.
 * OnSkinApplied must fill the matrix before any mouse or SetStickPosition call, because both read
 * its dimensions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.GraphicControls.Pseudo3DControl
{
    public class AbstractPseudo3DControl : Widget.Widget, IPseudo3DControl
    {
        /// <summary>
        /// The matrix's first dimension holds columns (x) and its second holds rows (y), matching
        /// how fillImageMatrix fills it.
        /// </summary>
        private const int INDEX_X_AXIS = 0;
        private const int INDEX_Y_AXIS = 1;
        /// <summary>
        /// Minimum number of milliseconds between two StickPositionChanged events.
        /// </summary>
        public const int STICK_POSITION_CHANGE_NOTIFICATION_INTERVAL = 100;
        private readonly IPseudo3DControlRenderer _renderer;
        private string[,] _imageMatrix;
        /// <summary>
        /// Null means no slice is chosen, and the control is in its normal state at the center.
        /// </summary>
        private Point? _currentSlice;
        private PointF _currentNormalizedStickPosition;
        private Pseudo3DControlStyle _style;
        private bool _isPressed;
        private bool _isAnimationActive;
        private Point _matrixCenter;
        private PointF _lastNotifiedStickPosition;
        /// <summary>
        /// Offset of the press point from the motion region's center; it is subtracted from later
        /// mouse positions (see calculateMousePositioningError).
        /// </summary>
        private Point _currentMousePositioningError;
        /// <summary>
        /// MinValue lets the first change notify at once, since the elapsed time then far exceeds
        /// the interval.
        /// </summary>
        private DateTime _lastStickPositionChangedEventTime = DateTime.MinValue;

        public AbstractPseudo3DControl(string skinId, IPseudo3DControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
            : base(skinId, renderer, layerFactory)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            
            _style = new Pseudo3DControlStyle();
            _currentSlice = null;
            _currentNormalizedStickPosition = new PointF(0, 0);
            _lastNotifiedStickPosition = _currentNormalizedStickPosition;

            // No matrix exists yet, so the center starts at (0,0) until fillImageMatrix recomputes
            // it.
            setImageMatrixCenter();
            IsAnimationActive = true;
        }

        public Point? CurrentSlice
        {
            get { return _currentSlice; }
        }

        public string[,] ImageMatrix
        {
            get { return _imageMatrix; }
        }

        public event DataEventHandler<PointF> StickPositionChanged;

        /// <summary>
        /// Places the stick from a normalized position without raising StickPositionChanged; see
        /// the PointF overload of setSliceIndex.
        /// </summary>
        public void SetStickPosition(PointF position)
        {
            setSliceIndex(position);
        }

        public Pseudo3DControlStyle Style
        {
            get { return _style; }
            // Rejects a non-positive ColumnCount and a null or empty FolderName, since
            // fillImageMatrix needs both.
            set
            {
                if (value.ColumnCount <= 0)
                    Guard.ThrowValueNotSupported(value.ColumnCount, "Style.ColumnCount");

				Guard.ArgumentNotNullOrEmpty(value.FolderName, "Style.FolderName");
                
                _style = value;
            }
        }
        
        /// <summary>
        /// Runs once per frame: it advances the return-to-center animation if it is active, then
        /// raises a throttled position event, then does the base scene preparation.
        /// </summary>
        protected override void ProcessPrepareScene()
        {
            if (_isAnimationActive)
                updateControl();

            trackStickPositionChange();
            
            base.ProcessPrepareScene();
        }
        
        public override void Dispose()
        {
            _renderer?.Dispose();
            base.Dispose();
        }

        public override void ProcessMouseDown(ChainedMouseEventArgs e)
        {
            base.ProcessMouseDown(e);

            // A second left press while already pressed is ignored. Capture keeps move events
            // coming to this control, and stopping the animation keeps ProcessPrepareScene from
            // pulling the slice back while the user drags.
            if (e.Button == MouseButtons.Left && !_isPressed)
            {
                Capture = true;
                _isPressed = true;
                
                // Clears the normal-state background while a slice is held;
                // setStateForCenterPosition restores it.
                BackgroundImage = null;

                _isAnimationActive = false;
                // Must run before setSliceIndex, which subtracts this offset from the press
                // position.
                _currentMousePositioningError = calculateMousePositioningError(e);
                setSliceIndex(e);
                e.Trapped = true;
            }
        }

        public override void ProcessMouseUp(ChainedMouseEventArgs e)
        {
            base.ProcessMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                Capture = false;
                _isPressed = false;
                e.Trapped = true;
            }
        }

        protected override void OnLostFocus()
        {
            base.OnLostFocus();

            // Releasing capture and then reverting starts the slide back to center and sets the
            // stick position to zero.
            Capture = false;
            _isPressed = false;
            revertToNormalState();
        }

        protected override void OnLostCapture()
        {
            base.OnLostCapture();

            _isPressed = false;

            revertToNormalState();
        }

        protected override void OnMouseMove(ChainedMouseEventArgs e)
        {
            // Only a drag with capture moves the stick; the event is trapped either way.
            if (Capture)
            {
                setSliceIndex(e);
            }

            e.Trapped = true;

            base.OnMouseMove(e);
        }

        protected override void OnSkinApplied()
        {
            if (Style.FolderName != null)
            {
                // Loads the component resources listed under the folder into the slice matrix.
                var resourceNames = new List<string>(ResourceManager.GetListOfComponentResources(Style.FolderName));

                fillImageMatrix(resourceNames);
            }

            BackgroundImage = Style.NormalStateImage;
			
            // Size must be set before the default motion region below, which reads Width and
            // Height.
            Size = ResourceManager.GetResourceSize(Style.NormalStateImage);

            if (Style.MotionRegion.IsEmpty)
                Style.MotionRegion = new Rectangle(0, 0, Width, Height);

            base.OnSkinApplied();
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            _renderer.Draw(this);
            base.OnDraw(graphics, selector);
        }

        protected override void OnEnabledChanged()
        {
            if (Style == null)
                return;

            BackgroundAlpha = IsEnabled ? Style.NormalAlpha : Style.DisabledAlpha;

            base.OnEnabledChanged();
        }

        /// <summary>
        /// Example: motion region (0,0,100,100) has its center at (50,50). A press at (55,50) with
        /// a tolerance of 10 gives an error of (5,0), so that press maps to the center slice and
        /// the stick does not jump. A press at (80,50) exceeds the tolerance, so its x error
        /// becomes 0 and the stick jumps to where the press landed.
        /// </summary>
        private Point calculateMousePositioningError(MouseEventArgs e)
        {
            int xError = e.X - (Style.MotionRegion.Location.X + Style.MotionRegion.Width/2);
            int yError = e.Y - (Style.MotionRegion.Location.Y + Style.MotionRegion.Height/2);
        
            if (Math.Abs(xError) > Style.MaxAllowedMousePositioningError.X)
                xError = 0;

			if (Math.Abs(yError) > Style.MaxAllowedMousePositioningError.Y)
                yError = 0;

            return new Point(xError, yError);
        }

        /// <summary>
        /// Maps the corrected mouse position linearly onto column and row indices; an axis with a
        /// single slice stays at 0. Unlike the PointF overload, it leaves the last notified
        /// position alone, so trackStickPositionChange reports the move.
        /// </summary>
        private void setSliceIndex(MouseEventArgs e)
        {
            int mouseX = e.X - _currentMousePositioningError.X;
            int mouseY = e.Y - _currentMousePositioningError.Y;
        
            int sliceX = 0;
            int sliceY = 0;
        
            int width = _imageMatrix.GetLength(INDEX_X_AXIS);
            int height = _imageMatrix.GetLength(INDEX_Y_AXIS);

            if (width > 1)
                sliceX = getSliceIndex(mouseX, Style.MotionRegion.Width, Style.MotionRegion.Location.X, width);
        

			if (height > 1)
                sliceY = getSliceIndex(mouseY, Style.MotionRegion.Height, Style.MotionRegion.Location.Y, height);
       
            _currentSlice = new Point(sliceX, sliceY);

            recalculateNormalizedStickPosition();

            Invalidate();
        }

        
        /// <summary>
        /// Inverse of recalculateNormalizedStickPosition. atan(v)*4/π maps -1, 0 and 1 to
        /// themselves and clamps larger inputs; the result is then shifted into 0..1 and scaled to
        /// the slice count. Example with 5 columns: X=1 gives 1, then 1, then slice 4, while X=0
        /// gives slice 2. Y is negated, so a positive Y picks row 0.
        /// </summary>
        private void setSliceIndex(PointF normalizedPosition)
        {
            float sliceX = 0;
            float sliceY = 0;

            int width = _imageMatrix.GetLength(INDEX_X_AXIS);
            int height = _imageMatrix.GetLength(INDEX_Y_AXIS);

            if (width > 1)
            {
                sliceX = (float)(Math.Atan(normalizedPosition.X) * 4 / Math.PI);
                sliceX = MathHelper.FitToInterval(sliceX, -1f, 1f);
                sliceX = (sliceX + 1) / 2;
                sliceX *= width - 1;
            }

            if (height > 1)
            {
                sliceY = (float)(Math.Atan(normalizedPosition.Y) * 4 / Math.PI);
                sliceY = MathHelper.FitToInterval(sliceY, -1f, 1f);
                sliceY = -sliceY;
                sliceY = (sliceY + 1) / 2;
                sliceY *= height - 1;
            }

            _currentSlice = new Point((int)Math.Round(sliceX), (int)Math.Round(sliceY));

            // Landing on the center slice returns the control to its normal state instead of
            // showing the center image.
            if (_matrixCenter.X == _currentSlice.Value.X && _matrixCenter.Y == _currentSlice.Value.Y)
                setStateForCenterPosition();
            
            // The caller's position is stored as given, without clamping, and marked as already
            // notified, so no StickPositionChanged follows.
            updateNormalizedStickPosition(normalizedPosition);
            _lastNotifiedStickPosition = _currentNormalizedStickPosition;

            Invalidate();

        }

        /// <summary>
        /// A position at or before the region start gives 0, and one at or beyond its end gives the
        /// last index. Between them, the fraction is scaled and truncated. Example: region x 10,
        /// width 100, 5 slices, mouse at 60 gives 50/100*4 = 2.
        /// </summary>
        private static int getSliceIndex(int mouseCursorLocation, int controlWorkDimension, int workAreaLocation, int bitmapsDimension)
        {
            int resultIndex;

            if (mouseCursorLocation <= workAreaLocation)
                resultIndex = 0;
            else if (mouseCursorLocation >= controlWorkDimension + workAreaLocation)
                resultIndex = (int)(bitmapsDimension - 1);
            else
                resultIndex = (int)(((double)(mouseCursorLocation - workAreaLocation)/controlWorkDimension)*(bitmapsDimension - 1));
        
            return resultIndex;
        }
        
        /// <summary>
        /// Fills the matrix row by row from the resource list. The row count is an integer
        /// quotient, so leftovers are dropped: 10 images with 3 columns make 3 rows and use 9
        /// images. A null or empty list keeps the previous matrix.
        /// </summary>
        private void fillImageMatrix(IList<string> bitmaps)
        {
            int imageMatrixColumnsCount = Style.ColumnCount;

            if (imageMatrixColumnsCount <= 0)
            {
                Log.Error(string.Format("Style.ColumnCount should be positive. Style.ColumnCount = {0}", Style.ColumnCount));
                return;
            }
        
            if (bitmaps != null && bitmaps.Count > 0)
            {
                int imageMatrixRowsCount = bitmaps.Count/imageMatrixColumnsCount;
                _imageMatrix = new string[imageMatrixColumnsCount, imageMatrixRowsCount];                

                int bitmapsIndex = 0;

                for (int y = 0; y < imageMatrixRowsCount; y++)
                    for (int x = 0; x < imageMatrixColumnsCount; x++)
                    {
                        _imageMatrix[x, y] = bitmaps[bitmapsIndex];
                        bitmapsIndex++;
                    }
                
                setImageMatrixCenter();
            }
        }

        /// <summary>
        /// The center is half of each dimension rounded down, so both 5 slices and 4 slices give 2.
        /// An axis with one slice, or no matrix at all, gives 0.
        /// </summary>
        private void setImageMatrixCenter()
        {
            int centerX = 0;
            int centerY = 0;
        
            if (_imageMatrix != null)
            {
                if (_imageMatrix.GetLength(INDEX_X_AXIS) > 1)
                    centerX = _imageMatrix.GetLength(INDEX_X_AXIS)/2;
                
                if (_imageMatrix.GetLength(INDEX_Y_AXIS) > 1)
                    centerY = _imageMatrix.GetLength(INDEX_Y_AXIS)/2;
            }

            _matrixCenter = new Point(centerX, centerY);
        }

        private void revertToNormalState()
        {
            // The animation restarts only if a slice is shown, but the stick position is set to
            // zero either way, and trackStickPositionChange then reports it.
            if (_currentSlice.HasValue)
                _isAnimationActive = true;

            resetNormalizedStickPosition();
        }

        /// <summary>
        /// Moves each axis one step toward the center, and sets any axis whose center is 0 to 0.
        /// When a step changes nothing, both axes are at the center and the control returns to its
        /// normal state.
        /// </summary>
        private void updateControl()
        {
            int currentSliceX = 0;
            int currentSliceY = 0;

            if (_currentSlice.HasValue)
            {
                if (_matrixCenter.X > 0)
                    currentSliceX = updateSliceIndex(_currentSlice.Value.X, _matrixCenter.X);
            
                if (_matrixCenter.Y > 0)
                    currentSliceY = updateSliceIndex(_currentSlice.Value.Y, _matrixCenter.Y);
            
                if (currentSliceX == _currentSlice.Value.X && currentSliceY == _currentSlice.Value.Y)
                {
                    setStateForCenterPosition();
                    return;
                }

                _currentSlice = new Point(currentSliceX, currentSliceY);
                Invalidate();
            }
        }

        private void setStateForCenterPosition()
        {
            _isAnimationActive = false;
            BackgroundImage = Style.NormalStateImage;
            _currentSlice = null;
        }

        /// <summary>
        /// Steps toward the center by deltaSlices without crossing it, and returns the center when
        /// already there.
        /// </summary>
        private int updateSliceIndex(int currentSlice, int centerOfSlices)
        {
            if (centerOfSlices < currentSlice)
            {
                currentSlice -= deltaSlices(centerOfSlices, currentSlice);
            }
            else
            {
                if (centerOfSlices > currentSlice)
                {
                    currentSlice += deltaSlices(centerOfSlices, currentSlice);
                }
                else
                {
                    currentSlice = centerOfSlices;
                }
            }

            return currentSlice;
        }
        
        /// <summary>
        /// The step is the remaining distance divided by SpeedDenominator, with a minimum of 1,
        /// which gives an easing curve. With the default of 3, moving from 20 toward 10 takes steps
        /// of 3, then 2, then 1 (20, 17, 15, 14, ...). A divisor of 1 or more keeps each step
        /// within the remaining distance.
        /// </summary>
        private int deltaSlices(int centerSlices, int currentSlices)
        {
            int result = Math.Abs(centerSlices - currentSlices)/_style.SpeedDenominator;
            
            if (result <= 0)
                return 1;
            else
                return result;
        }

        private void resetNormalizedStickPosition()
        {
            updateNormalizedStickPosition(new PointF(0, 0));
        }

        /// <summary>
        /// Maps a slice to -1..1 using index/(count-1)*2-1, then tan(v·π/4), which keeps -1, 0 and
        /// 1 and curves the values between them. Example with 5 slices: slice 4 gives 1 and slice 3
        /// gives tan(π/8)≈0.41. The center slice is forced to exactly 0 on its axis, which matters
        /// for even counts: with 4 slices, center 2 would otherwise give about 0.27. Y is negated,
        /// so row 0 gives +1.
        /// </summary>
        private void recalculateNormalizedStickPosition()
        {
            if (!_currentSlice.HasValue)
            {
                resetNormalizedStickPosition();
                return;
            }

            float positionX = 0;
            float positionY = 0;

            int width = _imageMatrix.GetLength(INDEX_X_AXIS);
            int height = _imageMatrix.GetLength(INDEX_Y_AXIS);
            
            if (width > 1)
            {
                if (_currentSlice.Value.X != _matrixCenter.X)
                {
                    positionX = (float)_currentSlice.Value.X / (width - 1);
                    positionX = positionX * 2 - 1;
                    positionX = (float)Math.Tan(positionX * Math.PI / 4);
                    positionX = MathHelper.FitToInterval(positionX, -1f, 1f);
                }
            }

            if (height > 1)
            {
                if (_currentSlice.Value.Y != _matrixCenter.Y)
                {
                    positionY = (float)_currentSlice.Value.Y / (height - 1);
                    positionY = positionY * 2 - 1;
                    positionY = -positionY;
                    positionY = (float)Math.Tan(positionY * Math.PI / 4);
                    positionY = MathHelper.FitToInterval(positionY, -1f, 1f);
                }
            }

            updateNormalizedStickPosition(new PointF(positionX, positionY));
        }
        
        private void updateNormalizedStickPosition(PointF newPosition)
        {
            _currentNormalizedStickPosition = newPosition;
        }

        private void onStickPositionChanged(PointF newPosition)
        {
            CallHelper.Call(StickPositionChanged, this, newPosition);
        }

        /// <summary>
        /// Compares against the last notified value, so changes skipped within the interval are not
        /// lost; the latest position goes out on the first frame after the interval ends. A
        /// negative elapsed time, such as after a system clock change, also lets the event through.
        /// </summary>
        private void trackStickPositionChange()
        {
            if(_lastNotifiedStickPosition == _currentNormalizedStickPosition)
                return;

            double elapsed = (DateTime.Now - _lastStickPositionChangedEventTime).TotalMilliseconds;
            if (elapsed > STICK_POSITION_CHANGE_NOTIFICATION_INTERVAL || elapsed < 0 )
            {
                _lastNotifiedStickPosition = _currentNormalizedStickPosition;
                onStickPositionChanged(_currentNormalizedStickPosition);
 
                _lastStickPositionChangedEventTime = DateTime.Now;
            }
        }

	}
}
