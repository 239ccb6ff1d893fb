/*
 * Shows a vertical zoom scale whose draggable slider and fill bar map a pointer position to a zoom
 * value and back. InitZoomSteps stores the ordered zoom steps, and updateSizes lays them out as
 * tick marks from the bottom (first step) to the top (last step), then places the slider, fill bar
 * and track from the value to show. Slider drags and clicks on the scale go through
 * processMouseActivity, which turns a Y position into a value and raises ZoomChangeRequested
 * without changing CurrentValue itself. While the slider holds capture, the layout follows the
 * dragged value; otherwise it follows CurrentValue, which callers set.
 */
using DRAREREX.Framework.BaseUtils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.DigitalZoom
{
    public class ZoomScale : Widget.Widget, IZoomScale
    {
        #region Constants
        public const string SKIN_SCALE_SLIDER               = "{734AC130-7535-4BAB-AF05-6D6281B3750C}";
        public const int    STEP_ZOOM                       = 2;
        /// <summary>
        /// Height of each tick mark and the extra pixel added to the fill and track heights.
        /// </summary>
        private const int   MARK_THICKNESS_CONST            = 1;
        #endregion Constants
        #region Fields
        private readonly SpringLayout _layout;
        private readonly IZoomScaleRenderer _renderer;
        private readonly ISimpleButton _slider;
        private Point _lastMouseDown;
        /// <summary>
        /// Holds a zoom value, not a list index; clamped to the range of Steps by CurrentValue.
        /// </summary>
        private float _currentIndex;
        /// <summary>
        /// The value last requested by the pointer; it drives the layout only while the slider has
        /// capture.
        /// </summary>
        private float _mouseDragIndex;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Compares only the first and last steps, so the middle steps must be in ascending or
        /// descending order; both properties read Steps[0], so Steps must not be empty.
        /// </summary>
        private float minZoom { get { return Steps[0].Value < Steps[Steps.Count - 1].Value ? Steps[0].Value : Steps[Steps.Count - 1].Value; } }
        private float maxZoom { get { return Steps[0].Value < Steps[Steps.Count - 1].Value ? Steps[Steps.Count - 1].Value : Steps[0].Value; } }
        
        public Point StartScalePoint { get; set; }
        public Size StartScaleSize { get; set; }

        public Point CurrentScalePoint { get; set; }
        public Size CurrentScaleSize { get; set; }

        

        public IZoomScaleStyle Style { get; set; }
        
        public IList<IZoomScaleData> Steps { get; private set; }
        #endregion Properties


        #region ZoomChangeRequested event

        public event DataEventHandler<float> ZoomChangeRequested;

        #endregion

        public ZoomScale(string skinId, IGraphicControlsFactory factory,
            IZoomScaleRenderer renderer) : base(skinId, renderer, factory.LayerFactory)
        {
            Guard.ArgumentNotNull(factory, "factory");

            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            _layout = new SpringLayout();
            this.Layout = _layout;
            _slider = factory.CreateSimpleButton(SKIN_SCALE_SLIDER);
            Controls.Add(_slider);
            _slider.MouseDown += slider_MouseDown;
            _slider.MouseUp += slider_MouseUp;
            _slider.MouseMove += slider_MouseMove;
            _slider.SkinApplied += slider_SkinApplied;
            // The default steps are ascending, so the slider starts at the bottom mark with value
            // 1.
            InitZoomSteps(new[] {1.0f, 2f, 4f, 6f, 8f, 10f, 12f, 14f, 16f});
        }

        public void InitZoomSteps(IEnumerable<float> steps)
        {
            Steps = new List<IZoomScaleData>();
            foreach (float step in steps)
            {
                var zoom = step;
                Steps.Add(new ZoomScaleData(zoom, Point.Empty, Point.Empty));
            }
            // Needs at least one step, since minZoom reads the list ends; both the shown and the
            // dragged value restart at the smallest step.
            _currentIndex = _mouseDragIndex = minZoom;
            updateSizes();
        }
        
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The renderer draws from the points and sizes that updateSizes stored, before the
            // base draws.
            this._renderer.Draw(this);
            base.OnDraw(graphics, selector);
        }

        protected override void OnClientSizeChanged()
        {
            base.OnClientSizeChanged();
            updateSizes();
        }

        protected override void OnSkinApplied()
        {
            updateSizes();
            base.OnSkinApplied();
        }

        public override void Dispose()
        {
            if (_renderer != null)
                _renderer.Dispose();

            base.Dispose();
        }

        public float CurrentValue
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                var zoom = adjustZoomValue(value);
                if (MathHelper.FloatEqual(zoom, _currentIndex))
                    return;

                _currentIndex = zoom;
                updateSizes();
            }
        }

        void slider_SkinApplied(object sender, EventArgs e)
        {
            // The track length depends on the slider height, so the layout is rebuilt once the
            // slider takes its image size.
            _slider.Size = ResourceManager.GetResourceSize(_slider.BackgroundImage);
            updateSizes();
        }

        private float adjustZoomValue(float value)
        {
            var zoomValue = value;
            if (zoomValue < minZoom)
                zoomValue = minZoom;
            else if (zoomValue > maxZoom)
                zoomValue = maxZoom;
            return zoomValue;
        }

        private void updateSizes()
        {
            // Does nothing until a style is set.
            if (Style == null || Steps.Count <= 0)
                return;

            var zoom = _slider.Capture ? _mouseDragIndex : CurrentValue;

            var fullLength = Height - _slider.Height;
            var halfSlider = _slider.Height / 2;
            var halfWidth = Width / 2;

            var indent = halfSlider;

            float markDelta;
            if (Steps.Count == 1)
                markDelta = fullLength;
            else
            {
                // Worked example: Height 200, slider 20, nine steps gives fullLength 180,
                // markDelta floor(180/8)=22, and indent 10+(180-176)/2=12, so marks run from Y 188
                // (first step) up to Y 12 (last step).
                markDelta = (float)Math.Floor(fullLength / (float)(Steps.Count - 1));
                indent += (fullLength - (int)(markDelta * (Steps.Count - 1))) / 2;
            }

            int nextMarkPosY = Height - indent;

            int i = 1;
            foreach (ZoomScaleData zoomScaleData in Steps)
            {
                // Each mark is stored on its step before nextMarkPosY moves up one markDelta for
                // the next step.
                zoomScaleData.BeginMark = new Point(MARK_THICKNESS_CONST, nextMarkPosY);
                zoomScaleData.EndMark = new Point(10, nextMarkPosY + MARK_THICKNESS_CONST);
                nextMarkPosY = Height - indent - MathHelper.Round(markDelta*i);
                i ++;
            }

            // A fractional index places the slider between marks: with default steps, value 5
            // gives index 2.5 and zoomY = 200-12-round(55) = 133.
            var zoomY = Height - indent - MathHelper.Round(markDelta*getPreciseZoomIndent(zoom));

            _slider.Location = new Point(0, zoomY - halfSlider + MARK_THICKNESS_CONST);
            CurrentScalePoint = new Point(halfWidth, zoomY);
            // The fill bar runs from the bottom mark up to the current position; in the example
            // its height is 188-133+1 = 56.
            CurrentScaleSize = new Size(Style.ScaleFilling.Width, Steps[0].BeginMark.Y - CurrentScalePoint.Y + MARK_THICKNESS_CONST);

            StartScalePoint = new Point(halfWidth, Steps[Steps.Count - 1].BeginMark.Y);
            // The full track spans the bottom and top marks; in the example its height is 188-12+1
            // = 177.
            StartScaleSize = new Size(Style.ScaleFilling.Width, Steps[0].BeginMark.Y - Steps[Steps.Count - 1].BeginMark.Y + MARK_THICKNESS_CONST);
        }

        protected override void OnMouseClick(ChainedMouseEventArgs e)
        {
            // Starts from the shown value so a click that maps to it raises no request; Capture is
            // false here, so the slider stays at CurrentValue until the host sets it.
            _mouseDragIndex = CurrentValue;
            processMouseActivity(e.Location);
            e.Trapped = true;
            base.OnMouseClick(e);
        }

        void slider_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _lastMouseDown = _slider.ClientPointToParent(e.Location);
                _mouseDragIndex = CurrentValue;
                _slider.Capture = true;
            }
        }

        void slider_MouseUp(object sender, MouseEventArgs e)
        {
            _slider.Capture = false;

            // Capture is released first so the layout falls back to CurrentValue; a press and
            // release at the same point requests nothing.
            if (_slider.ClientPointToParent(e.Location) != _lastMouseDown)
                processMouseActivity(_slider.ClientPointToParent(e.Location));
            
        }

        void slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (_slider.Capture)
                processMouseActivity(_slider.ClientPointToParent(e.Location));
        }

        /// <summary>
        /// Turns a fractional index into a value by interpolating inside its segment: index 2.5
        /// with default steps gives 4 + (6-4)*0.5 = 5. Reads Steps[1], so it needs at least two
        /// steps; indexes at or past the last return the last value.
        /// </summary>
        private float getPreciseZoomValue(float zoomStep)
        {
            var isCurrStepsToMax = Steps[0].Value < Steps[1].Value;

            for (int i = 1; i < Steps.Count; i++)
            {
                if (zoomStep < i)
                {
                    var part = zoomStep - (i - 1);
                    if (isCurrStepsToMax)
                    {
                        var delta = (Steps[i].Value - Steps[i - 1].Value);
                        return Steps[i - 1].Value + delta*part;
                    }
                    
                    var deltaBack = (Steps[i - 1].Value - Steps[i].Value);
                    return Steps[i - 1].Value - deltaBack * part;
                }

            }
            return Steps[Steps.Count - 1].Value;
        }

        /// <summary>
        /// The inverse of getPreciseZoomValue: value 5 lies between steps 4 and 6, giving 2 + 1/2 =
        /// 2.5; values at or beyond the last step return the last index.
        /// </summary>
        private float getPreciseZoomIndent(float val)
        {
            if (Steps.Count <= 1)
                return 0;

            var isCurrStepsToMax = Steps[0].Value < Steps[1].Value;

            if (isCurrStepsToMax)
            {
                for (int i = 1; i < Steps.Count; i++)
                    if (val < Steps[i].Value)
                    {
                        var part = val - Steps[i - 1].Value;
                        var delta = Steps[i].Value - Steps[i - 1].Value;
                        return i-1 + part/delta;
                    }
            }
            else
            {
                for (int i = 1; i < Steps.Count; i++)
                    if (val > Steps[i].Value)
                    {
                        var part = Steps[i - 1].Value - val;
                        var delta = Steps[i - 1].Value - Steps[i].Value;
                        return i - 1 + part/delta;
                    }
            }
            
            return Steps.Count - 1;
        }

        private void processMouseActivity(Point parentPoint)
        {
            float zoomValue;
            // Points within half a slider of the top or bottom edge snap to the last or first
            // step.
            if (parentPoint.Y < _slider.Height / 2)
            {
                zoomValue = Steps[Steps.Count - 1].Value;
            }
            else if(parentPoint.Y > Height - _slider.Height / 2)
            {
                zoomValue = Steps[0].Value;
            }
            else
            {
                int y = parentPoint.Y;
                if (y > Steps[0].BeginMark.Y)
                    y = Steps[0].BeginMark.Y;
                else if (y < Steps[Steps.Count - 1].BeginMark.Y)
                    y = Steps[Steps.Count - 1].BeginMark.Y;
                // Distance above the bottom mark is scaled to a fractional index: y 133 gives
                // (188-133)/177*8 ≈ 2.49, about value 4.97.
                zoomValue = getPreciseZoomValue((Steps[0].BeginMark.Y - y)/((float) StartScaleSize.Height)*(Steps.Count - 1));
            }
                
            // Requests are raised only when the value changes, which stops repeated events while
            // the pointer rests.
            if (MathHelper.FloatEqual(_mouseDragIndex, zoomValue))
                return;
            
            _mouseDragIndex = zoomValue;
            onZoomChanged();
            updateSizes();
        }
        
        private void onZoomChanged()
        {
            var eventHandler = ZoomChangeRequested;
            if (eventHandler != null)
            {
                eventHandler(this, new DataEventArgs<float>(_mouseDragIndex));
            }
        }
    }
}
