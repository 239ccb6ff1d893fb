using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    /// <summary>
    /// IVideoChannelAppearanceTuner
    /// </summary>
    public interface IVideoChannelAppearanceTuner
    {
        /// <summary>
        /// Drops cached appearance data so later Create and Update calls rebuild it from current
        /// camera state.
        /// </summary>
        void ResetCache();

        /// <summary>
        /// Creates the access restrictions for.
        /// </summary>
        /// <param name="cameraAdapter">The camera adapter.</param>
        VideoChannelControlAccess CreateAccessRestrictionsFor(
            ICameraAdapter cameraAdapter);

        /// <summary>
        /// Updates the access restrictions for.
        /// </summary>
        /// <param name="cameraAdapter">The camera adapter.</param>
        VideoChannelControlAccess UpdateAccessRestrictionsFor(
            ICameraAdapter cameraAdapter);

        /// <summary>
        /// Creates the zone status appearance.
        /// </summary>
        /// <param name="zone">The zone.</param>
        ZoneStatusAppearance CreateZoneStatusAppearance(ISecuredZoneProxy zone);
    }
}
