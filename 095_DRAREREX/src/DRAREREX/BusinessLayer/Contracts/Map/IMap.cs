using System;
using System.Collections.Generic;
using Axiom.Math;
using Norvivio.Bl.Maps;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Represents map object.
    /// </summary>
    public interface IMap : ISupportEditingStatus
    {
        #region == Properties ==

        /// <summary>
        /// Id of the Map.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Shown name; renaming through IMapCollection also raises MapRenamed.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Markers on this map, not on child maps.
        /// </summary>
        IEnumerable<IMarker> Markers { get; }

        /// <summary>
        /// Background image of a plan map.
        /// </summary>
        IMapImageResource ImageResource { get; set; }

        /// <summary>
        /// Center of the region to be displayed in 3d viewport. For 3d map this defines camera Position.;
        /// </summary>
        Vector3 CameraCenter { get; set; }

        /// <summary>
        /// Direction margin. For 3d map this defines camera Orientation at X axis (Pitch) and Y-axis (Roll).
        /// Z coordinate defines margin of the direction to the north with positive values in north-east directions - the azimuth.
        /// </summary>
        Vector3 CameraOrientation { get; set; }

        /// <summary>
        /// Zoom level. From 0 to .2. 
        /// </summary>
        double CameraZoom { get; set; }

        /// <summary>
        /// The centre point of the map.
        /// </summary>
        System.Drawing.PointF Position { get; set; }

        /// <summary>
        /// Level of scaling the map.
        /// <remarks>
        /// Valid values: [0; ...]
        /// </remarks>
        /// </summary>
        int Zoom { get; set; }

        /// <summary>
        /// Tile provider id; changed only via SetMapProvider together with MapTypeId.
        /// </summary>
        string ProviderId { get; }

        /// <summary>
        /// Provider map type, set together with ProviderId.
        /// </summary>
        string MapTypeId { get; }

        /// <summary>
        /// Who can see this map.
        /// </summary>
        MapSharing Sharing { get; set; }

        /// <summary>
        /// Server version tag used when saving.
        /// </summary>
        string Etag { get; set; }

        /// <summary>
        /// Id of the parent map, for nested maps.
        /// </summary>
        string ParentId { get; }
        /// <summary>
        /// Nested maps.
        /// </summary>
        List<IMap> ChildMaps { get; }

        /// <summary>
        /// Size in 3D units.
        /// </summary>
        Vector3 Size { get; set; }

        /// <summary>
        /// Placement inside the parent map.
        /// </summary>
        Vector3 RelativePosition { get; }

        /// <summary>
        /// Angle computed relative to the camera.
        /// </summary>
        double Angle { get; }   // Угол рассчитанный относительно камеры

        /// <summary>
        /// Scale of marker icons.
        /// </summary>
        double IconScale { get; set; }

        /// <summary>
        /// Reference position of the map.
        /// </summary>
        System.Drawing.PointF BasePosition { get; }

        #endregion

        /// <summary>
        /// Levels of a multi level map.
        /// </summary>
        IEnumerable<IMap> Levels { get; }

        /// <summary>
        /// True when markers were removed since the last save, so the save must send deletions.
        /// </summary>
        bool HasRemovedMarkers { get; }

        #region == Events ==

        /// <summary>
        /// Raised after Zoom changes.
        /// </summary>
        event EventHandler ZoomChanged;

        /// <summary>
        /// Raised after Position changes.
        /// </summary>
        event EventHandler PositionChanged;

        /// <summary>
        /// Carries the marker whose editing status changed.
        /// </summary>
        event DataEventHandler<IMarker> MarkerEditingStatusChanged;
        #endregion

        #region == Methods ==

        /// <summary>
        /// Checks whether this map may become a child of the given map.
        /// </summary>
        bool IsEligibleAsChildFor(IMap map);

        /// <summary>
        /// Changes provider and map type in one step so they never disagree.
        /// </summary>
        void SetMapProvider(string providerId, string mapTypeId);

        /// <summary>
        /// Adds one marker.
        /// </summary>
        void AddMarker(IMarker marker);

        /// <summary>
        /// Adds several markers at once.
        /// </summary>
        void AddMarkers(IEnumerable<IMarker> markers);

        /// <summary>
        /// False when the marker was not on the map.
        /// </summary>
        bool RemoveMarker(IMarker marker);

        /// <summary>
        /// Counts markers whose component name is in the given list.
        /// </summary>
        int GetMatchedMarkerCount(IEnumerable<string> cameraNames);

        /// <summary>
        /// Independent copy for editing.
        /// </summary>
        IMap Copy();

        /// <summary>
        /// Clears the modified state after saving.
        /// </summary>
        void ResetModified();

        /// <summary>
        /// Clears links to a map that was removed.
        /// </summary>
        void ProcessMapRemoved(Guid removedMapId);

        /// <summary>
        /// Changed markers for the update request.
        /// </summary>
        UpdateMarkers CollectChangedMarkers();

        #endregion

        #region == Editing ==

        /// <summary>
        /// Resets Size to its default.
        /// </summary>
        void SetDefaultSize();
        #endregion
    }
}
