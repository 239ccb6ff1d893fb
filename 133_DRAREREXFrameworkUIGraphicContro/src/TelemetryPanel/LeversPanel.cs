/*
 * Hosts three camera levers, focus, iris and zoom, each built as a pair: a continuous lever and a
 * discrete lever, with one member of each pair meant to be visible. The constructor builds all six
 * through the controls factory and tags them. It lays them out with a SpringLayout that anchors
 * the visible member of each pair, with iris in the middle. Availability calls swap which member
 * of a pair is shown and rebuild the constraints, while visibility and skin events also rebuild
 * constraints or resize the panel. Movements from either kind of lever are routed by tag to one
 * position event per axis, and incoming positions go to whichever member is enabled and visible.
 */
namespace DRAREREX.Framework.UI.GraphicControls.TelemetryPanel
{
    using global::System;
    using global::System.Drawing;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DiscreteLever;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Pseudo3DControl.Lever;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Represents the container for cameras levers.
    /// </summary>
    public class LeversPanel : Widget, ILeversPanel
    {
        /// <summary>
        /// Skin ids passed to the factory in createLevers; each of the six levers gets its own skin
        /// id and a separate label skin id.
        /// </summary>
        public const string CONTINUOUS_FOCUS_LEVER_LABEL_SKIN_ID = "{AB19D5AD-F403-4325-B389-C014A2C938BD}";
        public const string DISCRETE_FOCUS_LEVER_LABEL_SKIN_ID = "{FB895485-0DBE-4689-9118-0EA862531440}";
        public const string CONTINUOUS_FOCUS_LEVER_SKIN_ID = "{576193F9-2879-4471-A80B-DEA6DC70FD22}";
        public const string DISCRETE_FOCUS_LEVER_SKIN_ID = "{474CDA6B-C220-40e9-95B2-6BFDB4DF7C4B}";
        public const string CONTINUOUS_IRIS_LEVER_LABEL_SKIN_ID = "{BA761ABB-CDF8-4657-B17E-CB2417BAB6D5}";
        public const string DISCRETE_IRIS_LEVER_LABEL_SKIN_ID = "{34F7D309-B8C4-4c3b-9A7A-7D8E043E2C99}";
        public const string CONTINUOUS_IRIS_LEVER_SKIN_ID = "{8799023D-815D-4bf0-9F63-7DA95B9A96C1}";
        public const string DISCRETE_IRIS_LEVER_SKIN_ID = "{67E877F8-C01E-4193-BA42-B7112151BA5A}";
        public const string CONTINUOUS_ZOOM_LEVER_LABEL_SKIN_ID = "{9568530E-91FF-4caf-9A74-FD005409C970}";
        public const string DISCRETE_ZOOM_LEVER_LABEL_SKIN_ID = "{5F21ED59-3044-48bf-A286-BC2B02F13E45}";
        public const string CONTINUOUS_ZOOM_LEVER_SKIN_ID = "{08C22C25-4FDC-462e-BC29-B74E53E5A161}";
        public const string DISCRETE_ZOOM_LEVER_SKIN_ID = "{7E942AC2-4714-4554-A38F-043084B65808}";

        #region Constants

        /// <summary>
        /// Gap between neighbouring levers until LeversSpace is set.
        /// </summary>
        private const int DEFAULT_LEVERS_SPACE = 5;
        /// <summary>
        /// Stored in each lever's Tag so the shared movement handlers can tell which lever raised
        /// an event; all six values are distinct.
        /// </summary>
        private const int CONTINUOUS_FOCUS_LEVER_TAG = 1;
        private const int DISCRETE_FOCUS_LEVER_TAG = 2;
        private const int CONTINUOUS_IRIS_LEVER_TAG = 3;
        private const int DISCRETE_IRIS_LEVER_TAG = 4;
        private const int CONTINUOUS_ZOOM_LEVER_TAG = 5;
        private const int DISCRETE_ZOOM_LEVER_TAG = 6;

        #endregion Constants

        #region Fields

        /// <summary>
        /// Kept so createLevers can build the levers once the base constructor has run.
        /// </summary>
        private readonly IGraphicControlsFactory _controlsFactory;
        /// <summary>
        /// The same instance is assigned to Layout, so constraints set on this field drive the
        /// panel's arrangement.
        /// </summary>
        private readonly SpringLayout _layout;

