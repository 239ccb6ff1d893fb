/*
 * Context menu contract for a cluster marker, shown at a screen point with a component data
 * source; RequestToShowMarker reports a collapsed marker to reveal.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Drawing;
	using BusinessLayer.Contracts.Map;
	using Entities;

	public interface IClusterContextMenuProcessor : IBaseContextMenuProcessor
	{
		void Show(Point location, IClusterMarkerEntity clusterEntity, IClusterMarkerComponentDataSource dataSource, IMap map, bool showComponentId);

		event EventHandler<RequestToShowCollapsedMarkerEventArgs> RequestToShowMarker;
	}
}
