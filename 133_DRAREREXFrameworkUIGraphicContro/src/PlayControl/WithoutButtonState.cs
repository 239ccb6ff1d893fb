/*
 * Defines a mode that shows only the slider and the play button. The navigation buttons are hidden
 * once, in the constructor. SetConstraints centres the slider, and InitPlayButtonPositions spreads
 * the play button's stops evenly across the slider, one stop for each configured speed.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class WithoutButtonState : AbstractPlayControlState, IPlayControlState
    {
        /// <summary>
        /// The constructor changes the shared PlayControl as soon as the factory creates this
        /// state, before SetConstraints or UpdateBehaviour is called.
        /// </summary>
        public WithoutButtonState(PlayControl playControl, SpringLayout layout)
            : base(playControl, layout)
        {
            PlayControl.CanDrag = false;
            setPlayControlButtonsVisible();
        }

        public void SetConstraints()
        {
            RemoveLayoutControl();
            Layout.SetConstraint(Contracts.LayoutManager.Edge.VerticalCenter, PlayControl.SliderImage, 0, Contracts.LayoutManager.Edge.VerticalCenter, PlayControl);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.HorizontalCenter, PlayControl.SliderImage, 0, Contracts.LayoutManager.Edge.HorizontalCenter, PlayControl);
            // SpeedButton is still constrained here, bottom-centred at -5, even though it is
            // hidden, so the layout has a position for it.
            Layout.SetConstraint(Contracts.LayoutManager.Edge.HorizontalCenter, PlayControl.SpeedButton, 0, Contracts.LayoutManager.Edge.HorizontalCenter, PlayControl);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, PlayControl.SpeedButton, -5, Contracts.LayoutManager.Edge.Bottom, PlayControl);
        }

        /// <summary>
        /// Rebuilds PositionOffsetList with one x offset per PlaySpeedValueList entry. The offsets
        /// are evenly spaced, and the first and last are pulled inward from the slider ends by
        /// PlayButton.Width times PLAY_BUTTON_SHIFT_OUTSIDE_SLIDER.
        /// </summary>
        public override void InitPlayButtonPositions()
        {
            PlayControlStyle style = PlayControl.Style;
            float pixelsWidth = style.SliderImageSize.Width -
                                PlayControl.PlayButton.Width * PLAY_BUTTON_SHIFT_OUTSIDE_SLIDER * 2;
            int count = style.PlaySpeedValueList.Count;
            // The cast applies to pixelsWidth before the division, so this is integer division and
            // truncates. For example, with slider width 200, button width 20, a shift of 0.5 and 4
            // speeds: 200-20 = 180, and 180/3 = 60. The offsets are then X+10, X+70, X+130 and
            // X+190.
            PositionDelta = (int)pixelsWidth / (count - 1);
            // The list is cleared first so that repeated calls do not append a second set of
            // positions.
            PositionOffsetList.Clear();
            int offset = (int)(PlayControl.SliderImage.Location.X + PlayControl.PlayButton.Width * PLAY_BUTTON_SHIFT_OUTSIDE_SLIDER);
            for (int i = 0; i < count; i++)
            {
                PositionOffsetList.Add(offset);
                offset += PositionDelta;
            }
        }

        /// <summary>
        /// Does not call the base version. It only forces CanDrag off again and asks PlayControl to
        /// move the play button to the position it computes.
        /// </summary>
        public override void UpdateBehaviour()
        {
            PlayControl.CanDrag = false;
            PlayControl.UpdatePlayButtonPosition();
        }

        private void setPlayControlButtonsVisible()
        {
            PlayControl.PrevFrameButton.IsVisible = false;
            PlayControl.PrevFragmentButton.IsVisible = false;
            PlayControl.NextFrameButton.IsVisible = false;
            PlayControl.NextFragmentButton.IsVisible = false;
            PlayControl.PlayButton.ToolTipInfo.Title = StringResources.TimeCompressorPlayControl_ObjectCountButton_ToolTip;
            PlayControl.SpeedButton.IsVisible = false;
        }
    }
}
