/*
 * Immutable event data with the address, map position and zoom level for moving the map to a
 * place.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;

	public class MoveToMapPlaceEventArgs : EventArgs
	{
		public MoveToMapPlaceEventArgs(string address, PointF position, int zoom)
		{
			Address = address;
			Position = position;
			Zoom = zoom;
		}
		public string Address { get; }

		public PointF Position { get; }

		public int Zoom { get; }
	}
}
