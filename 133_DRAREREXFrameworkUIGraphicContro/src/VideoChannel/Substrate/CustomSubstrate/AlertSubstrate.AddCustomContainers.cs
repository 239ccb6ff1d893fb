using DRAREREX.Framework.UI.Contracts.GraphicControls;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Substrate.CustomSubstrate
{
    public partial class AlertSubstrate
    {
        /// <summary>
        /// IAlertSubstrate's: the alert substrate makes its own bottom toolbar, so a given control is
        /// added beside it, once; a null control is ignored.
        /// </summary>
        public void AddCustomContainers(IGraphicControl bottomControl)
        {
            if (bottomControl == null || Controls.Contains(bottomControl))
            {
                return;
            }

            Controls.Add(bottomControl);
            BringControlsToFront();
        }
    }
}
