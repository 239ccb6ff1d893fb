namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
	/// <summary>
	/// Represents a reference to the component that is connected to the 
	/// event (alert) source.
	/// </summary>
	public struct ComponentRef
	{
		/// <summary>
		/// Access point of the component.
		/// </summary>
		public string AccessPoint;

		/// <summary>
		/// User friendly name of the component.
		/// </summary>
		public string FriendlyName;
	}
}
