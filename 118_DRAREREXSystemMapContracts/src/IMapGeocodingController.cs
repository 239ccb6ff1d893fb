/*
 * Disposable geocoding contract that requests moving to, or removing, a map place.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;

	public interface IMapGeocodingController : IDisposable
	{
		event EventHandler<MoveToMapPlaceEventArgs> MoveToMapPlace;
		event EventHandler RemoveMapPlace;
	}
}
