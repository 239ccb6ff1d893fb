using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// Extension helpers that check operator access to microphones.
	/// </summary>
	public static class MicrophoneExtensions
	{
		/// <summary>
		/// A null microphone counts as unavailable rather than raising an error; otherwise the
		/// check goes by the microphone's own access level.
		/// </summary>
		public static bool CheckAvailability(this IMicrophone microphone, MicrophoneAccess microphoneAccess)
		{
			if (microphone == null)
				return false;

			return SecurityPermissionChecker.CheckMicrophoneAccess(microphone, (Norvivio.Bl.Security.EMicrophoneAccess)microphoneAccess);
		}
	}
}
