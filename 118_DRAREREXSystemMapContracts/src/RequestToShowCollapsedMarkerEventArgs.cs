/*
 * Immutable event data for a request to show one marker from a cluster: the cluster marker entity,
 * the marker name and the map.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using BusinessLayer.Contracts.Map;
	using Entities;

	public class RequestToShowCollapsedMarkerEventArgs : EventArgs
	{
		public RequestToShowCollapsedMarkerEventArgs(IClusterMarkerEntity clusterMarkerEntity, string markerName, IMap map)
		{
			ClusterMarkerEntity = clusterMarkerEntity;
			MarkerName = markerName;
			Map = map;
		}

		public string MarkerName { get; }
		public IClusterMarkerEntity ClusterMarkerEntity { get; }
		public IMap Map { get; }
	}
}
