/*
 * Builds a chart widget out of child controls and places them with a spring layout: a chart
 * background, four axis image boxes and a count label, while a renderer does the drawing. Point
 * data comes in through Points and LastPoint. Each assignment recomputes the maximum value,
 * resizes the extra Y-axis strip so wide numbers fit, and invalidates layout, which can change
 * LeftPadding and raise LeftPaddingChanged. Size or skin changes on the background recompute how
 * many points fit, and may raise VisiblePointCountChanged. A click on the background selects the
 * point closest to the clicked X position.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Chart
{
    /// <summary>
    ///  Компонента диаграммы со счетчиком
    /// </summary>
    public class CounterBoardChart : Widget.Widget, ICounterBoardChart
    {
        #region Constants

        public const string COUNT_LABEL_SKIN_ID = "{08FC153E-27B2-43BE-B57D-EDA40B212C37}";
        public const string CHART_BACKGROUND_SKIN_ID = "{2E79AD13-44AA-4847-8FD9-252639EFEB2B}";
        public const string X_AXIS_BACKGROUND_SKIN_ID = "{30BBCD0E-6A2E-431C-92A9-8C953F0758B5}";
        public const string Y_AXIS_BACKGROUND_SKIN_ID = "{67BC9764-7BF3-425C-BDD0-3DF01931C98D}";
        public const string Y_AXIS_ADDITIONAL_BACKGROUND_SKIN_ID = "{5576F86D-BE02-4656-BA61-EB84C49FCEB6}";

        #endregion

        #region Fields

        private readonly ILabel _countLabel;
        private readonly Contracts.Factories.IGraphicControlsFactory _factory;
        private readonly SpringLayout _layout;
        private readonly ICounterBoardChartRenderer _renderer;
        private int _currentEventCount;
        private IImageBox _xAxisBackground;
        private IImageBox _yAdditionalAxisBackground;
        private IImageBox _yAxisBackground;

        private float _maxPointValue;
        private IImageBox _cornerAxisBackground;
        private IList<Contracts.GraphicControls.Chart.ChartPoint> _points;
        private int _visiblePointCount;

        #endregion

        #region Constructors

        /// <summary>
        /// Factory and renderer are checked for null before use, and the spring layout is installed
        /// before any child control is added.
        /// </summary>
        public CounterBoardChart(string skinId, ICounterBoardChartRenderer renderer,
                                 Contracts.Factories.IGraphicControlsFactory factory) : base(skinId, renderer, factory.LayerFactory)
        {
            _factory = factory.ArgumentNotNull("factory");
            _renderer = renderer.ArgumentNotNull("renderer");
            _layout = new SpringLayout();

            Layout = _layout;
            // This runs the full Points setter before any child control exists. With an empty
            // list, setYAdditionalAxisBackgroundWidth returns at once, so the still-null image
            // boxes are not touched, and the maximum starts at 1.
            Points = new List<Contracts.GraphicControls.Chart.ChartPoint>();

            createBackground();
            createAxisBackground();

            _countLabel = factory.CreateLabel(COUNT_LABEL_SKIN_ID);
            Controls.Add(_countLabel);

            // The label's width is subtracted from ChartArea, so every label resize recomputes the
            // area.
            _countLabel.SizeChanged += countLabel_SizeChanged;
            // Constraints must be set last, because they refer to every child control created
            // above.
            setConstraints();
        }

        #endregion

        #region Implementation of ICounterBoardChart

        /// <summary>
        ///  Проихошло изменение видимого количества точек
        /// </summary>
        public event EventHandler VisiblePointCountChanged;

        /// <summary>
        ///  Происходит если изменяется левая граница для компонента
        /// </summary>
        public event EventHandler LeftPaddingChanged;

        /// <summary>
        ///  Стили графика
        /// </summary>
        public ICounterBoardChartStyle Style { get; set; }

        /// <summary>
        ///  Фон графика
        /// </summary>
        public IChartBackground Background { get; private set; }

        /// <summary>
        ///  Выбранная точка диаграммы
        /// </summary>
        public Contracts.GraphicControls.Chart.ChartPoint SelectedPoint { get; private set; }

        /// <summary>
        ///  Максимальное количество точек видимых на графике
        /// </summary>
        public int VisiblePointCount
        {
            get => _visiblePointCount;
            private set
            {
                // VisiblePointCountChanged is raised only when the count actually differs.
                if (_visiblePointCount != value)
                {
                    _visiblePointCount = value;
                    onVisiblePointCountChanged();
                }
            }
        }

        private bool _isLastPointVisible;

        /// <summary>
        /// диаграмма отображает последнюю точку, всегда
        /// </summary>
        public bool IsLastPointVisible
        {
            get => _isLastPointVisible;
            set
            {
                if (_isLastPointVisible == value)
                {
                    return;
                }

                _isLastPointVisible = value;

                // The Contains check keeps the last point from being added twice when the list
                // already holds it.
                if (_isLastPointVisible && _lastPoint != null && !_points.Contains(_lastPoint))
                {
                    _points.Add(_lastPoint);
                }

                // Hiding removes the last point from the list again but keeps the _lastPoint
                // reference, so showing it later re-adds the same object.
                if (!_isLastPointVisible && _lastPoint != null)
                {
                    _points.Remove(_lastPoint);
                }
            }
        }

        private Contracts.GraphicControls.Chart.ChartPoint _lastPoint;

        /// <summary>
        /// последняя точка диаграммы
        /// </summary>
        public Contracts.GraphicControls.Chart.ChartPoint LastPoint
        {
            get { return _lastPoint; }
            set
            {
                // The previous last point is removed first, so replacing it leaves only the new
                // one in the list. Assigning null just removes the old point.
                if (_lastPoint != null)
                {
                    _points.Remove(_lastPoint);
                }

                _lastPoint = value;

                // The new point is appended only while IsLastPointVisible is true. The maximum and
                // axis width are recomputed either way.
                if (IsLastPointVisible && _lastPoint != null)
                {
                    _points.Add(_lastPoint);
                }

                setMaxPointValue();
                setYAdditionalAxisBackgroundWidth();
                InvalidateLayout();
            }
        }

        /// <summary>
        /// Точки для отображения на графике.
        /// </summary>
        public IList<Contracts.GraphicControls.Chart.ChartPoint> Points
        {
            get { return _points; }
            set
            {
                // A collection with the same contents is ignored: no logging, no recalculation and
                // no layout pass.
                if(_points.CollectionEquals(value))
                {
                    return;
                }

                _points = value;

                Log.Debug($"Set points: count={_points.Count}");
                // At Trace level every point is logged with its index. At plain Debug level only
                // the time range and the summed count are logged.
                if (Log.IsDebugEnabled && _points.Any())
                {
                    if (Log.IsTraceEnabled)
                    {
                        _points.ForEach((chartPoint, i) => Log.Trace($"Point[{i}]: time={chartPoint.Time}, count={chartPoint.Count}"));
                    }
                    else if (Log.IsDebugEnabled)
                    {
                        Log.Debug($"Points: min_time={_points.Min(p => p.Time)}, max_time={_points.Max(p => p.Time)}, count={_points.Sum(p => p.Count)}");
                    }
                }

                // The last point is appended to the assigned list instance itself, so the caller's
                // collection grows by one item.
                if (IsLastPointVisible && _lastPoint != null)
                {
                    _points.Add(_lastPoint);
                }

                setMaxPointValue();
                setYAdditionalAxisBackgroundWidth();
                InvalidateLayout();
            }
        }

        /// <summary>
        ///  Максимальное значение указанное в графике
        /// </summary>
        public int MaxPointValue
        {
            // The stored float is truncated to int here. It is at least 1 because setMaxPointValue
            // never leaves it at zero.
            get { return (int)_maxPointValue; }
        }

        /// <summary>
        ///  Левая граница графика
        /// </summary>
        public int LeftPadding { get; private set; }

        /// <summary>
        ///  Текущее общее количество событий
        /// </summary>
        public int CurrentEventCount
        {
            get { return _currentEventCount; }
            set
            {
                // The label text is updated on every set, even when the value is unchanged.
                _currentEventCount = value;
                _countLabel.Text = _currentEventCount.ToString();
            }
        }

        /// <summary>
        ///  Отрисовываемая зона графика
        /// </summary>
        public Rectangle ChartArea { get; private set; }

        #endregion

        #region Protected Methods

        protected override void OnSizeChanged()
        {
            // ChartArea is recomputed before the base size handling runs.
            setChartArea();
            base.OnSizeChanged();
        }

        /// <summary>
        /// Метод, в котором реализует рисование графического компонента.
        /// </summary>
        /// <param name="graphics">Объект, который отвечает за рисование.</param>
        /// <param name="selector">Селектор слоев рисования.</param>
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            // The renderer draws the chart for this widget before base drawing runs.
            _renderer.Draw(this);
            base.OnDraw(graphics, selector);
        }

        #endregion

        #region Private Methods

        private void createAxisBackground()
        {
            _xAxisBackground = _factory.CreateImageBox(X_AXIS_BACKGROUND_SKIN_ID);
            // Only the X and Y axis strips react to SkinApplied, so each can size one dimension to
            // its skin image.
            _xAxisBackground.SkinApplied += axisBackground_SkinApplied;
            Controls.Add(_xAxisBackground);

            _yAdditionalAxisBackground = _factory.CreateImageBox(Y_AXIS_ADDITIONAL_BACKGROUND_SKIN_ID);
            Controls.Add(_yAdditionalAxisBackground);

            // The corner box fills the gap below the Y axis and left of the X axis, as set in
            // setConstraints.
            _cornerAxisBackground = _factory.CreateImageBox(Y_AXIS_ADDITIONAL_BACKGROUND_SKIN_ID);
            Controls.Add(_cornerAxisBackground);

            _yAxisBackground = _factory.CreateImageBox(Y_AXIS_BACKGROUND_SKIN_ID);
            _yAxisBackground.SkinApplied += axisBackground_SkinApplied;
            Controls.Add(_yAxisBackground);
        }

        private void setMaxPointValue()
        {
            // Points with a null Count are ignored when finding the maximum.
            var points = _points.Where(point => point.Count != null).ToList();
            if (points.Count == 0)
            {
                // With no counted points the maximum is 1, not 0.
                _maxPointValue = 1.0f;
                return;
            }
            _maxPointValue = points.Max(point => point.Count.Value);
            // An all-zero series also gets a maximum of 1, so the value used for the Y scale is
            // never zero.
            if (_maxPointValue == 0.0f)
            {
                _maxPointValue = 1.0f;
            }
        }

        private void axisBackground_SkinApplied(object sender, EventArgs e)
        {
            if (sender == _xAxisBackground)
            {
                // The width stays as the layout set it, and only the height is taken from the
                // image resource.
                _xAxisBackground.Size = new Size(_xAxisBackground.Width,
                                                 ResourceManager.GetResourceSize(_xAxisBackground.Image).Height);
            }

            if (sender == _yAxisBackground)
            {
                // The Y axis takes its width from the image, and that width feeds into
                // LeftPadding.
                _yAxisBackground.Size = new Size(ResourceManager.GetResourceSize(_yAxisBackground.Image).Width,
                                                 _yAxisBackground.Height);
                setLeftPadding();
            }
        }

        private void createBackground()
        {
            Background = _factory.CreateChartBackground(CHART_BACKGROUND_SKIN_ID);
            Background.SizeChanged += background_SizeChanged;
            Background.SkinApplied += background_SkinApplied;
            Background.MouseClick += background_MouseClick;
            Controls.Add(Background);
        }

        private Contracts.GraphicControls.Chart.ChartPoint getPointFor(int locationX)
        {
            // The scan walks the points newest first, and the index starts at the last visible
            // slot. For example, with VisiblePointCount 10, XOffset 20 and the background at X 50,
            // the newest point is tested at 50 + 8*20 = 210 and matches if the click is within 10
            // pixels of it.
            int i = VisiblePointCount - 1;
            // Enumerable.Reverse yields the items in reverse order without changing the list.
            foreach (Contracts.GraphicControls.Chart.ChartPoint point in Points.Reverse())
            {
                if (Math.Abs(Background.Location.X + (i - 1)*Background.Style.XOffset - locationX) <=
                    Background.Style.XOffset/2)
                {
                    return point;
                }
                i--;
            }
            return null;
        }

        private void background_MouseClick(object sender, MouseEventArgs e)
        {
            // When no point is close enough, the selection is cleared to null. A redraw is
            // requested either way.
            SelectedPoint = getPointFor(e.Location.X);
            Invalidate();
        }

        private void background_SkinApplied(object sender, EventArgs e)
        {
            setVisiblePointCount();
        }

        private void setVisiblePointCount()
        {
            // The guard skips the calculation until a style exists and the background has a width.
            if (Background.Style == null || Background.ClientSize.Width == 0)
            {
                return;
            }
            // Integer division: a 410-pixel-wide background with XOffset 20 shows 20 points.
            VisiblePointCount = Background.ClientSize.Width/Background.Style.XOffset;
        }

        private void background_SizeChanged(object sender, EventArgs e)
        {
            setVisiblePointCount();
        }

        private void setConstraints()
        {
            // Old constraints are discarded so the set below is the only one in effect.
            _layout.DiscardConstraints();

            _layout.SetConstraint(Edge.Right, _countLabel, 0, Edge.Right, this);
            _layout.SetConstraint(Edge.VerticalCenter, _countLabel, 0, Edge.VerticalCenter, this);

            // The X axis starts at the same offset from the Y axis as the chart background, and it
            // spans to the widget's right edge.
            _layout.SetConstraint(Edge.Left, _xAxisBackground, -12, Edge.Right, _yAxisBackground);
            _layout.SetConstraint(Edge.Bottom, _xAxisBackground, 0, Edge.Bottom, this);
            _layout.SetConstraint(Edge.Right, _xAxisBackground, 0, Edge.Right, this);

            _layout.SetConstraint(Edge.Top, _cornerAxisBackground, 0, Edge.Bottom, _yAxisBackground);
            _layout.SetConstraint(Edge.Bottom, _cornerAxisBackground, 0, Edge.Bottom, _xAxisBackground);
            _layout.SetConstraint(Edge.Left, _cornerAxisBackground, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Right, _cornerAxisBackground, 0, Edge.Left, _xAxisBackground);

            // The extra Y strip sits at the top-left corner. Only its width is set in code, and
            // the Y axis sits to its right.
            _layout.SetConstraint(Edge.Top, _yAdditionalAxisBackground, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _yAdditionalAxisBackground, 0, Edge.Left, this);
            _layout.SetConstraint(Edge.Bottom, _yAdditionalAxisBackground, 0, Edge.Bottom, _yAxisBackground);

            _layout.SetConstraint(Edge.Top, _yAxisBackground, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Left, _yAxisBackground, 0, Edge.Right, _yAdditionalAxisBackground);
            // The Y axis bottom uses the same anchor and offset as the background bottom, so the
            // two align vertically.
            _layout.SetConstraint(Edge.Bottom, _yAxisBackground, 11, Edge.Top, _xAxisBackground);

            _layout.SetConstraint(Edge.Top, Background, 0, Edge.Top, this);
            // The background shares the X axis's left anchor and the Y axis's bottom anchor, so
            // the plot lines up with both axes.
            _layout.SetConstraint(Edge.Left, Background, -12, Edge.Right, _yAxisBackground);
            _layout.SetConstraint(Edge.Bottom, Background, 11, Edge.Top, _xAxisBackground);
            _layout.SetConstraint(Edge.Right, Background, 0, Edge.Right, this);
        }

        private void setYAdditionalAxisBackgroundWidth()
        {
            // The width is left unchanged for an empty series, and also while the strip has not
            // been created yet.
            if (_points.Count == 0 || _yAdditionalAxisBackground == null)
            {
                return;
            }

            // The strip widens only for values with three or more digits. For a maximum of 1500,
            // it becomes as wide as the rendered "1500" minus the rendered "99". For 99 or less,
            // it collapses to 0.
            if (MaxPointValue > 99)
            {
                var max = _renderer.GetSize(this, MaxPointValue.ToString());
                var size = _renderer.GetSize(this, "99");
                _yAdditionalAxisBackground.Size = new Size(max.Width - size.Width, _yAdditionalAxisBackground.Height);
            }
            else
            {
                _yAdditionalAxisBackground.Size = new Size(0, _yAdditionalAxisBackground.Height);
            }

            setLeftPadding();
        }

        private void setLeftPadding()
        {
            // LeftPadding is the combined width of both Y strips, and LeftPaddingChanged is raised
            // only when that sum changes.
            int leftPadding = _yAdditionalAxisBackground.Width + _yAxisBackground.Width;
            if (leftPadding == LeftPadding)
            {
                return;
            }
            
            LeftPadding = leftPadding;
            onLeftPaddingChanged();
        }

        private void countLabel_SizeChanged(object sender, EventArgs e)
        {
            setChartArea();
        }

        private void setChartArea()
        {
            // The chart area spans the full client height and stops where the count label's width
            // begins on the right.
            ChartArea = new Rectangle(0, 0, ClientSize.Width - _countLabel.Width, ClientSize.Height);
        }

        private void onLeftPaddingChanged()
        {
            CallHelper.Call(LeftPaddingChanged, this);
        }

        private void onVisiblePointCountChanged()
        {
            CallHelper.Call(VisiblePointCountChanged, this);
        }
        #endregion
    }
}
