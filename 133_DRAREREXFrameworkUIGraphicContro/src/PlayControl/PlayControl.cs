/*
 * Builds a playback control from child buttons, a slider image and a draggable play button, and
 * turns clicks, drags and keys into a current play speed and a set of navigation events. The
 * current speed must be a member of Style.PlaySpeedValueList, and _playPosition holds its index in
 * that list. Speed changes go through updatePosition and updateControlBehaviour, which refresh the
 * play button style, the speed label and the behaviour state. An IPlayControlState supplies the
 * slider X position for each index and the layout constraints, and it is rebuilt through SetState
 * or after a skin is applied.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class PlayControl : Widget.Widget, IPlayControl
    {
        public const string PREV_FRAME_BUTTON_SKIN = "{D63CFE7A-BD0F-47E3-80B8-F0A3FB9FF813}";

        public const string NEXT_FRAME_BUTTON_SKIN = "{14F60786-D330-4524-A6EF-8830B87E3FA2}";

        public const string PREV_FRAGMENT_BUTTON_SKIN = "{896B261B-100D-4F94-9411-87767C63B02E}";

        public const string NEXT_FRAGMENT_BUTTON_SKIN = "{44BB14A9-8D13-4310-85D0-6705ED7652BF}";

        public const string SLIDER_SKIN_ID = "{AE4E515D-8B59-4612-8527-62E8B3477F00}";

        public const string INCREMENT_IMAGE_SKIN_ID = "{9799203E-DCE7-408E-824B-11F23886FB74}";

        public const string DECREMENT_IMAGE_SKIN_ID = "{53FDEA8D-6882-4ABB-BDDD-5D81D647AC04}";

        public const string SPEED_LABEL_SKIN = "{FBD4D935-C2AE-4572-B244-F85076B763A8}";

        private const int DEFAULT_PLAY_INDEX = 1;

        private PlayControlStyle _style;

        private readonly IPlayControlRenderer _renderer;

        /// <summary>
        /// Speeds for a multi-camera archive: 12 entries, with the PlaySpeed(1) marked IsPause at
        /// index 6, which is 12 / 2.
        /// </summary>
        private static readonly IList<PlaySpeed> _defaultPlaySpeedsList = new[]
        {
            new PlaySpeed(-32),
            new PlaySpeed(-16),
            new PlaySpeed(-8),
            new PlaySpeed(-4),
            new PlaySpeed(-2),
            new PlaySpeed(-1),
            new PlaySpeed(1) { IsPause = true },
            new PlaySpeed(2),
            new PlaySpeed(4),
            new PlaySpeed(8),
            new PlaySpeed(16),
            new PlaySpeed(32)
        };

        
        /// <summary>
        /// Speeds for a single-camera archive: 16 entries, with the paused PlaySpeed(1) at index 8,
        /// which is 16 / 2.
        /// </summary>
        public static readonly IList<PlaySpeed> DefaultPlaySpeedsListForOneCamera = new[]
        {
            new PlaySpeed(-128),
            new PlaySpeed(-64),
            new PlaySpeed(-32),
            new PlaySpeed(-16),
            new PlaySpeed(-8),
            new PlaySpeed(-4),
            new PlaySpeed(-2),
            new PlaySpeed(-1),
            new PlaySpeed(1) { IsPause = true },
            new PlaySpeed(2),
            new PlaySpeed(4),
            new PlaySpeed(8),
            new PlaySpeed(16),
            new PlaySpeed(32),
            new PlaySpeed(64),
            new PlaySpeed(128)
        };

        internal readonly ISimpleButton SpeedButton;

        internal readonly ISimpleButton PrevFrameButton;

        internal readonly ISimpleButton NextFrameButton;

        internal readonly ISimpleButton PrevFragmentButton;

        internal readonly ISimpleButton NextFragmentButton;

        internal readonly IImageBox SliderImage;

        internal readonly ISimpleButton PlayButton;

        internal readonly ISimpleButton IncrementButton;

        internal readonly ISimpleButton DecrementButton;

        private IBehaviourStateFactory _behaviourStateFactory;

        /// <summary>
        /// Index of _currentSpeed in Style.PlaySpeedValueList. It is reassigned by updatePosition,
        /// and the Up and Down keys change it directly.
        /// </summary>
        private int _playPosition;

        private PlaySpeed _currentSpeed;

        /// <summary>
        /// Flipped by the speed button and passed to To and to the converter whenever the speed is
        /// read or set through the public property or shown as text.
        /// </summary>
        private bool _invertVelocity;

        private readonly IPlaySpeedConverter _playSpeedConverter;

        /// <summary>
        /// Speed captured on play-button mouse down. On mouse up it decides whether to restore that
        /// speed or pause.
        /// </summary>
        private PlaySpeed _playSpeedOnMouseDown;

        /// <summary>
        /// Set when a drag moved the play button to a different index between mouse down and mouse
        /// up.
        /// </summary>
        private bool _playSpeedAfterMouseDownWasChanged;

        private IPlayControlState _state;

        private readonly Layouts.SpringLayout _layout;

        /// <summary>
        /// Initial two-entry list. Index 1, the DEFAULT_PLAY_INDEX, selects
        /// PlaySpeed.DefaultPositivePlaySpeed.
        /// </summary>
        private readonly PlaySpeed[] _defaultPlaySpeedValue =
        {PlaySpeed.DefaultPositivePlaySpeed.ToPause(), PlaySpeed.DefaultPositivePlaySpeed};

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public event EventHandler PlaySpeedChanging;

        public event EventHandler NextFrameRequested;

        public event EventHandler NextFragmentRequested;

        public event EventHandler PreviousFrameRequested;

        public event EventHandler PreviousFragmentRequested;

        public PlayControlStyle Style
        {
            get => _style;
            set => _style = value.ArgumentNotNull(nameof(value));
        }

        public IBehaviourStateFactory BehaviourStateFactory => _behaviourStateFactory;

        public PlaySpeed PlaySpeed
        {
            // Returns a new PlaySpeed filled through To with the inversion flag. IsPause is copied
            // separately from _currentSpeed.
            get
            {
                var speed = new PlaySpeed();
                speed.To(_currentSpeed, _invertVelocity);
                speed.IsPause = _currentSpeed.IsPause;
                return speed;
            }
            // The value must match an entry of PlaySpeedValueList, or updatePosition throws.
            // Setting it refreshes the index, the label and the state, but does not raise
            // PlaySpeedChanging.
            set
            {
                _currentSpeed.To(value, _invertVelocity);
                _currentSpeed.IsPause = value.IsPause;
                updatePosition();
            }
        }

        public IList<PlaySpeed> PlaySpeedValueList => Style.PlaySpeedValueList;

        public bool CanDrag { get; set; }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public PlayControl(string skinId, IGraphicControlsFactory controlsFactory, IPlayControlRenderer renderer,
                           IPlaySpeedConverter playSpeedConverter)
            : base(skinId, renderer, controlsFactory.LayerFactory)
        {
            controlsFactory.ArgumentNotNull(nameof(controlsFactory));
            _renderer = renderer.ArgumentNotNull(nameof(renderer));
            _playSpeedConverter = playSpeedConverter.ArgumentNotNull(nameof(playSpeedConverter));
            _currentSpeed = new PlaySpeed(DEFAULT_PLAY_INDEX);
            Style = new PlayControlStyle();

            _layout = new Layouts.SpringLayout();
            Layout = _layout;
            PrevFrameButton = controlsFactory.CreateSimpleButton(PREV_FRAME_BUTTON_SKIN);
            PrevFrameButton.Click += prevFrameButton_Click;
            PrevFrameButton.ToolTipInfo.Title = StringResources.PlayControl_MoveToPreviousFrameButton_ToolTipTitle;
            Controls.Add(PrevFrameButton);

            NextFrameButton = controlsFactory.CreateSimpleButton(NEXT_FRAME_BUTTON_SKIN);
            NextFrameButton.Click += nextFrameButton_Click;
            NextFrameButton.ToolTipInfo.Title = StringResources.PlayControl_MoveToNextFrameButton_ToolTipTitle;
            Controls.Add(NextFrameButton);

            PrevFragmentButton = controlsFactory.CreateSimpleButton(PREV_FRAGMENT_BUTTON_SKIN);
            PrevFragmentButton.Click += prevFragmentButton_Click;
            PrevFragmentButton.ToolTipInfo.Title = StringResources.PlayControl_MoveToPreviousFragmentButton_ToolTipTitle;
            Controls.Add(PrevFragmentButton);

            NextFragmentButton = controlsFactory.CreateSimpleButton(NEXT_FRAGMENT_BUTTON_SKIN);
            NextFragmentButton.Click += nextFragmentButton_Click;
            NextFragmentButton.ToolTipInfo.Title = StringResources.PlayControl_MoveToNextFragmentButton_ToolTipTitle;
            Controls.Add(NextFragmentButton);

            SliderImage = controlsFactory.CreateImageBox(SLIDER_SKIN_ID);
            SliderImage.LocationChanged += sliderImage_LocationChanged;
            Controls.Add(SliderImage);

            IncrementButton = controlsFactory.CreateSimpleButton(INCREMENT_IMAGE_SKIN_ID);
            IncrementButton.Click += incrementButton_Click;
            Controls.Add(IncrementButton);

            DecrementButton = controlsFactory.CreateSimpleButton(DECREMENT_IMAGE_SKIN_ID);
            DecrementButton.Click += decrementButton_Click;
            Controls.Add(DecrementButton);

            SpeedButton = controlsFactory.CreateSimpleButton(SPEED_LABEL_SKIN);
            SpeedButton.Click += speedButton_Click;
            SpeedButton.ToolTipInfo.Title = StringResources.PlayControl_SpeedLabel_ToolTipTitle;
            Controls.Add(SpeedButton);

            PlayButton = controlsFactory.CreateSimpleButton(string.Empty);
            PlayButton.MouseDown += playButton_MouseDown;
            PlayButton.MouseUp += playButton_MouseUp;
            PlayButton.MouseMove += playButton_MouseMove;
            PlayButton.ToolTipInfo.Title = StringResources.PlayControl_PlayButton_ToolTipTitle;
            Controls.Add(PlayButton);

            // PlayIndex and the two-entry list are set together, so index 1 is valid for the
            // starting list.
            Style.PlayIndex = DEFAULT_PLAY_INDEX;

            Style.PlaySpeedValueList = _defaultPlaySpeedValue;

            _playPosition = Style.PlayIndex;
            _behaviourStateFactory = new BehaviourStateFactory(this, _layout);
            _state = _behaviourStateFactory.CreateArchivePlayControlState();
        }

        /// <summary>
        /// Moves one step up the speed list and stops at the last index. With the 12-entry list,
        /// position 11 stays at 11 and no event is raised.
        /// </summary>
        public void IncreaseSpeed()
        {
            var position = _playPosition;
            if (position < getPlaySpeedPositionCount() - 1)
            {
                position++;
                changePlaySpeedIndex(position);
            }
        }

        public void Pause()
        {
            switchToPauseCurrentSpeed();
        }

        /// <summary>
        /// Swaps in one of the built-in speed lists and starts at its middle index, which holds the
        /// paused PlaySpeed(1). It then raises PlaySpeedChanging and lets the state update.
        /// </summary>
        public void UpdatePlayControls(bool isMultiCameraArchive)
        {
            // Example: multi-camera gives 12 / 2 = 6, and single-camera gives 16 / 2 = 8.
            var playIndex = isMultiCameraArchive ? _defaultPlaySpeedsList.Count / 2 : DefaultPlaySpeedsListForOneCamera.Count / 2;
            Style.SliderImageSize = new Size(110, playIndex);
            SliderImage.Size = new Size(110, playIndex);

            Style.PlayIndex = playIndex;
            Style.PlaySpeedValueList = isMultiCameraArchive ? _defaultPlaySpeedsList : DefaultPlaySpeedsListForOneCamera;
            // Uses the overload of To without the inversion flag, so the selected list entry is
            // applied as stored.
            _currentSpeed.To(Style.PlaySpeedValueList[Style.PlayIndex]);
            updatePosition();
            onPlaySpeedChanging();
            _state.UpdateBehaviour();

        }

        /// <summary>
        /// Moves one step down the speed list and stops at index 0 without raising an event.
        /// </summary>
        public void DecreaseSpeed()
        {
            var position = _playPosition;
            if (position > 0)
            {
                position--;
                changePlaySpeedIndex(position);
            }
        }

        /// <summary>
        /// Shared path for every index-based speed change: copy the list entry, recompute the index
        /// and refresh the UI, then notify listeners.
        /// </summary>
        private void changePlaySpeedIndex(int index)
        {
            _currentSpeed.To(Style.PlaySpeedValueList[index]);
            updatePosition();
            onPlaySpeedChanging();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public void SetState(IPlayControlState state)
        {
            _state = state.ArgumentNotNull(nameof(state));
            _state.SetConstraints();
            _state.InitPlayButtonPositions();
            _state.UpdateBehaviour();
        }

        /// <summary>
        /// The renderer is disposed before the base class.
        /// </summary>
        public override void Dispose()
        {
            _renderer.Dispose();
            base.Dispose();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            base.OnDraw(graphics, selector);
            _renderer.Draw(this);
        }

        /// <summary>
        /// Sizes come from Style before the state computes constraints and positions, because the
        /// button position depends on those sizes. reset then reapplies the speed at
        /// Style.PlayIndex.
        /// </summary>
        protected override void OnSkinApplied()
        {
            PlayButton.Size = Style.PlayButtonSize;
            SliderImage.Size = Style.SliderImageSize;
            IncrementButton.Size = Style.IncrementImageSize;
            DecrementButton.Size = Style.DecrementImageSize;
            PrevFrameButton.Size = Style.ButtonSize;
            NextFrameButton.Size = Style.ButtonSize;
            PrevFragmentButton.Size = Style.ButtonSize;
            NextFragmentButton.Size = Style.ButtonSize;

            _state.SetConstraints();
            _state.InitPlayButtonPositions();
            UpdatePlayButtonPosition();
            setPlayButtonStyle();
            reset();

            // The increment button sits 5 pixels to the right of the slider and the decrement
            // button 5 pixels to its left, both top-aligned with the slider.
            _layout.SetConstraint(Edge.Left, IncrementButton, 5, Edge.Right, SliderImage);
            _layout.SetConstraint(Edge.Top, IncrementButton, 0, Edge.Top, SliderImage);

            _layout.SetConstraint(Edge.Right, DecrementButton, -5, Edge.Left, SliderImage);
            _layout.SetConstraint(Edge.Top, DecrementButton, 0, Edge.Top, SliderImage);
            
            // The base handler runs only after all child sizes and constraints are in place.
            base.OnSkinApplied();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        public override bool ProcessKeyDown(KeyEventArgs e)
        {
            // Returning false when invisible or unfocused tells the caller the key was not
            // handled, so the key is passed on from here.
            if (!IsVisible || !GetRootPane().ContainsFocus)
            {
                // ignore handling keys if we are invisible or not focused with popup window.
                return false;
            }
            switch (e.KeyCode)
            {
                case Keys.Space:
                    {
                        Pause();
                        break;
                    }
                case Keys.Up:
                    {
                        // Up stops at the last index and Down stops at 0. A step is applied
                        // through changePlaySpeedIndex, which raises PlaySpeedChanging.
                        if (_playPosition != Style.PlaySpeedValueList.Count - 1)
                        {
                            _playPosition++;
                            applyCurrentPlayPosition();
                        }
                        break;
                    }
                case Keys.Down:
                    {
                        if (_playPosition != 0)
                        {
                            _playPosition--;
                            applyCurrentPlayPosition();
                        }
                        break;
                    }
                case Keys.Right:
                    {
                        if (_currentSpeed.IsPause)
                        {
                            onNextFrameRequested();
                        }
                        break;
                    }
                case Keys.Left:
                    {
                        if (_currentSpeed.IsPause)
                        {
                            onPreviousFrameRequested();
                        }
                        break;
                    }
                case Keys.PageUp:
                    {
                        onPreviousFragmentRequested();
                        break;
                    }
                case Keys.PageDown:
                    {
                        onNextFragmentRequested();
                        break;
                    }
                default:
                    {
                        return false;
                    }
            }

            return true;
        }

        /// <summary>
        /// Goes through the PlaySpeed setter, so the inversion flag applies and no change event is
        /// raised.
        /// </summary>
        private void reset()
        {
            PlaySpeed = Style.PlaySpeedValueList[Style.PlayIndex];
        }

        /// <summary>
        /// Reapplies the same index so that the label text and listeners reflect the flipped
        /// direction.
        /// </summary>
        private void speedButton_Click(object sender, EventArgs e)
        {
            _invertVelocity = !_invertVelocity;
            applyCurrentPlayPosition();
        }

        /// <summary>
        /// Pressing the play button while paused starts playback at once. Mouse up then decides the
        /// final state from the captured speed and the change flag.
        /// </summary>
        private void playButton_MouseDown(object sender, MouseEventArgs e)
        {
            _playSpeedAfterMouseDownWasChanged = false;
            _playSpeedOnMouseDown = _currentSpeed;
            if (_currentSpeed.IsPause)
            {
                _currentSpeed.IsPause = false;
                updatePosition();
                onPlaySpeedChanging();
            }
        }

        /// <summary>
        /// Only a left-button drag moves the speed. The loop picks the index whose state X position
        /// is closest to the mouse. Example: positions 10, 20 and 30 with the mouse at 24 and
        /// current index 0 give diff 14, then 4 at index 1, and index 2 (diff 6) does not win. The
        /// strict comparison keeps the earlier index on ties.
        /// </summary>
        private void playButton_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            var mouseLocation = PlayButton.ClientPointToParent(e.Location);
            var diff = mouseLocation.X - _state.GetPosition(_playPosition);
            var newPlayPosition = _playPosition;

            // Find position the nearest to the current mouse location
            for (var i = 0; i < getPlaySpeedPositionCount(); i++)
            {
                if (Math.Abs(diff) > Math.Abs(mouseLocation.X - _state.GetPosition(i)))
                {
                    diff = mouseLocation.X - _state.GetPosition(newPlayPosition = i);
                }
            }

            if (newPlayPosition != _playPosition)
            {
                _playSpeedAfterMouseDownWasChanged = true;
                changePlaySpeedIndex(newPlayPosition);
            } 
        }

        /// <summary>
        /// With CanDrag set, the speed captured at mouse down is restored if the drag changed the
        /// speed and playback was running. In the other cases that reach the inner block, the
        /// captured speed is paused. A plain click on a paused control stays playing. Without
        /// CanDrag, only a plain click during playback pauses.
        /// </summary>
        private void playButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (CanDrag)
            {
                if (_playSpeedAfterMouseDownWasChanged || !_playSpeedOnMouseDown.IsPause)
                {
                    if (_playSpeedAfterMouseDownWasChanged && !_playSpeedOnMouseDown.IsPause)
                    {
                        _currentSpeed = _playSpeedOnMouseDown;
                    }
                    else
                    {
                        _currentSpeed = _playSpeedOnMouseDown.ToPause();
                    }
                    updatePosition();
                    onPlaySpeedChanging();
                }
            }
            else if (!_playSpeedAfterMouseDownWasChanged && !_playSpeedOnMouseDown.IsPause)
            {
                _currentSpeed.IsPause = true;
                updatePosition();
                onPlaySpeedChanging();
            }
        }

        /// <summary>
        /// Throws through Guard when _currentSpeed has no match in the list, so every caller must
        /// supply a speed taken from that list.
        /// </summary>
        private void updatePosition()
        {
            var position = Style.PlaySpeedValueList.IndexOf(_currentSpeed);
            if (position == -1)
            {
                Guard.ThrowValueNotSupported(_currentSpeed, "PlaySpeed",
                    "The specified play speed was not found in the list of supported play speeds.");
            }
            _playPosition = position;
            updateControlBehaviour();
        }

        /// <summary>
        /// Centers the button horizontally on the state's X position for the current index, and
        /// vertically on the slider. Example: position 60 and button width 20 give x 50; slider Y
        /// 10, slider height 30 and button height 20 give y 10 + 5 = 15, using integer division.
        /// </summary>
        internal void UpdatePlayButtonPosition()
        {
            var x = _state.GetPosition(_playPosition) - Style.PlayButtonSize.Width / 2;
            var y = SliderImage.Location.Y + (SliderImage.Height - Style.PlayButtonSize.Height) / 2;

            // The button is moved only when its X or Y changes.
            if (x != PlayButton.Location.X || y != PlayButton.Location.Y)
            {
                PlayButton.Location = new Point(x, y);
            }

            setPlayButtonStyle();
        }

        /// <summary>
        /// Does nothing until both PauseButtonStyle and a state exist. While paused the button uses
        /// the state's normal style, and during playback it uses PauseButtonStyle.
        /// </summary>
        private void setPlayButtonStyle()
        {
            if (Style.PauseButtonStyle == null || _state == null) return;
            PlayButton.SimpleButtonStyle = _currentSpeed.IsPause
                                               ? _state.GetPlayButtonStyleForNormalState
                                               : Style.PauseButtonStyle;
        }

        private void incrementButton_Click(object sender, EventArgs e)
        {
            IncreaseSpeed();
        }

        private void decrementButton_Click(object sender, EventArgs e)
        {
            DecreaseSpeed();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void nextFragmentButton_Click(object sender, EventArgs e)
        {
            onNextFragmentRequested();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void prevFragmentButton_Click(object sender, EventArgs e)
        {
            onPreviousFragmentRequested();
        }

        /// <summary>
        /// Playback is paused before a frame step is requested, so a step never happens while the
        /// speed is running.
        /// </summary>
        private void nextFrameButton_Click(object sender, EventArgs e)
        {
            if (!_currentSpeed.IsPause)
            {
                switchToPauseCurrentSpeed();
            }
            onNextFrameRequested();
        }

        private void prevFrameButton_Click(object sender, EventArgs e)
        {
            if (!_currentSpeed.IsPause)
            {
                switchToPauseCurrentSpeed();
            }
            onPreviousFrameRequested();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void onNextFrameRequested()
        {
            NextFrameRequested.Call(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void onPreviousFrameRequested()
        {
            PreviousFrameRequested.Call(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void onNextFragmentRequested()
        {
            NextFragmentRequested.Call(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void onPreviousFragmentRequested()
        {
            PreviousFragmentRequested.Call(this);
        }

        private void onPlaySpeedChanging()
        {
            PlaySpeedChanging.Call(this);
        }

        private int getPlaySpeedPositionCount()
        {
            return Style.PlaySpeedValueList.Count;
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void updateControlBehaviour()
        {
            setPlayButtonStyle();
            SpeedButton.Text = _playSpeedConverter.ToString(_currentSpeed, _invertVelocity);
            _state.UpdateBehaviour();
        }

        [SuppressMessage("Microsoft.Design", "CA1062")]
        private void switchToPauseCurrentSpeed()
        {
            _currentSpeed.SwitchPause();
            setPlayButtonStyle();
            onPlaySpeedChanging();
        }

        private void applyCurrentPlayPosition()
        {
            changePlaySpeedIndex(_playPosition);
        }

        /// <summary>
        /// A moved slider invalidates the cached X positions, so they are rebuilt before the play
        /// button is placed again.
        /// </summary>
        private void sliderImage_LocationChanged(object sender, EventArgs e)
        {
            _state.InitPlayButtonPositions();
            UpdatePlayButtonPosition();
        }
    }
}
