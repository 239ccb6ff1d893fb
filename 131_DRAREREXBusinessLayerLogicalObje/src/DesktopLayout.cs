/*
 * Holds a host name and the list of monitors on that host, and writes both to serialization data
 * under two fixed keys. The serialization constructor reads them back from the same keys.
 * TotalBounds merges the screen bounds of every monitor into one rectangle.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Drawing;
	using global::System.Linq;
	using global::System.Runtime.Serialization;
	using Contracts.LogicalObjects;
	using Framework.Utility;
	using Framework.UI.Utility;

	[Serializable]
	public class DesktopLayout : IDesktopLayout, ISerializable
	{
		#region Private Members

		private const string ENTITY_HOST_NAME = "host_name";
		private const string ENTITY_MONITORS = "monitors";

		#endregion

		#region Public Properties

		public string HostName { get; }

		public IList<Monitor> Monitors { get; }

		/// <summary>
		/// Aggregate has no seed here, so an empty Monitors list throws InvalidOperationException.
		/// Example: bounds (0,0,1920,1080) and (1920,0,1280,1024) give the union (0,0,3200,1080).
		/// </summary>
		public Rectangle TotalBounds => Monitors.Select(m => m.ScreenBounds).Aggregate(Rectangle.Union);

		#endregion

		#region Constructor

		public DesktopLayout(string hostName, IList<Monitor> monitors)
		{
			this.HostName = hostName;
			this.Monitors = monitors;
		}

		protected DesktopLayout(SerializationInfo info, StreamingContext context)
		{
			// With null info the object is left with a null HostName and null Monitors, and
			// TotalBounds would then throw.
			if (info == null) return;

			this.HostName = info.GetString(ENTITY_HOST_NAME);
			// Both keys must match the ones written in GetObjectData, or the values are not found
			// on deserialization.
			this.Monitors = info.TryGetValue<IList<Monitor>>(ENTITY_MONITORS);
		}

		#endregion

		#region Serialization

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue(ENTITY_HOST_NAME, this.HostName);
			info.AddValue(ENTITY_MONITORS, this.Monitors);
		}

		#endregion
	}
}
