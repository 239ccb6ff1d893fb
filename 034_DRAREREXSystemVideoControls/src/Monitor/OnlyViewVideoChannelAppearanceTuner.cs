/*
 * Gives every camera the same fixed access, the None and Ptz flags combined, both on creation and
 * on update, and a null zone status appearance for any zone. It keeps no state, so ResetCache has
 * nothing to clear.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.System.Video.Controls.Monitor
{
	public class OnlyViewVideoChannelAppearanceTuner : IVideoChannelAppearanceTuner
	{
		public VideoChannelControlAccess CreateAccessRestrictionsFor(ICameraAdapter cameraAdapter)
		{
			return VideoChannelControlAccess.None |
			       VideoChannelControlAccess.Ptz;
		}

		public VideoChannelControlAccess UpdateAccessRestrictionsFor(ICameraAdapter cameraAdapter)
		{
			return VideoChannelControlAccess.None |
			       VideoChannelControlAccess.Ptz;
		}

		public ZoneStatusAppearance CreateZoneStatusAppearance(ISecuredZoneProxy zone)
		{
			return ZoneStatusAppearance.GetNullZoneStatusAppearance();
		}

		public void ResetCache()
		{
		}
	}
}
