/*
 * Contract for the disposable controller behind the map view. It holds the current map and layout,
 * the view mode and arrangement, and the monitor, immersion-mode and form controllers. Map
 * switches go through SetMap or SelectMap, and MapChanging and MapChanged report them. Marker
 * controllers are exposed in a dictionary keyed by string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;

namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    /// Controlls all map entities.
    /// </summary>
    public interface IMapViewController : IDisposable
    {
        /// <summary>
        /// Show search fragment at the map viewer
        /// </summary>
        IEnumerable<ISearchFragmentThumbnail> ShowSearchResults(IEnumerable<ISearchFragmentThumbnail> results);

        IMap SpecifiedMap { get; }
        ILayout Layout { get; }
        /// <summary>
        /// Read together with ChangeBarYPositionChanged, which signals updates to this value.
        /// </summary>
        int ChangeBarYPosition { get; }
        MapViewMode MapViewMode { get; }

        IMonitorController MonitorController { get; }
        IImmersionModeController ImmersionModeController { get; }
        IBaseFormController FormController { get; }

        bool IsMapSceneBuilt { get; }

        IDictionary<string, IMarkerController> MarkerControllers { get; }

        MapArrangement MapArrangement { get; set; }
        int DefaultMapZoom { get; }
        PointF DefaultMapPosition { get; }

        event EventHandler ChangeBarYPositionChanged;
        event DataEventHandler<ISecuredZoneProxy> CameraAdapterZoneArmedStateChanged;
        /// <summary>
        /// Fired when change map starts
        /// </summary>
        event DataEventHandler<IMap> MapChanging;
        /// <summary>
        /// Fired when change map finished
        /// </summary>
        event EventHandler MapChanged;
        event DataEventHandler<ILayout> LayoutChanging;

        void SetMap(IMap map, SetMapOptions options);
        void SelectMap(Guid mapId);
        void OpenMapIfRequired();
        void Initialize();
        /// <summary>
        /// Takes the parent map's id and a relative position, the same PointF form that the marker
        /// reposition event arguments use.
        /// </summary>
        void CreateNewMap(Guid parentMap, PointF relativePosition);
        void StopEditingCurrentImmersionLinkPoint();
        void SetAlignmentOfMapButton();
        /// <summary>
        /// A method alongside the IsMapSceneBuilt property; the contract keeps them as separate
        /// members and does not tie their results together.
        /// </summary>
        bool IsSceneReady();
        void ApplyMapViewMode(MapViewMode mapViewMode);
        string GetCameraNeighborAt(Side side, string cameraName);

        /// <summary>
        /// Zoom value of preview camera video.
        /// </summary>
        int GetMapZoom();
        /// <summary>
        /// Center position of preview camera video.
        /// </summary>
        PointF GetMapPosition();

        /// <summary>
        /// Takes both the sender and the selected object as plain objects, so any source and item
        /// type can be passed.
        /// </summary>
        void ObjectSelected(object sender, object obj);
    }
}
