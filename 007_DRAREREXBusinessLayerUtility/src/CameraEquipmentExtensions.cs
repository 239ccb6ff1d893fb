using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// The connection state of a camera told by its equipment events (older business layer).
	/// </summary>
	public static class CameraEquipmentExtensions
	{
		public static bool IsConnectedByEqState(this ICamera camera, EEquipmentEventType lastEquipmentEventType)
		{
			return lastEquipmentEventType == EEquipmentEventType.Connected;
		}
	}
}