        #region Levers

        /// <summary>
        /// Each axis has a continuous and a discrete lever; setLeverPairAvailability keeps one per
        /// pair visible, and the layout and position setters read IsVisible to pick the active one.
        /// </summary>
        private ILever _focusContinuousLever;
        private IDiscreteLever _focusDiscreteLever;
        private ILever _irisContinuousLever;
        private IDiscreteLever _irisDiscreteLever;
        private ILever _zoomContinuousLever;
        private IDiscreteLever _zoomDiscreteLever;

        #endregion Levers

        /// <summary>
        /// Applied on both sides of the iris lever in setLeversConstraints and counted twice in
        /// setPanelSize.
        /// </summary>
        private int _leversSpace;

        #endregion Fields

        /// <summary>
        /// <para>Initializes a new instance of a LeversPanel class.</para>
        /// </summary>
        /// <param name="skinId">
        /// <para>The string that defines the appearance of the control.</para>
        /// </param>
        /// <param name="controlsFactory">
        /// <para>A control factory used to create command controls instances.</para>
        /// </param>
        /// <param name="renderer">
        /// <para>Control contents renderer.</para>
        /// </param>
        /// <exception cref="ArgumentNullException">Thrown when controlsFactory is a null reference.</exception>
        public LeversPanel(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            _layout = new SpringLayout();
            Layout = _layout;

            // The levers must exist before setLeversConstraints, which reads their visibility and
            // constrains them.
            createLevers();

            // Set before the first constraint pass so the initial layout uses the default gap
            // rather than zero.
            _leversSpace = DEFAULT_LEVERS_SPACE;
            setLeversConstraints();

            // Any visibility change of a lever, including those made by setLeverPairAvailability,
            // reruns the constraint pass. This keeps the layout following the visible member of
            // each pair.
            _focusContinuousLever.VisibleChanged += lever_VisibleChanged;
            _focusDiscreteLever.VisibleChanged += lever_VisibleChanged;
            _irisContinuousLever.VisibleChanged += lever_VisibleChanged;
            _irisDiscreteLever.VisibleChanged += lever_VisibleChanged;
            _zoomContinuousLever.VisibleChanged += lever_VisibleChanged;
            _zoomDiscreteLever.VisibleChanged += lever_VisibleChanged;
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.Step"/>
        /// </summary>
        public int Step
        {
            // Write-only; the value goes to all three discrete levers, and the continuous levers
            // are not touched.
            set
            {
                _focusDiscreteLever.Step = value;
                _irisDiscreteLever.Step = value;
                _zoomDiscreteLever.Step = value;
            }
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.LeversSpace"/>
        /// </summary>
        public int LeversSpace
        {
            get
            {
                return _leversSpace;
            }

            // Rebuilds the constraints and recomputes the panel width immediately, so a new gap
            // takes effect without waiting for a skin change.
            set
            {
                _leversSpace = value;
                setLeversConstraints();
                setPanelSize();
            }
        }

        #region ILeversPanel Members

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.FocusLeverPositionChanged"/>
        /// </summary>
        public event DataEventHandler<double> FocusLeverPositionChanged;

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.IrisLeverPositionChanged"/>
        /// </summary>
        public event DataEventHandler<double> IrisLeverPositionChanged;

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.ZoomLeverPositionChanged"/>
        /// </summary>
        public event DataEventHandler<double> ZoomLeverPositionChanged;

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.SetFocusLeverAvailability"/>
        /// </summary>
        public void SetFocusLeverAvailability(bool isContinuousMode, bool isEnabled)
        {
            // isContinuousMode chooses which lever of the focus pair is shown, and isEnabled
            // applies to both levers.
            setLeverPairAvailability(_focusContinuousLever, _focusDiscreteLever, isContinuousMode, isEnabled);
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.SetIrisLeverAvailability"/>
        /// </summary>
        public void SetIrisLeverAvailability(bool isContinuousMode, bool isEnabled)
        {
            setLeverPairAvailability(_irisContinuousLever, _irisDiscreteLever, isContinuousMode, isEnabled);
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.SetZoomLeverAvailability"/>
        /// </summary>
        public void SetZoomLeverAvailability(bool isContinuousMode, bool isEnabled)
        {
            setLeverPairAvailability(_zoomContinuousLever, _zoomDiscreteLever, isContinuousMode, isEnabled);
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.SetFocusLeverPosition"/>
        /// </summary>
        public void SetFocusLeverPosition(double leverPosition)
        {
            // The continuous lever takes priority when it is both enabled and visible, and the
            // value becomes the stick's Y with X fixed at 0. Otherwise the discrete lever gets the
            // value, but only if it is enabled and visible. If neither lever qualifies, the call
            // has no effect.
            ILever continuousLever = _focusContinuousLever.IsEnabled && _focusContinuousLever.IsVisible ? _focusContinuousLever : null;
            if(continuousLever != null)
            {
                continuousLever.SetStickPosition(new PointF(0, (float) leverPosition));
            }
            else
            {
                IDiscreteLever discreteLever = _focusDiscreteLever.IsEnabled && _focusDiscreteLever.IsVisible ? _focusDiscreteLever : null;
                if(discreteLever != null)
                {
                    discreteLever.SetLeverPosition(leverPosition);
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.SetIrisLeverPosition"/>
        /// </summary>
        public void SetIrisLeverPosition(double leverPosition)
        {
            // Same selection as SetFocusLeverPosition, applied to the iris pair.
            ILever continuousLever = _irisContinuousLever.IsEnabled && _irisContinuousLever.IsVisible ? _irisContinuousLever : null;
            if(continuousLever != null)
            {
                continuousLever.SetStickPosition(new PointF(0, (float) leverPosition));
            }
            else
            {
                IDiscreteLever discreteLever = _irisDiscreteLever.IsEnabled && _irisDiscreteLever.IsVisible ? _irisDiscreteLever : null;
                if(discreteLever != null)
                {
                    discreteLever.SetLeverPosition(leverPosition);
                }
            }
        }

        /// <summary>
        /// <inheritdoc cref="ILeversPanel.SetZoomLeverPosition"/>
        /// </summary>
        public void SetZoomLeverPosition(double leverPosition)
        {
            // Same selection as SetFocusLeverPosition, applied to the zoom pair.
            ILever continuousLever = _zoomContinuousLever.IsEnabled && _zoomContinuousLever.IsVisible ? _zoomContinuousLever : null;
            if(continuousLever != null)
            {
                continuousLever.SetStickPosition(new PointF(0, (float) leverPosition));
            }
            else
            {
                IDiscreteLever discreteLever = _zoomDiscreteLever.IsEnabled && _zoomDiscreteLever.IsVisible ? _zoomDiscreteLever : null;
                if(discreteLever != null)
                {
                    discreteLever.SetLeverPosition(leverPosition);
                }
            }
        }

        #endregion ILeversPanel Members

        protected override void OnSkinApplied()
        {
            // Constraints are rebuilt against the currently visible levers before the base skin
            // handling runs.
            setLeversConstraints();

            base.OnSkinApplied();
        }

        /// <summary>
        /// Each lever is created through the factory with its skin and label skin, tagged, wired to
        /// the shared movement handler for its kind, and added to Controls.
        /// </summary>
        private void createLevers()
        {
            _focusContinuousLever = _controlsFactory.CreateLever(CONTINUOUS_FOCUS_LEVER_SKIN_ID, CONTINUOUS_FOCUS_LEVER_LABEL_SKIN_ID);
            _focusContinuousLever.Tag = CONTINUOUS_FOCUS_LEVER_TAG;
            _focusContinuousLever.StickPositionChanged += continuousLever_StickPositionChanged;
            Controls.Add(_focusContinuousLever);

            _focusDiscreteLever = _controlsFactory.CreateDiscreteLever(DISCRETE_FOCUS_LEVER_SKIN_ID, DISCRETE_FOCUS_LEVER_LABEL_SKIN_ID);
            _focusDiscreteLever.Tag = DISCRETE_FOCUS_LEVER_TAG;
            _focusDiscreteLever.PositionChangeRequested += discreteLever_PositionChangeRequested;
            // Discrete levers start hidden, so all three axes begin in continuous mode until an
            // availability call changes that.
            _focusDiscreteLever.IsVisible = false;
            Controls.Add(_focusDiscreteLever);

            _irisContinuousLever = _controlsFactory.CreateLever(CONTINUOUS_IRIS_LEVER_SKIN_ID, CONTINUOUS_IRIS_LEVER_LABEL_SKIN_ID);
            _irisContinuousLever.Tag = CONTINUOUS_IRIS_LEVER_TAG;
            _irisContinuousLever.StickPositionChanged += continuousLever_StickPositionChanged;
            Controls.Add(_irisContinuousLever);

            _irisDiscreteLever = _controlsFactory.CreateDiscreteLever(DISCRETE_IRIS_LEVER_SKIN_ID, DISCRETE_IRIS_LEVER_LABEL_SKIN_ID);
            _irisDiscreteLever.Tag = DISCRETE_IRIS_LEVER_TAG;
            _irisDiscreteLever.PositionChangeRequested += discreteLever_PositionChangeRequested;
            _irisDiscreteLever.IsVisible = false;
            Controls.Add(_irisDiscreteLever);

            _zoomContinuousLever = _controlsFactory.CreateLever(CONTINUOUS_ZOOM_LEVER_SKIN_ID, CONTINUOUS_ZOOM_LEVER_LABEL_SKIN_ID);
            _zoomContinuousLever.Tag = CONTINUOUS_ZOOM_LEVER_TAG;
            _zoomContinuousLever.StickPositionChanged += continuousLever_StickPositionChanged;
            Controls.Add(_zoomContinuousLever);

            _zoomDiscreteLever = _controlsFactory.CreateDiscreteLever(DISCRETE_ZOOM_LEVER_SKIN_ID, DISCRETE_ZOOM_LEVER_LABEL_SKIN_ID);
            _zoomDiscreteLever.Tag = DISCRETE_ZOOM_LEVER_TAG;
            _zoomDiscreteLever.PositionChangeRequested += discreteLever_PositionChangeRequested;
            _zoomDiscreteLever.IsVisible = false;
            Controls.Add(_zoomDiscreteLever);

            // This is the only SkinApplied subscription, so setPanelSize runs when the discrete
            // zoom lever gets its skin; setPanelSize itself measures only the focus pair.
            _zoomDiscreteLever.SkinApplied += lever_SkinApplied;
        }

        /// <summary>
        /// Rebuilds the whole constraint set each call, so it can be rerun after any visibility,
        /// spacing or skin change.
        /// </summary>
        private void setLeversConstraints()
        {
            // Old constraints are dropped first, so levers that were swapped out keep no earlier
            // anchors.
            _layout.DiscardConstraints();

            // For each pair the continuous lever is used when visible; otherwise the discrete one
            // is used, even if it is hidden too.
            var irisWidget = _irisContinuousLever.IsVisible ? _irisContinuousLever : (IWidget) _irisDiscreteLever;
            var focusWidget = _focusContinuousLever.IsVisible ? _focusContinuousLever : (IWidget) _focusDiscreteLever;
            var zoomWidget = _zoomContinuousLever.IsVisible ? _zoomContinuousLever : (IWidget) _zoomDiscreteLever;

            // Iris is anchored to the panel's top and bottom. Focus and zoom hang off its left and
            // right edges and share the panel's bottom edge. Example: with a gap of 5, focus's
            // right edge sits 5 to the left of iris's left edge, and zoom's left edge sits 5 to
            // the right of iris's right edge.
            _layout.SetConstraint(Edge.Top, irisWidget, 0, Edge.Top, this);
            _layout.SetConstraint(Edge.Bottom, irisWidget, 0, Edge.Bottom, this);

            // focus lever
            _layout.SetConstraint(Edge.Right, focusWidget, -_leversSpace, Edge.Left, irisWidget);
            _layout.SetConstraint(Edge.Bottom, focusWidget, 0, Edge.Bottom, this);

            // zoom lever
            _layout.SetConstraint(Edge.Left, zoomWidget, _leversSpace, Edge.Right, irisWidget);
            _layout.SetConstraint(Edge.Bottom, zoomWidget, 0, Edge.Bottom, this);

            // Marks the layout for recalculation so the new constraints take effect.
            InvalidateLayout();
        }

        /// <summary>
        /// Both levers of a pair get the same enabled flag, and exactly one is made visible: the
        /// continuous lever when isContinuousMode is true, the discrete one otherwise.
        /// </summary>
        private void setLeverPairAvailability(IGraphicControl continuousLever, IGraphicControl discreteLever, bool isContinuousMode, bool isEnabled)
        {
            continuousLever.IsEnabled = isEnabled;
            continuousLever.IsVisible = isContinuousMode;

            discreteLever.IsEnabled = isEnabled;
            discreteLever.IsVisible = !isContinuousMode;

            setLeversConstraints();
        }

        private void setPanelSize()
        {
            // The width of the wider focus lever is used for all three slots, and the height is
            // kept. Example: with focus levers 40 and 36 wide and a space of 5, the width is 3 *
            // 40 + 2 * 5 = 130.
            int leverWidth = Math.Max(_focusContinuousLever.Width, _focusDiscreteLever.Width);
            int width = 3 * leverWidth + 2 * LeversSpace;
            Size = new Size(width, Size.Height);
        }

        #region Events handling

        private void lever_SkinApplied(object sender, EventArgs e)
        {
            setPanelSize();
        }

        /// <summary>
        /// Keeps the constraints on the visible member of each pair whenever any of the six levers
        /// shows or hides.
        /// </summary>
        private void lever_VisibleChanged(object sender, EventArgs e)
        {
            setLeversConstraints();
        }

        /// <summary>
        /// Continuous levers report a two-dimensional stick point, and only its Y is forwarded.
        /// This matches the position setters, which put the incoming value in Y.
        /// </summary>
        private void continuousLever_StickPositionChanged(object sender, DataEventArgs<PointF> e)
        {
            var lever = (ILever) sender;
            var yPosition = e.Data.Y;

            // The tag set in createLevers picks the event; the (int) cast requires Tag to hold a
            // boxed int.
            switch((int) lever.Tag)
            {
                case CONTINUOUS_ZOOM_LEVER_TAG:
                    onZoomLeverPositionChanged(yPosition);
                    break;

                case CONTINUOUS_IRIS_LEVER_TAG:
                    onIrisLeverPositionChanged(yPosition);
                    break;

                case CONTINUOUS_FOCUS_LEVER_TAG:
                    onFocusLeverPositionChanged(yPosition);
                    break;

                // Any tag outside the three continuous tags is handed to
                // Guard.ThrowValueNotSupported.
                default:
                    Guard.ThrowValueNotSupported(lever.Tag, "lever.Tag");
                    break;
            }
        }

        /// <summary>
        /// Discrete levers report a requested change as a double, which is forwarded unchanged to
        /// the same per-axis events the continuous levers use. Subscribers therefore receive
        /// whatever value the active lever kind supplies.
        /// </summary>
        private void discreteLever_PositionChangeRequested(object sender, DataEventArgs<double> direction)
        {
            var lever = (IDiscreteLever) sender;

            switch((int) lever.Tag)
            {
                case DISCRETE_ZOOM_LEVER_TAG:
                    onZoomLeverPositionChanged(direction.Data);
                    break;

                case DISCRETE_IRIS_LEVER_TAG:
                    onIrisLeverPositionChanged(direction.Data);
                    break;

                case DISCRETE_FOCUS_LEVER_TAG:
                    onFocusLeverPositionChanged(direction.Data);
                    break;

                // Continuous lever tags also land here, since they are not among the discrete
                // cases.
                default:
                    Guard.ThrowValueNotSupported(lever.Tag, "lever.Tag");
                    break;
            }
        }

        #endregion Events handling

        #region Events generation

        /// <summary>
        /// Raised through CallHelper.Call with this panel as sender; movements from both focus
        /// levers end up here.
        /// </summary>
        private void onFocusLeverPositionChanged(double newLeverPosition)
        {
            CallHelper.Call(FocusLeverPositionChanged, this, newLeverPosition);
        }

        /// <summary>
        /// Raised the same way for either iris lever.
        /// </summary>
        private void onIrisLeverPositionChanged(double newLeverPosition)
        {
            CallHelper.Call(IrisLeverPositionChanged, this, newLeverPosition);
        }

        /// <summary>
        /// Raised the same way for either zoom lever.
        /// </summary>
        private void onZoomLeverPositionChanged(double newLeverPosition)
        {
            CallHelper.Call(ZoomLeverPositionChanged, this, newLeverPosition);
        }

        #endregion Events generation
    }
}
