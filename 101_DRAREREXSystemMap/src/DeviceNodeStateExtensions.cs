namespace DRAREREX.System.Map
{
	using garvito.ngp.BusinessLayer;
	using Contracts;

	/// <summary>
	/// A device node's states as its marker shows them (written from its caller, DeviceNodeController; the left-out
	/// older copy of 042's MarkerStateExtensions held the same).
	/// </summary>
	public static class DeviceNodeStateExtensions
	{
		public static DeviceNodeState GetDeviceNodeState(this IDeviceNode deviceNode)
		{
			return new DeviceNodeState(deviceNode.States);
		}
	}
}
