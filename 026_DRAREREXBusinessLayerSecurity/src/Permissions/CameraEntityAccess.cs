/*
 * Decides whether one camera's access flags count as contained in another camera's flags when
 * permissions are compared.
 */
#region

using System;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.BusinessLayer.Security.Permissions
{
	[Serializable]
	internal sealed class CameraEntityAccess : GenericEntityAccess<CameraAccess>
	{
		public CameraEntityAccess(CameraAccess access) :
			base(access) {}

		public override bool IsSubsetOf(IEntityAccess target)
		{
			Guard.ArgumentNotNull(target, "target");
			CameraEntityAccess cameraEntityAccess = target as CameraEntityAccess; //go to cast rather than is

			if (cameraEntityAccess == null)
			{
				return false;
			}

			// Plain flag containment: every bit of this access is also set in the target.
			if ((Access & ~cameraEntityAccess.Access) == 0)
			{
				return true;
			}
			else
			{
				// A target holding AccessLiveView covers any access without Replay.
				if ((cameraEntityAccess.Access & CameraAccess.AccessLiveView) == CameraAccess.AccessLiveView && (Access & CameraAccess.Replay) == 0)
				{
					return true;
				}

				else if ((cameraEntityAccess.Access & CameraAccess.Replay) == CameraAccess.Replay && (Access & (CameraAccess.AccessLiveView | CameraAccess.RetrievePeopleCountPictures)) == 0)
				{
					// A target holding Replay covers any access without AccessLiveView or
					// RetrievePeopleCountPictures.
					return true;
				}

				else
				{
					return false;
				}

			}
		}
	}
}
