/*
 * Defines the time-compressor mode. It reuses the archive layout from ArchivePlayControlState but
 * disables and hides the navigation controls, allows dragging and uses its own tooltip and normal
 * play button style.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.PlayControl
{
    public class TimeCompressorPlayControlState : ArchivePlayControlState
    {
        public TimeCompressorPlayControlState(PlayControl playControl, SpringLayout layout)
            : base(playControl, layout)
        {
        }

        public override ISimpleButtonStyle GetPlayButtonStyleForNormalState => PlayControl.Style.PlayButtonStyle;

        /// <summary>
        /// Replaces the archive behaviour completely. base.UpdateBehaviour is not called, so
        /// neither the archive version nor AbstractPlayControlState's version runs in this mode.
        /// </summary>
        public override void UpdateBehaviour()
        {
            // Dragging is switched on here. Neither the archive state nor its base in this code
            // sets CanDrag, while WithoutButtonState sets it to false.
            PlayControl.CanDrag = true;

            PlayControl.PrevFrameButton.IsEnabled = false;
            PlayControl.PrevFragmentButton.IsEnabled = false;
            PlayControl.NextFrameButton.IsEnabled = false;
            PlayControl.NextFragmentButton.IsEnabled = false;
            PlayControl.SpeedButton.IsVisible = false;
            PlayControl.IncrementButton.IsEnabled = false;
            PlayControl.DecrementButton.IsEnabled = false;

            PlayControl.PlayButton.ToolTipInfo.Title = StringResources.TimeCompressorPlayControl_PlayButton_ToolTip;
        }
    }
}
