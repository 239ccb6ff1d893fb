/*
 * A scroll bar widget whose box layout holds an optional plus button, a track and an optional
 * minus button along one axis, with a slider button placed over the track. Value stays within
 * Min..Max, and every change invalidates layout, where updateSlider turns the normalized value
 * into the slider's position and length. End buttons, track clicks, arrow keys and the wheel all
 * call startAnimation, which records the start value and a stopwatch. processAnimation then
 * derives Value from elapsed time on each scene preparation until stopAnimation clears the timer.
 * Dragging the slider sets NormalizedValue straight from the pointer position.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Image resource names for each part plus the step size; a null or empty image name leaves
    /// that part out of the bar.
    /// </summary>
    public class ScrollBarStyle
    {
        public string PlusImage;
        public string MinusImage;
        public string SliderImage;
        public string BackgroundImage;
        public double Increment;
    }
    public class ScrollBar : 
        UniversalWidget
    {
        /// <summary>
        /// _buttonSlider and _sliderField stay null when the style has no slider image.
        /// </summary>
        private readonly Button _buttonSlider;
        private readonly Separator _sliderField;
        private readonly bool _horizontal;
        /// <summary>
        /// True only when a plus image exists; the slider length then follows the visible-to-total
        /// ratio, and its thickness copies ButtonPlus.
        /// </summary>
        private readonly bool _variableSliderSize;

        public ScrollBar(bool horizontal = false)
        {
            _horizontal = horizontal;
            // _horizontal is assigned before this virtual read because the default style depends
            // on it; the getter runs before any subclass constructor body.
            var style = ScrollBarStyle;

            BoxLayout layout = horizontal ? BoxLayout.Horizontal : BoxLayout.Vertical;

            if (!style.BackgroundImage.IsNullOrEmpty())
                BackgroundImage = new WidgetResourceImage(style.BackgroundImage, true);
            
            if(!style.PlusImage.IsNullOrEmpty())
            {
                ButtonPlus = new Button(style.PlusImage, false, false) { Name = "ButtonPlus" };
                ButtonPlus.MouseDown += onButtonMouseDown;
                ButtonPlus.MouseUp += onButtonMouseUp;
                // Items are added in the order plus, track, minus, so the plus button sits at the
                // top or left end.
                layout.Items.Add(ButtonPlus);
                _variableSliderSize = true;
            }
            
            if(!style.SliderImage.IsNullOrEmpty())
            {
                _buttonSlider = new Button(style.SliderImage, _variableSliderSize, false, false);
                // A variable slider has its size limits cleared so updateSlider can give it any
                // length; a fixed slider keeps its own minimum width as _sliderMinimumSize, which
                // sliderSize then returns as its constant length.
                if(_variableSliderSize)
                    _buttonSlider.MinimumSize = _buttonSlider.MaximumSize = Size.Empty;
                else
                    _sliderMinimumSize = _buttonSlider.MinimumSize.Width;
                _buttonSlider.MouseMove += onSliderMouseMove;
                _buttonSlider.MouseDown += onSliderMouseDown;
                _sliderField = new Separator();
                layout.Items.Add(_sliderField);
                // The slider is a direct child rather than a layout item, so the layout only sizes
                // the track, and updateSlider places the slider over it.
                Controls.Add(_buttonSlider);
            }
            
            if( !style.MinusImage.IsNullOrEmpty())
            {
                ButtonMinus = new Button(style.MinusImage, false, false) { Name = "ButtonMinus" };
                ButtonMinus.MouseDown += onButtonMouseDown;
                ButtonMinus.MouseUp += onButtonMouseUp;
                layout.Items.Add(ButtonMinus);
            }

            this.Increment = style.Increment;
            Layout = layout;
            MinimumSize = Layout.MinimumSize;
            // Only the cross-axis extent is pinned to the layout minimum; the scroll-axis
            // component is 0.
            FixedSize = !horizontal ? new Size(MinimumSize.Width, 0) : new Size(0, MinimumSize.Height);
        }

        /// <summary>
        /// Событие для извещения об изменении значения
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Включает циклическое продолжение отсчета при выходе за границы диапазона
        /// </summary>
        public bool Cycle { get; set; }

        /// <summary>
        /// Устанавливает размер шага изменения значения через канал свойства. (Реализация Invidual Values стиля)
        /// </summary>
        public double Increment { get; set; }

        /// <summary>
        /// Устанавливает способ расчета значения полосы прокрутки. Если false каждое изменение величины [Value] будет расчетно увеличивать ее значение, 
        /// если true - уменьшать.
        /// </summary>
        /// <value>
        /// Булевое значение, по умолчанию false
        /// </value>
        public bool InvertAxis
        {
            // _axisDirection is always +1 or -1 and multiplies every animation direction.
            get { return _axisDirection < 0; }
            set { _axisDirection = value ? -1 : 1; }
        }

        protected virtual ScrollBarStyle ScrollBarStyle
        {
            get
            {
                // A new style object is built on each read.
                return new ScrollBarStyle
                {
                    PlusImage = _horizontal ? "ScrollBar.ScrollLeft" : "ScrollBar.ScrollUp",
                    MinusImage = _horizontal ? "ScrollBar.ScrollRight" : "ScrollBar.ScrollDown",
                    SliderImage = _horizontal ? "ScrollBar.ScrollBarSliderHor" : "ScrollBar.ScrollBarSlider",
                    BackgroundImage = "ScrollBar.ScrollBar_background",
                    Increment = 30.0,
                };
            }
        }

        /// <summary>
        /// Значение отображаемое положением страницы. Фиксируется в диапазоне минимум-максимум.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set 
            {
                // Clamps to Min..Max unless Setup is writing through setValueWithoutFit; if
                // DoubleEqual reports no change, no layout pass and no event follow.
                var val = _suspendFitToInterval ? value : MathHelper.FitToInterval(value, _min, _max);
                if (MathHelper.DoubleEqual(val, _value))
                    return;
                
                _value = val;
                InvalidateLayout();
                ValueChanged.Call(this);
            }
        }

        /// <summary>
        /// Нормализованное положение отображаемое ползунком
        /// </summary>
        public double NormalizedValue
        {
            // Example: Min 0, Max 200 and Value 50 give 0.25. An empty range gives 0, and setting
            // the property then always yields Min.
            get { return ValueRange > 0 ? (Value - Min) / ValueRange : 0; }
            set { Value = Min + value * ValueRange; }
        }

        /// <summary>
        /// Минимальное значение, фиксирующее положение ползунка
        /// </summary>
        public double Min
        {
            get { return _min; }
            set 
            {
                // A new Min is capped at Max, and Value is then reassigned to itself so the setter
                // clamps it into the new range and may raise ValueChanged.
                var val = Math.Min(value, _max);
                if (MathHelper.DoubleEqual(val, _min))
                    return;
                _min = val;
                Value = _value;
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Максимальное значение, фиксирующее положение ползунка
        /// </summary>
        public double Max
        {
            get { return _max; }
            set
            {
                // Mirror of Min: the new Max is raised to at least Min, then the current value is
                // clamped again.
                var val = Math.Max(value, _min);
                if (MathHelper.DoubleEqual(val, _max))
                    return;
                _max = val;
                Value = _value;
                InvalidateLayout();
            }
        }

        public Button ButtonPlus { get; }

        public Button ButtonMinus { get; }

        /// <summary>
        /// The background area is the track's bounds, not the whole bar.
        /// </summary>
        protected override RectangleF BackgroundBounds { get { return _sliderField.BoundsF; } }

        // Расчетная величина
        public double ValueRange { get { return _max - _min; } }

        public bool CanScroll { get { return ValueRange > 0.0; } }

        /// <summary>
        /// Для многократного увеличения или уменьшения 
        /// размера ползунка относительно размеров шкалы. В отдельных случаях может понадобиться для "движения" шкалы по кругу
        /// (Альфа - по круглой шкале)
        /// </summary>
        public int SliderScale { get; set; } = 1;

        /// <summary>
        /// Index into Vertex components: 0 selects x on a horizontal bar, 1 selects y on a vertical
        /// one.
        /// </summary>
        private int dimension { get { return _horizontal ? 0 : 1; } }

        private double scrollSpace { get { return ((Vertex)_sliderField.BoundsF.Size)[dimension]; } }

        private double sliderSize
        {
            get
            {
                if (!_variableSliderSize)
                    return _sliderMinimumSize;

                // The slider takes the share of the track that the visible length has of visible
                // plus scrollable length. Example: a track of 200, a bar 250 long, ValueRange 250
                // and SliderScale 1 give 200*250/500 = 100, never less than _sliderMinimumSize.
                var visibleSpace = ((Vertex)Size)[dimension];
                var allowedSpace = (ValueRange * SliderScale + visibleSpace);
                var realSpace = scrollSpace;
                return Math.Max(_sliderMinimumSize, (realSpace * visibleSpace) / allowedSpace);
            }
        }

        /// <summary>
        /// Distance the slider's leading edge can travel; zero or less makes dragging do nothing.
        /// </summary>
        private double scrollRange { get { return scrollSpace - sliderSize; } }

        // Устанавливает диапазон и значение в единственной транзакции для предотвращения ошибок подгонки, если значение не входит в новый диапазон
        public void Setup(double min, double max, double value)
        {
            // An inverted range collapses to max = min; value is then stored unclamped, so it may
            // lie outside Min..Max.
            max = Math.Max(min, max);
            if (MathHelper.DoubleEqual(min, _min) && MathHelper.DoubleEqual(max, _max) && MathHelper.DoubleEqual(value, _value))
                return;
            _min = min;
            _max = max;
            setValueWithoutFit(value);
            InvalidateLayout();
        }

        /// <summary>
        /// Рассчитывает размер ползунка (только если настроен динамический размер ползунка), кнопок, и их положение
        /// </summary>
        public override void ValidateLayout()
        {
            base.ValidateLayout();
            updateSlider();
        }

        protected override void OnMouseDown(ChainedMouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_buttonSlider != null)
            {
                var pos = (Vertex)e.Location;
                var sliderStart = (Vertex)_buttonSlider.Location;
                var sliderEnd = sliderStart + (Vertex)_buttonSlider.Bounds.Size;
                // A press on the track before the slider scrolls in the plus direction, and a
                // press after it in the minus direction; a press on the slider itself starts
                // nothing.
                if (pos[dimension] < sliderStart[dimension])
                    // Slider above
                    startAnimation(_axisDirection);
                else if (pos[dimension] >= sliderEnd[dimension])
                    // Slider below
                    startAnimation(-_axisDirection);

                Capture = true;
            }
            e.Trapped = true;
        }

        protected override void OnMouseUp(ChainedMouseEventArgs e)
        {
            base.OnMouseUp(e);
            Capture = false;
            stopAnimation();
            e.Trapped = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Up or Left moves the same way as ButtonPlus, Down or Right the same way as
            // ButtonMinus.
            var dec = _horizontal ? e.KeyCode == Keys.Left : e.KeyCode == Keys.Up;
            var inc = _horizontal ? e.KeyCode == Keys.Right : e.KeyCode == Keys.Down;

            if (dec || inc)
            {
                // Repeated KeyDown events while an animation runs do not restart it, so holding a
                // key keeps one accelerating animation going.
                if (!IsAnimationActive)
                {
                    startAnimation((dec ? 1 : -1) * _axisDirection);
                    // The pressed look of the matching end button mirrors the held key.
                    if (ButtonPlus != null)
                        (dec ? ButtonPlus : ButtonMinus).IsPressed = true;
                }
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Any key release clears both pressed looks and stops the animation.
            if (ButtonPlus != null)
            {
                ButtonMinus.IsPressed = false;
                ButtonPlus.IsPressed = false;
            }
            stopAnimation();
        }

        private void onSliderMouseMove(object sender, MouseEventArgs e)
        {
            // The value changes only while the slider holds capture from a press on it and the
            // track leaves room to move.
            if (!_buttonSlider.Capture || scrollRange <= 0)
                return;
            var p = (Vertex)_buttonSlider.ClientPointToParent(e.Location);
            // Pointer position in parent coordinates, minus the grab offset and the track start,
            // divided by the travel. Example: track start 20, travel 100, pointer 90 and offset 10
            // give 0.6 along the track, which correctNormalizedValue turns into 0.4 unless
            // InvertAxis is set.
            NormalizedValue = correctNormalizedValue((p[dimension] - _sliderMouseDelta - ((Vertex)_sliderField.BoundsF.Location)[dimension]) / scrollRange);
        }

        private void onSliderMouseDown(object sender, MouseEventArgs e)
        {
           // Offset of the pointer inside the slider, so dragging keeps that point under the
           // pointer instead of snapping the slider's edge to it.
           _sliderMouseDelta=((Vertex)e.Location)[dimension];
        }

        private double correctNormalizedValue(double normalizedValue)
        {
            // Converts between value fraction and track fraction; without InvertAxis, Max sits at
            // the track start (top or left). The mapping is its own inverse, so it serves both
            // directions.
            return InvertAxis ? normalizedValue : 1 - normalizedValue;
            }

        private void updateSlider()
        {
            if (_buttonSlider != null)
            {
                // Leading edge = track start + track fraction * travel. Across the axis the slider
                // starts at 0 and takes ButtonPlus's thickness when its size is variable
                // (ButtonPlus always exists then), otherwise its own.
                var pos = ((Vertex)_sliderField.BoundsF.Location)[dimension] + correctNormalizedValue(NormalizedValue) * scrollRange;
                var i = Dimensions.Other(dimension);
                var s = _variableSliderSize ? ((Vertex)ButtonPlus.Size)[i] : ((Vertex)_buttonSlider.Size)[i];
                _buttonSlider.BoundsF = (RectangleF)Box.FromPointAndSize(new Vertex(0, pos, _horizontal), new Vertex(s, sliderSize, _horizontal));
            }
        }

        private void onButtonMouseDown(object sender, ChainedMouseEventArgs e)
            {
            // ButtonPlus raises the value and ButtonMinus lowers it; InvertAxis swaps both.
            startAnimation((sender == ButtonPlus ? 1 : -1) * _axisDirection);
            e.Trapped = true;
        }

        private void onButtonMouseUp(object sender, ChainedMouseEventArgs e)
            {
            stopAnimation();
            e.Trapped = true;
            }

        protected override void OnMouseWheel(ChainedMouseEventArgs e)
        {
            base.OnMouseWheel(e);
            onWheel(e);
            }

        protected override void OnMouseHorizontalWheel(ChainedMouseEventArgs e)
        {
            base.OnMouseHorizontalWheel(e);
            // A vertical bar ignores horizontal wheel input.
            if (_horizontal)
                onWheel(e);
                }

        private void onWheel(ChainedMouseEventArgs e)
        {
            // Start followed by immediate stop: startAnimation evaluates once at elapsed time near
            // 0, which gives start + Increment*sign. When ValueRange is at least 8 Increments,
            // each wheel event therefore moves the value by exactly one Increment.
            startAnimation((e.Delta > 0 ? 1 : -1) * _axisDirection);
            stopAnimation();
            e.Trapped = true;
            }

        protected override void ProcessPrepareScene()
        {
            // Recomputes Value from the animation clock whenever the scene is prepared.
            processAnimation();
                }

        private void startAnimation(int direction)
                {
            // Records the start value and a fresh stopwatch, then evaluates at once so the first
            // step appears without waiting for a scene.
            IsAnimationActive = true;
            _startAnimationValue = Value;
            _animationSign = direction;
            _animationTimer = Stopwatch.StartNew();
            processAnimation();
                }

        private void processAnimation()
            {
            // A is both the hold time in seconds before motion speeds up and the divisor that
            // derives speed and acceleration. With Increment 30: v0 = 30 as the first jump, v1 =
            // 120 per second, a = 480 per second squared.
            const double A = 0.25;
            
            var v0 = Increment * _animationSign;
            var v1 = v0 / A;
            // Speed is capped at half the range per second; t0 is the moment v1 + a*t reaches that
            // cap.
            var da = ValueRange / 2;
            var a = v1 / A;
            var de = Math.Abs(v1);
            var t0 = (da - de) / Math.Abs(a);

            // For the first A seconds t stays 0, so the value rests at start + v0.
            var t = Math.Max(_animationTimer.Elapsed.TotalSeconds - A, 0);

            var dv = MathHelper.FitToInterval(v1 + a * t, -da, da);
            // Value is the jump v0, plus the distance covered while accelerating from v1 to dv,
            // plus cruise distance at the cap after t0. Example: Increment 30, range 1000 and 0.75
            // s elapsed give t = 0.5, dv = 360, v = start + 30 + (129600 - 14400)/960 = start +
            // 150.
            var v = _startAnimationValue + v0 + (dv * dv - v1 * v1) / 2 / a + Math.Max(0, t - t0) * dv;
            // With Cycle set, leaving the range wraps to the other end. Example: Min 0, Max 100,
            // Increment 30, Value 100: v = 130 overshoots by 30 > 15, so w = 130 + 130*sign(-30) =
            // 0.
            if (Cycle && !MathHelper.ArgumentInRangeInclusive(v, _min, _max))
            {
                var w = MathHelper.FitToInterval(v, _min, _max);
                // On a step that starts from the current value, an overshoot of at most half an
                // Increment stops at the bound instead of wrapping (Value 80 steps to 100). Once
                // Value has moved away from the start value, any exit wraps.
                if (_startAnimationValue != _value || Math.Abs(v - w) > Math.Abs(Increment) / 2)
                    w = MathHelper.FitToInterval(v + (ValueRange + Increment) * Math.Sign(_max - v), _min, _max);
                // Shifting the start by the same jump makes later frames continue from the wrapped
                // position.
                _startAnimationValue += w - v;
                v = w;
            }
            Value = v;
            }

        private void stopAnimation()
        {
            // Value stays where the last frame left it.
            IsAnimationActive = false;
            _animationTimer = null;
        }

        private void setValueWithoutFit(double value)
        {
            // The try/finally restores clamping even if a ValueChanged handler throws.
            _suspendFitToInterval = true;
            try
            {
                Value = value;
            }
            finally
            {
                _suspendFitToInterval = false;
            }
        }

        public override HelpText HelpText
        {
            get
            {
                // Diagnostic listing of the bar's current state.
                var info = base.HelpText;
                info.AddValue("Increment", Increment);
                info.AddValue("ScrollBarStyle", ScrollBarStyle);
                info.AddValue("Value", Value);
                info.AddValue("NormalizedValue", NormalizedValue);
                info.AddValue("Min", Min);
                info.AddValue("Max", Max);
                info.AddValue("ValueRange", ValueRange);
                info.AddValue("CanScroll", CanScroll);
                return info;
            }
        }

        private double _sliderMinimumSize = 15.0;
        private double _max = 100.0;
        private double _value;
        private double _min;
        private bool _suspendFitToInterval;
        private double _sliderMouseDelta;

        private double _startAnimationValue;
        private int _animationSign;
        private Stopwatch _animationTimer;
        private int _axisDirection = 1;
    }
}
