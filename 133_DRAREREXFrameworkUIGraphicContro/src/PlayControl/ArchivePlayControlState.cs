/*
 * Defines the archive playback mode of the play control. SetConstraints clears earlier constraints
 * and then pins every button and the slider through the shared SpringLayout. UpdateBehaviour turns
 * on all navigation controls and sets the archive tooltip before it hands over to the base class.
 * TimeCompressorPlayControlState inherits this layout and replaces only the behaviour.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class ArchivePlayControlState : AbstractPlayControlState , IPlayControlState
    {
        public ArchivePlayControlState(PlayControl playControl, SpringLayout layout) 
            : base(playControl, layout)
        {
        }

        /// <summary>
        /// Places the two fragment buttons in the bottom corners. The frame buttons sit inward from
        /// them and the speed button fills the gap between the frame buttons. The slider sits above
        /// centre.
        /// </summary>
        public void SetConstraints()
        {
            // RemoveLayoutControl runs first so that constraints from a previously applied state
            // do not stay beside the ones set below.
            RemoveLayoutControl();

            // NextFragmentButton is the anchor for the right-hand group, placed -5 from the
            // control's right and bottom edges. NextFrameButton then attaches to its left edge, so
            // both must keep this order of dependency.
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Right, PlayControl.NextFragmentButton, -5, Contracts.LayoutManager.Edge.Right, PlayControl);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, PlayControl.NextFragmentButton, -5, Contracts.LayoutManager.Edge.Bottom, PlayControl);

            Layout.SetConstraint(Contracts.LayoutManager.Edge.Right, PlayControl.NextFrameButton, 0, Contracts.LayoutManager.Edge.Left, PlayControl.NextFragmentButton);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Top, PlayControl.NextFrameButton, 0, Contracts.LayoutManager.Edge.Top, PlayControl.NextFragmentButton);

            // This mirrors the right side. PrevFragmentButton sits 5 from the left edge and -5
            // from the bottom, and PrevFrameButton chains off its right edge.
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Left, PlayControl.PrevFragmentButton, 5, Contracts.LayoutManager.Edge.Left, PlayControl);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Bottom, PlayControl.PrevFragmentButton, -5, Contracts.LayoutManager.Edge.Bottom, PlayControl);

            Layout.SetConstraint(Contracts.LayoutManager.Edge.Left, PlayControl.PrevFrameButton, 0, Contracts.LayoutManager.Edge.Right, PlayControl.PrevFragmentButton);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Top, PlayControl.PrevFrameButton, 0, Contracts.LayoutManager.Edge.Top, PlayControl.PrevFragmentButton);

            // The slider is centred horizontally, but its vertical centre is offset -10 from the
            // control's centre.
            Layout.SetConstraint(Contracts.LayoutManager.Edge.VerticalCenter, PlayControl.SliderImage, -10, Contracts.LayoutManager.Edge.VerticalCenter, PlayControl);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.HorizontalCenter, PlayControl.SliderImage, 0, Contracts.LayoutManager.Edge.HorizontalCenter, PlayControl);

            // Both horizontal edges of SpeedButton are tied to the frame buttons, so its width
            // follows the space between them. It is vertically centred on NextFrameButton, not on
            // the control.
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Left, PlayControl.SpeedButton, 0, Contracts.LayoutManager.Edge.Right, PlayControl.PrevFrameButton);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.Right, PlayControl.SpeedButton, 0, Contracts.LayoutManager.Edge.Left, PlayControl.NextFrameButton);
            Layout.SetConstraint(Contracts.LayoutManager.Edge.VerticalCenter, PlayControl.SpeedButton, 0, Contracts.LayoutManager.Edge.VerticalCenter, PlayControl.NextFrameButton);
        }

        /// <summary>
        /// Enables every button and shows SpeedButton. This matters because
        /// TimeCompressorPlayControlState disables and hides them, and these properties are not
        /// reset anywhere else in this class.
        /// </summary>
        public override void UpdateBehaviour()
        {
            PlayControl.PrevFrameButton.IsEnabled = true;
            PlayControl.PrevFragmentButton.IsEnabled = true;
            PlayControl.NextFragmentButton.IsEnabled = true;
            PlayControl.NextFrameButton.IsEnabled = true;
            PlayControl.SpeedButton.IsVisible = true;
            PlayControl.IncrementButton.IsEnabled = true;
            PlayControl.DecrementButton.IsEnabled = true;

            PlayControl.PlayButton.ToolTipInfo.Title = StringResources.PlayControl_PlayButton_ToolTipTitle;

            // base.UpdateBehaviour is called last, after the flags and tooltip have been set.
            base.UpdateBehaviour();
        }
    }
}
