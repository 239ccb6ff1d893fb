/*
 * Builds a compact play-speed widget: a centred play control with a reset button below it, and an
 * icon, a title label and a count label stacked above it, all placed by a SpringLayout. The count
 * shown is the play control's VelocityMultiplier read as a ushort and cached in _objectCount.
 * PlaySpeedChanging from the play control is split into two outcomes: a changed multiplier updates
 * ObjectCount and raises ObjectCountChanged, and any other change raises PlayStateChanged. Writing
 * ObjectCount or IsPause rebuilds the play control's PlaySpeed while keeping the other speed
 * fields.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    #region Using Directives

    using global::System;

    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.Widget;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.BaseUtils;

    using Button = DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ISimpleButton;

    #endregion Using Directives

    /// <summary>
    /// Provides information about the time compressor play control.
    /// </summary>
    public sealed class TimeCompressorPlayControl : Widget, ITimeCompressorPlayControl
    {
        #region Constants

        public const string RESET_BUTTON_SKIN = "{F55AEC96-CBAB-4770-B21D-8884FBDC22FF}";

        public const string PLAY_CONTROL_SKIN_ID = "{8352A149-7778-4d05-83F9-ACB24B8594A5}";

        public const string STREAM_COUNT_LABEL_SKIN_ID = "{5A26EF97-50F8-4287-AA08-BFADDD99A668}";

        public const string STREAM_ICON_SKIN_ID = "{9FF8C449-C61C-4391-8E97-B9D85A186E90}";

        #endregion Constants

        #region Private Fields

        private readonly Button _resetButton;
        /// <summary>
        /// Created with a behaviour state built by CreateWithoutButtonState, and the only source of
        /// the count and pause values this widget exposes.
        /// </summary>
        private readonly IPlayControl _playControl;
        private readonly IImageBox _objectCountIcon;
        private readonly ILabel _objectTitle;
        private readonly ILabel _objectCountLabel;

        /// <summary>
        /// Cached copy of the multiplier; playControl_PlaySpeedChanging compares against it to tell
        /// a count change from a plain play-state change.
        /// </summary>
        private ushort _objectCount;

        #endregion Private Fields

        #region Construct and Associated Functions

        public TimeCompressorPlayControl(string skinId, IGraphicControlsFactory controlsFactory, IGraphicControlRenderer renderer)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

            var spring = new SpringLayout();
            Layout = spring;

            // PlayControl
            _playControl = controlsFactory.CreatePlayControl(PLAY_CONTROL_SKIN_ID);
            // The behaviour state is set before the event handlers are attached, so any speed
            // change it causes does not reach this widget's handlers.
            _playControl.SetState(_playControl.BehaviourStateFactory.CreateWithoutButtonState());
            _playControl.PlaySpeedChanging += playControl_PlaySpeedChanging;
            _playControl.SkinApplied += playControl_SkinApplied;
            Controls.Add(_playControl);

            // ResetButton
            _resetButton = controlsFactory.CreateSimpleButton(RESET_BUTTON_SKIN);
            _resetButton.ToolTipInfo.Title = StringResources.TimeCompressorPlayControl_ResetButton_ToolTipTitle;
            Controls.Add(_resetButton);

            // objectCountLabel
            _objectCountLabel = controlsFactory.CreateLabel(STREAM_COUNT_LABEL_SKIN_ID);
            _objectCountLabel.ToolTipInfo.Title = StringResources.TimeCompressorPlayControl_StreamCountLabel_ToolTip;
            Controls.Add(_objectCountLabel);

            // objectName
            _objectTitle = controlsFactory.CreateLabel(STREAM_COUNT_LABEL_SKIN_ID);
            _objectTitle.Text = StringResources.TimeCompressorPlayControl_StreamCountLabel_Text;
            Controls.Add(_objectTitle);

            // objectCountIcon
            _objectCountIcon = controlsFactory.CreateImageBox(STREAM_ICON_SKIN_ID);
            Controls.Add(_objectCountIcon);

            // Runs after every child has been added, because the constraints refer to each of
            // them.
            setConstraints();

            _objectCount = getObjectCount();
        }

        /// <summary>
        /// Re-reads the count and writes the label directly through the field, so a skin change
        /// refreshes the display without rebuilding PlaySpeed or raising ObjectCountChanged.
        /// </summary>
        private void playControl_SkinApplied(Object sender, EventArgs e)
        {
            _objectCount = getObjectCount();
            _objectCountLabel.Text = ObjectCount.ToString();
        }

        #endregion Construct and Associated Functions

        #region Class API

        public ushort ObjectCount
        {
            get 
            {
                return _objectCount;
            }
            private set
            {
                // Equal values do nothing, so setting the same count twice raises
                // ObjectCountChanged at most once.
                if (_objectCount != value)
                {
                    _objectCount = value;
                    // The field is set before PlaySpeed is rebuilt, so any PlaySpeedChanging
                    // raised by this assignment finds the count already equal and takes the
                    // PlayStateChanged branch. The new speed uses the count as multiplier and
                    // keeps the current divider and pause flag; for example, count 3 with divider
                    // 2 gives PlaySpeed(3, 2).
                    _playControl.PlaySpeed = new PlaySpeed(_objectCount, _playControl.PlaySpeed.VelocityDivider) { IsPause = _playControl.PlaySpeed.IsPause };
                    _objectCountLabel.Text = _objectCount.ToString();

                    CallHelper.Call(ObjectCountChanged, this);
                }
            }
        }

        public bool IsPause
        {
            get 
            {
                return _playControl.PlaySpeed.IsPause;
            }
            set
            {
                // Only a real change replaces PlaySpeed. The multiplier and divider are copied
                // unchanged.
                if (_playControl.PlaySpeed.IsPause != value)
                {
                    _playControl.PlaySpeed = new PlaySpeed(_playControl.PlaySpeed.VelocityMultiplier, _playControl.PlaySpeed.VelocityDivider) { IsPause = value };
                }
            }
        }

        /// <summary>
        /// Occurs if object count was changed.
        /// </summary>
        public event EventHandler ObjectCountChanged;

        /// <summary>
        /// Occurs if play state was changed.
        /// </summary>
        public event EventHandler PlayStateChanged;

        /// <summary>
        /// Occurs by request on compression rate reset.
        /// </summary>
        public event EventHandler ResetRequested
        {
            // Handlers are attached to the reset button's Click, so they receive the sender and
            // arguments that the button passes, not this widget.
            add
            {
                _resetButton.Click += value;
            }
            remove
            {
                _resetButton.Click -= value;
            }
        }

        /// <summary>
        /// No state changes here; the new speed comes back through PlaySpeedChanging, which updates
        /// the count or raises PlayStateChanged.
        /// </summary>
        public void IncreasePlaySpeed()
        {
            _playControl.IncreaseSpeed();
        }

        public void DecreasePlaySpeed()
        {
            _playControl.DecreaseSpeed();
        }
        #endregion Class API

        #region Private Impl.

        private void setConstraints()
        {
            var spring = (SpringLayout)Layout;

            // Old constraints are cleared first, so calling this again does not pile up
            // constraints on the same edges.
            spring.DiscardConstraints();

            // ResetButton
            spring.SetConstraint(Edge.HORIZONTAL_CENTER, _resetButton, Edge.HORIZONTAL_CENTER, this);
            // The reset button is horizontally centred, with its bottom edge offset by 8 from the
            // widget's bottom.
            spring.SetConstraint(Edge.BOTTOM, _resetButton, 8, Edge.BOTTOM, this);

            // PlayControl
            spring.SetConstraint(Edge.HORIZONTAL_CENTER, _playControl, Edge.HORIZONTAL_CENTER, this);
            spring.SetConstraint(Edge.VERTICAL_CENTER, _playControl, Edge.VERTICAL_CENTER, this);

            // IObjectCountIcon
            spring.SetConstraint(Edge.HORIZONTAL_CENTER, _objectCountIcon, -2, Edge.HORIZONTAL_CENTER, this);
            spring.SetConstraint(Edge.BOTTOM, _objectCountIcon, Edge.TOP, _playControl);

            // TitleLabel
            spring.SetConstraint(Edge.HORIZONTAL_CENTER, _objectTitle, -2, Edge.HORIZONTAL_CENTER, this);
            spring.SetConstraint(Edge.BOTTOM, _objectTitle, Edge.TOP, _objectCountIcon);

            // ObjectCountLabel
            spring.SetConstraint(Edge.HORIZONTAL_CENTER, _objectCountLabel, -2, Edge.HORIZONTAL_CENTER, this);
            spring.SetConstraint(Edge.BOTTOM, _objectCountLabel, Edge.TOP, _objectTitle);
        }

        private ushort getObjectCount()
        {
            // The multiplier is read through a ushort cast, so the count keeps only what fits that
            // type.
            return (ushort)_playControl.PlaySpeed.VelocityMultiplier;
        }

        private void playControl_PlaySpeedChanging(Object sender, EventArgs e)
        {
            // Example: with a cached count of 4, a new multiplier of 2 sets ObjectCount to 2, the
            // label to "2", and raises ObjectCountChanged. If the multiplier stays 4 while the
            // pause flag or divider changes, only PlayStateChanged is raised.
            if (_objectCount != (ushort)_playControl.PlaySpeed.VelocityMultiplier)
            {
                ObjectCount = getObjectCount();
            }
            else
            {
                CallHelper.Call(PlayStateChanged, this);
            }
        }

        #endregion Private Impl.
    }
}
