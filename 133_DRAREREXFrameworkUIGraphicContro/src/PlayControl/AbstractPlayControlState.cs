/*
 * Base state for a play control that lays out one horizontal play-button position per play speed
 * along a slider and refreshes which buttons are usable. The constructor stores the control and
 * its spring layout and turns dragging on. InitPlayButtonPositions fills the offset list that
 * GetPosition reads by index, so it must run before positions are looked up; until then
 * GetPosition returns 0. UpdateBehaviour re-enables dragging, asks the control to move its play
 * button, and enables frame stepping only while paused.
 */
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public abstract class AbstractPlayControlState
    {
        /// <summary>
        /// Fraction of the play button's width by which the button may extend past each end of the
        /// slider; it is applied twice in the width calculation, once per end.
        /// </summary>
        protected const float PLAY_BUTTON_SHIFT_OUTSIDE_SLIDER = 0.15f;
        protected const int OFFSET_TOP = 5;
        protected const int OFFSET_BOTTOM = -5;

        /// <summary>
        /// X coordinates, one per entry of the style's play speed list, in list order; rebuilt by
        /// InitPlayButtonPositions.
        /// </summary>
        protected readonly IList<int> PositionOffsetList;
        protected PlayControl PlayControl { get; }

        protected SpringLayout Layout { get; }

        protected AbstractPlayControlState(PlayControl playControl, SpringLayout layout)
        {
            this.PlayControl = Guard.ArgumentNotNull(playControl, "playControl");
            Layout = Guard.ArgumentNotNull(layout, "layout");
            PositionOffsetList = new List<int>();

            this.PlayControl.CanDrag = true;
        }

        public int PositionDelta { get; protected set; }

        public virtual ISimpleButtonStyle GetPlayButtonStyleForNormalState
        {
            get { return PlayControl.PlaySpeed.IsPositive ? PlayControl.Style.PlayButtonStyle : PlayControl.Style.ReverseButtonStyle; }
        }

        /// <summary>
        /// An out-of-range index, including any index while the list is still empty, yields 0
        /// instead of throwing.
        /// </summary>
        public int GetPosition(int index)
        {
            if (index < 0 || index >= PositionOffsetList.Count)
            {
                return 0;
            }
            return PositionOffsetList[index];
        }

        public virtual void InitPlayButtonPositions()
        {
            var style = PlayControl.Style;

            // Example: slider 200 wide, play button 20 wide gives 200 - 20 * 0.15 * 2 = 194.
            var newSliderWidth = style.SliderImageSize.Width - PlayControl.PlayButton.Width * PLAY_BUTTON_SHIFT_OUTSIDE_SLIDER * 2;
            var listCount = style.PlaySpeedValueList.Count;
            // The float width is truncated first, then split into listCount + 1 parts by integer
            // division: 194 with 5 speeds gives 194 / 6 = 32.
            PositionDelta = (int)newSliderWidth / (listCount + 1);

            PositionOffsetList.Clear();

            // Example: slider at x = 10 and a button 20 wide give (int)(10 + 3) + 8 = 21 as the
            // first position.
            var currentPosition = (int)(PlayControl.SliderImage.Location.X + PlayControl.PlayButton.Width * PLAY_BUTTON_SHIFT_OUTSIDE_SLIDER) + 8;
            for (var i = 0; i < listCount; i++)
            {
                PositionOffsetList.Add(currentPosition);
                // The gap after entry PositiveIndex - 1 is doubled. With PositiveIndex 2 and delta
                // 32 the positions run 21, 53, 117, 149.
                currentPosition += (i + 1 == style.PositiveIndex) ? PositionDelta * 2 : PositionDelta;
            }
        }

        public virtual void UpdateBehaviour()
        {
            PlayControl.CanDrag = true;
            PlayControl.UpdatePlayButtonPosition();
            PlayControl.NextFrameButton.IsEnabled = PlayControl.PlaySpeed.IsPause;
            PlayControl.PrevFrameButton.IsEnabled = PlayControl.PlaySpeed.IsPause;
        }

        protected void RemoveLayoutControl()
        {
            Layout.RemoveLayoutControl(PlayControl.PrevFrameButton);
            Layout.RemoveLayoutControl(PlayControl.NextFrameButton);
            Layout.RemoveLayoutControl(PlayControl.NextFragmentButton);
            Layout.RemoveLayoutControl(PlayControl.PrevFragmentButton);
            Layout.RemoveLayoutControl(PlayControl.SliderImage);
            Layout.RemoveLayoutControl(PlayControl.SpeedButton);
        }
    }
}
