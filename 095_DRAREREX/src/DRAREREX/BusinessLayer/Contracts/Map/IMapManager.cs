using DynamicData;
using Norvivio.Bl.Maps;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represent entity for 2d/3d maps program logic.
    /// </summary>
    public interface IMapManager : IMapImageResourceLoader, IDisposable
    {
        #region == Properties ==

        /// <summary>
        /// Editable maps of the current domain.
        /// </summary>
        IMapCollection MapCollection { get; }

        /// <summary>
        /// Metadata loaded by LoadMapsMetaAsync.
        /// </summary>
        IMap[] MapsMeta { get; }

        /// <summary>
        /// Stores map and video configurations for layouts in the domain.
        /// </summary>
        IMapArrangementCollection MapArrangementCollection { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="IMap"/> object, which is currently being displayed.
        /// </summary>
        IMap CurrentMap { get; set; }

        /// <summary>
        /// Used for permission checks.
        /// </summary>
        IUser CurrentUser { get; }

        /// <summary>
        /// Domain whose maps are loaded.
        /// </summary>
        IRootContainer CurrentDomain { get; }

        /// <summary>
        /// True between SwitchOnEditMode and applying or cancelling the changes.
        /// </summary>
        bool IsEditMode { get; }

        /// <summary>
        /// Permission to edit maps.
        /// </summary>
        bool IsMapChangingPermitted { get; }
        /// <summary>
        /// Permission to move and scale maps.
        /// </summary>
        bool IsMapMoveScalePermitted { get; }
        /// <summary>
        /// Only viewing is allowed.
        /// </summary>
        bool IsMapViewOnlyPermitted { get; }

        /// <summary>
        /// True when any map exists.
        /// </summary>
        bool HasMaps { get; }

        /// <summary>
        /// Providers this client supports.
        /// </summary>
        IReadOnlyList<MapProvider> SupportedMapProviders { get; }
        /// <summary>
        /// Providers available now, keyed by id.
        /// </summary>
        IObservableCache<MapProvider, string> AvailableMapProviders { get; }

        /// <summary>
        /// Scripts used by the maps.
        /// </summary>
        List<Script> Scripts { get; set; }

        #endregion

        #region == Events ==

        /// <summary>
        /// Fires when <see cref="CurrentMap"/> has changed.
        /// </summary>
        event DataEventHandler<SetMapOptions> CurrentMapChanged;

        /// <summary>
        /// Raised when edit mode turns on or off.
        /// </summary>
        event EventHandler EditModeChanged;

        /// <summary>
        /// Fires when changes has been saved.
        /// </summary>
        event EventHandler ChangesApplied;

        /// <summary>
        /// Fires when changes has been applied without saving.
        /// </summary>
        event EventHandler ChangesReverted;

        /// <summary>
        /// Raised after the collection changes.
        /// </summary>
        event EventHandler MapCollectionUpdated;

        /// <summary>
        /// Key is a component name; value is its new geographic position.
        /// </summary>
        event DataEventHandler<Pair<string, DetectorEventDetails.GeoPositionInfo>> UpdateMarkerPosition;
        /// <summary>
        /// Raised after the initial load completes.
        /// </summary>
        event EventHandler InitializationCompleted;

        #endregion

        #region == Methods ==

        /// <summary>
        /// Initial load of the maps.
        /// </summary>
        Task InitMapsAsync();
        /// <summary>
        /// Loads MapsMeta.
        /// </summary>
        Task LoadMapsMetaAsync(System.Threading.CancellationToken token);

        /// <summary>
        /// Reloads maps for another domain.
        /// </summary>
        Task SetCurrentDomainAsync(IRootContainer root);

        /// <summary>
        /// Maps the current user may see.
        /// </summary>
        IEnumerable<IMap> GetAvailableMaps();

        /// <summary>
        /// Gets a map by its id.
        /// </summary>
        IMap GetMapById(Guid mapId);

        /// <summary>
        /// Adds or replaces an image by name.
        /// </summary>
        void AddOrUpdateImageResource(Stream image, string name);

        /// <summary>
        /// Discards edits and leaves edit mode.
        /// </summary>
        void CancelChanges();

        /// <summary>
        /// Saves through the given command.
        /// </summary>
        void ApplyChanges(ISaveMapAndLayoutCommand saveCommand);

        /// <summary>
        /// Enters edit mode and raises EditModeChanged.
        /// </summary>
        void SwitchOnEditMode();

        /// <summary>
        /// If current layout doesn't contain camera with specified name, try to find layout that contain camera with this name
        /// </summary>
        /// <param name="cameraName">Name of camera</param>
        /// <returns>Layout that camera with cameraName contained in. If there is no such layout - returns null</returns>
        ILayout FindSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(string cameraName);

        /// <summary>
        /// Method for changing currant layout if doesn't contain needing camera and need to switch layout
        /// </summary>
        /// <param name="cameraName">Name of camera</param>
        /// <returns>True if there is a suitable layout</returns>
        bool SwitchToSuitableLayoutIfSelectedCameraAbsentInCurrentLayout(string cameraName);

        /// <summary>
        /// Image shown when a map fails to load.
        /// </summary>
        MemoryStream GetFailedLoadImage();

        /// <summary>
        /// Saves maps and markers in one call.
        /// </summary>
        Task SaveMapCollectionAsync(ChangeMapsRequest changeRequest, UpdateMarkersRequest updateRequest, System.Threading.CancellationToken token = default);
        #endregion
    }
}
