namespace DRAREREX.System.Map.Contracts
{
	/// <summary>
	/// What the older marker controllers (101's MarkerController&lt;T&gt; and DeviceNodeController) ask of the scene: a
	/// marker's title and tooltip, and a device node's states, each by the marker's name.
	/// </summary>
	public partial interface IMapScene
	{
		void SetMarkerTitleAndToolTip(string name, string title);

		void UpdateDeviceNodeState(string name, DeviceNodeState state);
	}
}
