/*
 * Scrolling event board that adds a scroll-to-top button and a "more events" button docked under
 * the list. The more-events button hangs from the board's bottom edge by a spring offset, and the
 * inner panel's bottom is tied to that button's top, so changing the offset both reveals the
 * button and shrinks the panel. SetMoreEventButtonsVisibility starts an animation of that offset.
 * Each ProcessPrepareScene then advances it one step, rebuilds the layout and, while the button is
 * wanted, keeps the panel scrolled to the bottom. Panel scroll events hide the scroll-up button
 * once the panel can no longer scroll up, and they are re-raised only while no animation runs.
 */
using System;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.UI.Layouts.Springs;

    public class EventBoard : ScrollBoard, IEventBoard
	{
        /// <summary>
        /// Non-null only while the offset animation runs, and its presence also stops
        /// ScrollPerformed from being re-raised.
        /// </summary>
        private ValueChangeAnimationInt _showMoreEventsButtonAnimation;
        /// <summary>
        /// The requested state, which the button's IsVisible can lag behind until a hide animation
        /// finishes.
        /// </summary>
        private bool _shouldMoreEventsButtonBeVisible;

        public ISimpleButton ScrollUpButton { get; private set; }

        public ISimpleButton MoreEventsButton { get; private set; }

        public const string EVENT_SCROLL_UP_BUTTON_ID = "{EE44FE5A-D77E-45CB-A661-2739FC895B7B}";
        public const string MORE_EVENTS_BUTTON_ID = "{FEB4FED4-63CA-4184-A1BE-46C80DBFDC26}";

        /// <summary>
        /// Distance from the board's bottom edge to the top of the more-events button; -5 is the
        /// collapsed position and also the hide target.
        /// </summary>
        private readonly ConstantSpring _moreEventsButtonOffset = new ConstantSpring(-5);

		public EventBoard(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
            : base(skinId, renderer, controlsFactory)
		{
            ScrollUpButton = controlsFactory.CreateSimpleButton(EVENT_SCROLL_UP_BUTTON_ID);
            ScrollUpButton.IsVisible = false;
            ScrollUpButton.Click += scrollUpButton_Click;
            Controls.Add(ScrollUpButton);

            MoreEventsButton = controlsFactory.CreateCompositeBackgroundButton(MORE_EVENTS_BUTTON_ID);
            MoreEventsButton.IsVisible = false;
            MoreEventsButton.Text = StringResources.MoreEventsButton_Text;
            Controls.Add(MoreEventsButton);
            
            setConstraints();
            Panel.ScrollPerformed += panel_ScrollPerformed;
        }

        public event EventHandler ScrollPerformed;

        protected override void ProcessPrepareScene()
        {
            base.ProcessPrepareScene();

            performShowMoreEventsButtonAnimation();
        }

        private void performShowMoreEventsButtonAnimation()
        {
            if (_showMoreEventsButtonAnimation != null)
            {
                // A successful step applies the interpolated offset. When stepping stops and the
                // animation reports finished, the exact end value is applied, the animation is
                // dropped and only then is visibility synced, so a hiding button stays drawn while
                // it slides down.
                if (_showMoreEventsButtonAnimation.ProcessNextStep())
                {
                    _moreEventsButtonOffset.SetPreferredValue(_showMoreEventsButtonAnimation.CurrentValue);
                }
                else if (_showMoreEventsButtonAnimation.IsFinished)
                {
                    _moreEventsButtonOffset.SetPreferredValue(_showMoreEventsButtonAnimation.FinishValue);

                    stopShowMoreEventsButtonAnimation();

                    MoreEventsButton.IsVisible = _shouldMoreEventsButtonBeVisible;
                }

                // Layout is rebuilt every frame, even when neither branch ran, so the panel height
                // follows the current offset.
                InvalidateLayout();
                ValidateLayout();

                // While showing, the panel shrinks from the bottom, so scrolling to the bottom
                // keeps the last rows in view.
                if (_shouldMoreEventsButtonBeVisible)
                {
                    Panel.ScrollToBottom();
                }
            }
        }

        private void startShowMoreEventsButtonAnimation(int targetOffset)
        {
            // Stopping first makes a reversal start from the current, possibly mid-way offset
            // rather than jumping.
            stopShowMoreEventsButtonAnimation();
            _showMoreEventsButtonAnimation =
                ValueChangeAnimation<int>.Create<ValueChangeAnimationInt>(
                    _moreEventsButtonOffset.GetPreferredValue(), targetOffset, 150f);
            // The flag stays set from here until stopShowMoreEventsButtonAnimation clears it.
            IsAnimationActive = true;
        }

        private void stopShowMoreEventsButtonAnimation()
        {
            if (_showMoreEventsButtonAnimation != null)
            {
                _showMoreEventsButtonAnimation.Stop(false);
                _showMoreEventsButtonAnimation = null;
                IsAnimationActive = false;
            }
        }

        private void panel_ScrollPerformed(object sender, EventArgs e)
        {
            if (!CanScrollUp())
                ScrollUpButton.IsVisible = false;

            // While the offset animation runs, panel scrolls are not passed on to listeners.
            if (_showMoreEventsButtonAnimation == null)
                ScrollPerformed.Call(this);
        }

        public void SetMoreEventButtonsVisibility(bool shouldBeVisible)
        {
            // Repeated requests are ignored, and since the flag starts false, a first call with
            // false does nothing.
            if (_shouldMoreEventsButtonBeVisible == shouldBeVisible)
            {
                return;
            }
            _shouldMoreEventsButtonBeVisible = shouldBeVisible;

            // Example: a 30 px high button gives a target of -33, placing its top 33 px above the
            // board's bottom so it sits fully inside with 3 px to spare; hiding returns to -5.
            // When hiding during loading the button disappears at once instead of at the end of
            // the animation.
            int targetOffset = -5;
            if (shouldBeVisible)
            {
                MoreEventsButton.IsVisible = true;
                targetOffset = -MoreEventsButton.Height - 3;
            }
            else if (IsLoadingInProgress)
            {
                MoreEventsButton.IsVisible = false;
            }
            startShowMoreEventsButtonAnimation(targetOffset);
        }

        private void scrollUpButton_Click(object sender, EventArgs e)
        {
            ScrollToTop();
        }

        private void setConstraints()
        {
            // The scroll-up button sits 6 px below the top and 27 px in from the right edge.
            SpringLayout.SetConstraint(Edge.Top, ScrollUpButton, 6, Edge.Top, this);
            SpringLayout.SetConstraint(Edge.Right, ScrollUpButton, -27, Edge.Right, this);

            SpringLayout.SetConstraint(Edge.Top, MoreEventsButton, _moreEventsButtonOffset, Edge.Bottom, this);
            SpringLayout.SetConstraint(Edge.HorizontalCenter, MoreEventsButton, 0, Edge.HorizontalCenter, this);

            // The panel ends where the button begins, so its height depends on the animated
            // offset.
            SpringLayout.SetConstraint(Edge.Bottom, Panel, 0, Edge.Top, MoreEventsButton);
        }
	}
}
