/*
 * Builds a counter board made of a chart plus three navigation buttons, and exposes the buttons'
 * clicks as board-level request events. The constructor creates the chart, then the buttons, then
 * the spring-layout constraints, because each step uses fields set by the one before it. The
 * chart's left padding feeds a spring, so the previous-data button's left edge stays aligned with
 * the chart's plotting area whenever that padding changes. Callers switch the forward-looking
 * buttons on or off through one property. This board reports no allowed view states.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    /// <summary>
    /// The board inherits rendering, Controls and SpringLayout from BaseBoard and adds
    /// counter-specific content to them.
    /// </summary>
    public class CounterBoard : BaseBoard, ICounterBoard
    {

        #region Constants

        public const string PREVIOUS_DATA_BUTTON_SKIN_ID = "{4B65EA41-0CDE-4902-8172-957972E77F11}";
        public const string NEXT_DATA_BUTTON_SKIN_ID = "{6F2D468A-1B00-41F2-B6CB-F33C4AF1CBE5}";
        public const string GOTO_CURRENT_TIME_BUTTON_SKIN_ID = "{2DEA8F6F-602F-4429-BD1E-2318127B6002}";
        public const string COUNTER_BOARD_CHART_SKIN_ID = "{60A6CD9D-D2DE-42F1-BDF4-034B5CBACCEC}";

        #endregion

        #region Fields

        /// <summary>
        /// The factory is kept so that the private creation methods called from the constructor can
        /// build the chart and buttons.
        /// </summary>
        private readonly IGraphicControlsFactory _factory;

        private ISimpleButton _previousDataButton;
        private ISimpleButton _nextDataButton;
        private ISimpleButton _gotoCurrentTimeButton;
        /// <summary>
        /// This spring drives the left offset of the previous-data button. It starts at 0 and is
        /// later set to the chart's LeftPadding.
        /// </summary>
        private readonly ConstantSpring _previousDataButtonSpring;

        #endregion

        #region Costructors

        public CounterBoard(IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory)
        {

            // The factory is checked for null before it is stored, since every control below is
            // created through it.
            _factory = Guard.ArgumentNotNull(factory, "factory");
            BoardTitle = DRAREREX.Framework.UI.LocalizableResources.StringResources.CounterBoardEditor_Title;
            // The spring must exist before createChart, which hooks a handler that writes to it,
            // and before setConstraints, which passes it to the layout.
            _previousDataButtonSpring = new ConstantSpring(0);
            createChart();
            createNavigationButtons();
            setConstraints();    
        }

        #endregion

        #region Events

        /// <summary>
        /// Each request event has no backing delegate of its own. Handlers are attached directly to
        /// the matching button's Click, so the buttons must already exist, which the constructor
        /// ensures.
        /// </summary>
        public event EventHandler PreviousDataRequest
        {
            add { _previousDataButton.Click += value; }
            remove { _previousDataButton.Click -= value; }
        }

        public event EventHandler NextDataRequest
        {
            add { _nextDataButton.Click += value; }
            remove { _nextDataButton.Click -= value; }
        }

        public event EventHandler GotoCurrentTimeRequest
        {
            add { _gotoCurrentTimeButton.Click += value; }
            remove { _gotoCurrentTimeButton.Click -= value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a new empty list on every call, so this board offers no alternative view states.
        /// </summary>
        public override IEnumerable<BoardViewState> GetAllowedBoardViewStates()
        {
            return new List<BoardViewState>();
        }
     
        #endregion

        #region Public Properties

        public ICounterBoardChart Chart { get; private set; }

        /// <summary>
        /// The getter reads only the next-data button. The setter enables or disables both the
        /// next-data and go-to-current-time buttons together, so the two stay in step when set
        /// through this property.
        /// </summary>
        public bool IsNextDataButtonsEnable
        {
            get { return _nextDataButton.IsEnabled; }
            set
            {
                _nextDataButton.IsEnabled = value;
                _gotoCurrentTimeButton.IsEnabled = value;
            }
        }

        #endregion

        #region Private Methods

        private void createChart()
        {
            Chart = _factory.CreateCounterBoardChart(COUNTER_BOARD_CHART_SKIN_ID);
            Chart.LeftPaddingChanged += chart_LeftPaddingChanged;
            Controls.Add(Chart);
        }

        /// <summary>
        /// Whenever the chart reports a new left padding, it becomes the spring's preferred value.
        /// For example, a padding of 40 shifts the previous-data button 40 units from the board's
        /// left edge.
        /// </summary>
        private void chart_LeftPaddingChanged(object sender, EventArgs e)
        {
            _previousDataButtonSpring.SetPreferredValue(Chart.LeftPadding);
        }

        private void createNavigationButtons()
        {
            _previousDataButton = _factory.CreateSimpleButton(PREVIOUS_DATA_BUTTON_SKIN_ID);
            Controls.Add(_previousDataButton);
            _nextDataButton = _factory.CreateSimpleButton(NEXT_DATA_BUTTON_SKIN_ID);
            Controls.Add(_nextDataButton);
            _gotoCurrentTimeButton = _factory.CreateSimpleButton(GOTO_CURRENT_TIME_BUTTON_SKIN_ID);
            Controls.Add(_gotoCurrentTimeButton);
        }

        private void setConstraints()
        {
            // The chart fills the board with a 5-unit inset on the left, right and bottom and a
            // 2-unit inset on the top.
            SpringLayout.SetConstraint(Edge.Left, Chart, 5, Edge.Left, this);
            SpringLayout.SetConstraint(Edge.Right, Chart, -5, Edge.Right, this);
            SpringLayout.SetConstraint(Edge.Top, Chart, 2, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Bottom, Chart, -5, Edge.Bottom, this);

            // The previous-data button is the vertical anchor for the whole button row: its bottom
            // sits 31 units above the board's bottom.
            SpringLayout.SetConstraint(Edge.Bottom, _previousDataButton, -31, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.Left, _previousDataButton, _previousDataButtonSpring, Edge.Left, this);

            // The go-to-current-time button is pinned 10 units in from the board's right edge and
            // centred vertically on the previous-data button.
            SpringLayout.SetConstraint(Edge.VerticalCenter, _gotoCurrentTimeButton, 0, Edge.VerticalCenter, _previousDataButton);
            SpringLayout.SetConstraint(Edge.Right, _gotoCurrentTimeButton, -10, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.VerticalCenter, _nextDataButton, 0, Edge.VerticalCenter, _previousDataButton);
            // The next-data button sits 7 units to the left of the go-to-current-time button, so
            // both are laid out from the right edge inward.
            SpringLayout.SetConstraint(Edge.Right, _nextDataButton, -7, Edge.Left, _gotoCurrentTimeButton);
        }

        #endregion

    }
}
