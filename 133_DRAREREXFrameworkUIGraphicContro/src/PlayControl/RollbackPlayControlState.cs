/*
 * Rollback mode of the play control. InitPlayButtonPositions spaces the play button's speed stops
 * evenly along the slider and fills PositionDelta and PositionOffsetList. SetConstraints lays the
 * buttons out with spring constraints and hides the fragment-jump buttons.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class RollbackPlayControlState : AbstractPlayControlState, IPlayControlState
    {
        public RollbackPlayControlState(PlayControl playControl, SpringLayout layout)
            : base(playControl,layout)
        {
        }
        //=====================================================================================
        public override void InitPlayButtonPositions()
        {
            var style = PlayControl.Style;
            // Stops are inset by 30% of the play button width at each end. Example: slider 200
            // wide, button 20, five speeds: length 200 - 12 = 188, delta round(188/4) = 47, first
            // offset slider X + 6, giving X+6, X+53, X+100, X+147, X+194.
            float length = style.SliderImageSize.Width - PlayControl.PlayButton.Width*0.3f * 2;
            var count = style.PlaySpeedValueList.Count;
            PositionDelta = (int) Math.Round(length/(count - 1));
            // Cleared first so that a repeated call replaces the list rather than appending to it.
            PositionOffsetList.Clear();
            var offset = (int)Math.Round((PlayControl.SliderImage.Location.X + PlayControl.PlayButton.Width*0.3f));
            for (var i = 0; i < count; i++)
            {
                PositionOffsetList.Add(offset);
                offset += PositionDelta;
            }
        }

        //=====================================================================================
        public void SetConstraints()
        {
            RemoveLayoutControl();

            // The chain runs right to left. Next-frame sits at the control's right edge, and the
            // slider sits one IncrementImageSize width to its left. Previous-frame sits against
            // the decrement button, and the speed button stretches from the control's left edge to
            // previous-frame.
            Layout.SetConstraint(Edge.VerticalCenter, PlayControl.NextFrameButton, 0, Edge.VerticalCenter, PlayControl);
            Layout.SetConstraint(Edge.Right, PlayControl.NextFrameButton, 0, Edge.Right, PlayControl);

            Layout.SetConstraint(Edge.VerticalCenter, PlayControl.SliderImage, 0, Edge.VerticalCenter, PlayControl);
            Layout.SetConstraint(Edge.Right, PlayControl.SliderImage, -PlayControl.Style.IncrementImageSize.Width, Edge.Left,
                                 PlayControl.NextFrameButton);

            Layout.SetConstraint(Edge.VerticalCenter, PlayControl.PrevFrameButton, 0, Edge.VerticalCenter, PlayControl);
            Layout.SetConstraint(Edge.Right, PlayControl.PrevFrameButton, 0, Edge.Left, PlayControl.DecrementButton);

            Layout.SetConstraint(Edge.VerticalCenter, PlayControl.SpeedButton, -1, Edge.VerticalCenter, PlayControl);
            Layout.SetConstraint(Edge.Right, PlayControl.SpeedButton, 0, Edge.Left, PlayControl.PrevFrameButton);
            Layout.SetConstraint(Edge.Left, PlayControl.SpeedButton, 0, Edge.Left, PlayControl);

            // Only the play button's vertical position is set here; this method gives it no
            // horizontal constraint.
            Layout.SetConstraint(Edge.VerticalCenter, PlayControl.PlayButton, 1, Edge.VerticalCenter, PlayControl);
            PlayControl.PrevFragmentButton.IsVisible = false;
            PlayControl.NextFragmentButton.IsVisible = false;
        }
    }
}
