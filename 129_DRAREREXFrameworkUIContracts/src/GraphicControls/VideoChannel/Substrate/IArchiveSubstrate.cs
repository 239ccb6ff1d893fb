using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    /// <summary>
    /// How the alert processing panel is shown in archive mode, or whether it is shown at all.
    /// </summary>
    public enum AlertProcessingPanelAppearance
    {
        NotDisplayable,
        AlertReview,
        AlertWatching,
        // The appearance tuner's names (034 VideoChannelAppearanceTuner): no panel, the full review panel
        // for the current operator's alert, the short panel while another operator reviews it
        Hidden = NotDisplayable,
        VisibleFullPanel = AlertReview,
        VisibleShortPanel = AlertWatching,
        // The alert button controller's name (133 AlertButtonVisibilityController) for no panel
        Invisible = NotDisplayable
    }

    /// <summary>
    /// Toolbar substrate for archive mode, with time compressor controls and alert details.
    /// </summary>
    public interface IArchiveSubstrate : IBaseCustomSubstrate
    {
        event EventHandler GotoCurrentAlertRequested;
        
        #region

        ISimpleButton TimeCompressorButton { get; }

        ISimpleButton TimeCompressorExitButton { get; }

        ISubstrateBottomToolbar RollbackBottomToolbar { get; }

        void SetAlertInitiatorInfo(string text);

        /// <summary>
        /// Takes the secured zone rather than a time value.
        /// </summary>
        void SetAlertTime(ISecuredZoneProxy securedZone);

        /// <summary>
        /// Adds an extra control to the bottom of this substrate.
        /// </summary>
        void AddCustomContainers(IGraphicControl bottomControl);

        #endregion
    }
}
