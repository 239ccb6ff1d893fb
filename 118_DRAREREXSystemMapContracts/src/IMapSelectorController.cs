/*
 * Disposable map selection controller holding the map view controller, raising map creation
 * requests and handling deletion by map id.
 */
namespace DRAREREX.System.Map.Contracts
{
	using global::System;
	using global::System.Collections.Generic;
	using BusinessLayer.Contracts.Map;
	using Framework.UI.Contracts.GraphicControls.MapToolbar;

	public interface IMapSelectorController : IDisposable
	{
		IMapViewController MapController { get; set; }

		event EventHandler MapCreationRequested;

		void ProcessMapDeletionRequest(Guid mapId); 
	}
}
