/*
 * Holds one map's editable state (name, image, markers, camera viewpoint, level geometry, sharing,
 * provider and parent/child links) and tracks whether it has unsaved changes. Most setters compare
 * first and then call SetModified, which sets EditingStatus to Changed and raises
 * EditingStatusChanged; Position and Zoom raise their own events instead. Markers are subscribed
 * when added so their status changes are forwarded as MarkerEditingStatusChanged, and removed
 * markers' ComponentNames are kept until ResetModified. CollectChangedMarkers turns the current
 * markers plus those names into a backend update set. Serialize both reads and writes the
 * versioned stream, and OnDeserialization then restores the marker subscriptions.
 */
namespace DRAREREX.BusinessLayer.Model.Map
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Runtime.Serialization;

    using Axiom.Math;

    using Norvivio.Bl.Maps;

    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Extensions;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;

    [Serializable]
    public class Map : SerializableObject2, IMap, ISupportEditingStatus, IDeserializationCallback
    {
        /// <summary>
        /// Streams at this version or newer carry size, relative position, angle, parent,
        /// viewpoint, incline flag, base position and icon scale; on loading an older stream those
        /// fields keep their current values.
        /// </summary>
        public const int VERSION_COORDINATES_IN_METERS = 3;
        /// <summary>
        /// From this version the provider is stored as a string alongside the map type; older
        /// streams hold the provider as a Guid and have no map type entry.
        /// </summary>
        public const int VERSION_NATIVE_BL = 4;
        public const int VERSION_NATIVE_BL_MAP_TYPE = 5;
        /// <summary>
        /// Save always writes this version, so the saving path always takes the newer branches in
        /// Serialize.
        /// </summary>
        public const int CURRENT_SERIALIZATION_VERSION = 5;

        /// <summary>
        /// Used as the z of a level's relative position in AddChildMap and AddParentMap.
        /// </summary>
        public const double DEFAULT_LEVEL_HEIGHT = 6;
        public const double DEFAULT_ICON_SCALE = 1d;
        /// <summary>
        /// Icon scales from MapFull outside [MIN_ICON_SCALE, DEFAULT_ICON_SCALE] are replaced by
        /// the default.
        /// </summary>
        public const double MIN_ICON_SCALE = 0.4;


        #region Attributes

        /// <summary>
        /// Keys of the serialized stream; renaming one means previously saved data no longer
        /// supplies that field.
        /// </summary>
        private const string ENTRY_ID = "id";
        private const string ENTRY_NAME = "name";
        private const string ENTRY_IMAGE = "image";
        private const string ENTRY_MARKERS = "markers";
        private const string ENTRY_POSITION = "position";
        private const string ENTRY_ZOOM = "zoom";
        private const string ENTRY_PROVIDER = "provider";
        private const string ENTRY_MAP_TYPE = "map_type";
        private const string ENTRY_SHARING = "sharing";
        private const string ENTRY_ETAG = "etag";
        private const string ENTRY_SIZE = "size";
        private const string ENTRY_RELATIVE_POSITION = "relative_position";
        private const string ENTRY_ANGLE = "angle";
        private const string ENTRY_PARENT = "parent_id";
        private const string ENTRY_SET_INCLINE = "setIncline";
        private const string ENTRY_BASE_POSITION = "base_position";
        private const string ENTRY_ICON_SCALE = "icon_scale";
        private const string ENTRY_VIEWPOINT = "viewpoint";
        private const string ENTRY_DELETED_MARKERS = "deleted_markers";
        private const string ENTRY_EDITING_STATUS = "editing_status";

        private List<IMarker> _markers;
        /// <summary>
        /// ComponentNames of markers removed since the last ResetModified; sent as Removed by
        /// CollectChangedMarkers.
        /// </summary>
        private HashSet<string> _deletedMarkers = new HashSet<string>();
        private EditingStatus _editingStatus;

        private string _currentName;
        private IMapImageResource _imageResource;

        private PointF _position;
        private int _zoom = default;

        private MapSharing _mapSharing;
        private string _etag;

        private Guid _id;
        private Vector3 _size;
        private Vector3 _relativePosition;
        private double _angle;
        private bool _setInclineWithChangeBar = true;
        private double _iconScale = DEFAULT_ICON_SCALE;
        /// <summary>
        /// Stays null until the BasePosition getter is first read, which fixes it to the position
        /// at that moment.
        /// </summary>
        private PointF? _basePosition = null;
        private IMapCameraViewpoint _cameraViewpoint;

        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        #endregion

        #region Properties

        /// <summary>
        /// Not among the entries written by Serialize here; Copy copies the children itself.
        /// </summary>
        public List<IMap> ChildMaps { get; } = new List<IMap>();

        #region Constructors

        /// <summary>
        /// A newly created map is private, has no markers and a zero viewpoint, and is marked
        /// Changed so it counts as unsaved.
        /// </summary>
        public Map(Guid id, string providerId, string mapTypeId)
        {
            Id = id;
            ProviderId = providerId;
            MapTypeId = mapTypeId;

            _cameraViewpoint = new MapCameraViewpoint
            {
                CameraCenter = Vector3.Zero,
                CameraOrientation = Vector3.Zero,
                CameraZoom = 0
            };
            _markers = new List<IMarker>();
            _mapSharing = new MapSharing { Kind = MapSharingKind.Private };
            SetModified();
        }

        /// <summary>
        /// Used by serialization; marker event subscriptions are rebuilt afterwards in
        /// OnDeserialization.
        /// </summary>
        protected Map(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region Native constructors

        /// <summary>
        /// Name and Sharing go through setters that call SetModified when the value differs, so the
        /// built map may already report Changed; Position and Zoom setters raise their change
        /// events instead.
        /// </summary>
        public Map(MapFull mapFull)
        {
            Id = mapFull.Meta.Id.ToGuid();
            Name = mapFull.Meta.Name;
            if (mapFull.Data.ImageMeta != null)
            {
                _imageResource = new MapImageResource(Id, mapFull.Data.ImageMeta, mapFull.Meta.ImageEtag);
            }

            _cameraViewpoint = mapFull.Data.Viewpoint == null
                ? new MapCameraViewpoint
                {
                    CameraCenter = Vector3.Zero,
                    CameraOrientation = Vector3.Zero,
                    CameraZoom = 0
                }
                : new MapCameraViewpoint(mapFull.Data.Viewpoint);
            Position = (PointF)mapFull.Data.Position;
            Zoom = mapFull.Data.Zoom;
            // Provider, map type and parent ids are stored uppercased; ProviderId is compared
            // case-sensitively in Equals.
            ProviderId = mapFull.Data.ProviderId.ToUpper();
            MapTypeId = mapFull.Data.MapTypeId.ToUpper();

            if (mapFull.Meta != null)
            {
                Sharing = new MapSharing
                {
                    Kind = (MapSharingKind)mapFull.Meta.Sharing.Kind,
                    Owner = mapFull.Meta.Sharing.Owner.ToGuid(),
                    SharedRoles = mapFull.Meta.Sharing.SharedRoles.Select(rId => rId.ToGuid()).ToArray()
                };
            }
            else
            {
                Sharing = new MapSharing { Kind = MapSharingKind.Private };
            }

            ParentId = mapFull.Data.ParentId.ToUpper();
            _size = (Vector3)MapBlConverter.Convert(mapFull.Data.Size);
            _relativePosition = (Vector3)MapBlConverter.Convert(mapFull.Data.Position3D);
            _angle = mapFull.Data.Angle;

            double iconScale = mapFull.Data.IconScale;
            // Example: 1.5 or 0.2 become 1, while 0.7 is kept.
            _iconScale = iconScale > DEFAULT_ICON_SCALE || iconScale < MIN_ICON_SCALE ? DEFAULT_ICON_SCALE : mapFull.Data.IconScale;
            _basePosition = (PointF)mapFull.Data.BaseGeoPosition;
            Etag = mapFull.Meta.Etag;
            _markers = new List<IMarker>();
        }

        /// <summary>
        /// Builds a map from metadata only: id, name, sharing and etag; the other fields keep their
        /// defaults.
        /// </summary>
        public Map(MapMeta mapMeta)
        {
            Id = mapMeta.Id.ToGuid();
            Name = mapMeta.Name;

            Sharing = new MapSharing
            {
                Kind = (MapSharingKind)mapMeta.Sharing.Kind,
                Owner = mapMeta.Sharing.Owner.ToGuid(),
                SharedRoles = mapMeta.Sharing.SharedRoles.Select(rId => rId.ToGuid()).ToArray()
            };
            Etag = mapMeta.Etag;
            _markers = new List<IMarker>();
        }

        #endregion


        public Guid Id
        {
            get => _id;
            private set { _id = value; }
        }

        public string Name
        {
            get => _currentName;
            set
            {
                if (Equals(_currentName, value))
                {
                    return;
                }
                _currentName = value;
                SetModified();
            }
        }

        public IMapImageResource ImageResource
        {
            get => _imageResource;
            set
            {
                if (Equals(_imageResource, value))
                {
                    return;
                }
                // A new resource without an etag inherits the previous one's: replacing a resource
                // with etag "a" by one with an empty etag leaves the new resource with "a".
                string oldImageEtag = _imageResource?.Etag;
                _imageResource = value;
                if (_imageResource != null && _imageResource.Etag.IsNullOrEmpty() && !oldImageEtag.IsNullOrEmpty())
                {
                    _imageResource.Etag = oldImageEtag;
                }
                SetModified();
            }
        }

        public Vector3 CameraCenter
        {
            get => _cameraViewpoint.CameraCenter;
            set
            {
                if (_cameraViewpoint.CameraCenter == value)
                {
                    return;
                }
                _cameraViewpoint.CameraCenter = value;
                SetModified();
            }
        }

        public Vector3 CameraOrientation
        {
            get => _cameraViewpoint.CameraOrientation;
            set
            {
                if (_cameraViewpoint.CameraOrientation == value)
                {
                    return;
                }
                _cameraViewpoint.CameraOrientation = value;
                SetModified();
            }
        }

        public double CameraZoom
        {
            get => _cameraViewpoint.CameraZoom;
            set
            {
                if (_cameraViewpoint.CameraZoom == value)
                {
                    return;
                }
                _cameraViewpoint.CameraZoom = value;
                SetModified();
            }
        }


        public IEnumerable<IMarker> Markers => _markers;

        public PointF Position
        {
            get => _position;
            set
            {
                if (_position == value)
                {
                    return;
                }
                _position = value;
                onPositionChanged();
            }
        }

        /// <summary>
        /// The first read without a stored value uses the current Position; later Position changes
        /// do not move it.
        /// </summary>
        public PointF BasePosition
        {
            get
            {
                if (!_basePosition.HasValue)
                {
                    _basePosition = _position;
                }
                return _basePosition.Value;
            }
            set => _basePosition = value;
        }

        public Vector3 Size
        {
            get => _size;
            set => _size = value;
        }

        public int Zoom
        {
            get => _zoom;
            set
            {
                if (_zoom == value)
                {
                    return;
                }
                _zoom = value;
                onZoomChanged();
            }
        }

        public string ProviderId { get; private set; }

        public string MapTypeId { get; private set; }

        public string ParentId { get; private set; }

        public MapSharing Sharing
        {
            get => _mapSharing;
            set
            {
                if (_mapSharing == value)
                {
                    return;
                }
                _mapSharing = value;
                SetModified();
            }
        }

        public string Etag
        {
            // Returns an empty string instead of null.
            get => _etag ?? string.Empty;
            set => _etag = value;
        }

        public bool HasRemovedMarkers => _deletedMarkers.Any();


        public event EventHandler ZoomChanged;
        public event EventHandler PositionChanged;
        public event DataEventHandler<IMarker> MarkerEditingStatusChanged;

        #endregion

        #region SerializableObject

        /// <summary>
        /// The same method serves saving and loading: each info.Serialize call writes the field
        /// when saving and assigns it by ref when loading. The version entry is keyed by the
        /// runtime type; if it is missing on load, the Map version entry is used, and failing that
        /// CURRENT_SERIALIZATION_VERSION.
        /// </summary>
        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);


            info.Version = CURRENT_SERIALIZATION_VERSION;
            info.Serialize(GetVersionEntry(GetType()),
                ref info.Version,
                () => info.Info.TryGetValue(GetVersionEntry(typeof(Map)), () => CURRENT_SERIALIZATION_VERSION));
            info.Serialize(ENTRY_ID, ref _id);
            info.Serialize(ENTRY_NAME, ref _currentName);
            info.Serialize(ENTRY_IMAGE, ref _imageResource);

            info.Serialize(ENTRY_MARKERS, ref _markers, () => new List<IMarker>());
            info.Serialize(ENTRY_EDITING_STATUS, ref _editingStatus, EditingStatus.Unchanged);

            // The set is stored as a list; loading rebuilds the set, so duplicate names collapse
            // into one.
            List<string> deletedMarkersArray;
            if (info.IsSaving)
            {
                deletedMarkersArray = _deletedMarkers.ToList();
                info.Serialize(ENTRY_DELETED_MARKERS, ref deletedMarkersArray, () => new List<string>());
            }
            else
            {
                var deletedMarkersAsArray = new List<string>();
                info.Serialize(ENTRY_DELETED_MARKERS, ref deletedMarkersAsArray, () => new List<string>());
                _deletedMarkers = new HashSet<string>(deletedMarkersAsArray);
            }

            // Streams at version 0 have no position or zoom entries.
            if (info.Version > 0)
            {
                info.Serialize(ENTRY_POSITION, ref _position);
                info.Serialize(ENTRY_ZOOM, ref _zoom);
            }

            info.Serialize(ENTRY_SHARING, ref _mapSharing, () => new MapSharing { Kind = MapSharingKind.Private });

            info.Serialize(ENTRY_ETAG, ref _etag, string.Empty);

            if (info.Version >= VERSION_COORDINATES_IN_METERS)
            {
                info.Serialize(ENTRY_SIZE, ref _size, V3.Serialize);
                info.Serialize(ENTRY_RELATIVE_POSITION, ref _relativePosition, V3.Serialize);
                info.Serialize(ENTRY_ANGLE, ref _angle);
                ParentId = info.SerializeProperty(ENTRY_PARENT, ParentId);
                info.Serialize(ENTRY_VIEWPOINT, ref _cameraViewpoint);
                info.Serialize(ENTRY_SET_INCLINE, ref _setInclineWithChangeBar, true);
                // Reading BasePosition first means a map that never had a base position saves its
                // current position; on load the default is _position, which was read earlier in
                // this method.
                _basePosition = BasePosition;
                info.Serialize(ENTRY_BASE_POSITION, ref _basePosition, _position);
                info.Serialize(ENTRY_ICON_SCALE, ref _iconScale, DEFAULT_ICON_SCALE);
            }
            
            // Legacy streams hold the provider as a Guid; converting back with Guid.ToString gives
            // lowercase hex, unlike the uppercased ids from MapFull. These streams have no map
            // type entry, so MapTypeId is left unchanged.
            if (info.Version < VERSION_NATIVE_BL)
            {
                var providerId = ProviderId.ToGuid();
                info.Serialize(ENTRY_PROVIDER, ref providerId);
                ProviderId = providerId.ToString();
            }
            else
            {
                string providerId = ProviderId;
                info.Serialize(ENTRY_PROVIDER, ref providerId);
                ProviderId = providerId;
                
                string mapTypeId = MapTypeId;
                info.Serialize(ENTRY_MAP_TYPE, ref mapTypeId);
                MapTypeId = mapTypeId;
            }
        }

        #endregion

        public EditingStatus EditingStatus
        {
            get => _editingStatus;
            set
            {
                if (_editingStatus == value)
                {
                    return;
                }
                _editingStatus = value;
                onEditingStatusChanged();
            }
        }

        public event EventHandler EditingStatusChanged;

        #region Methods

        #region Marker operations

        /// <summary>
        /// Re-adding a marker with a previously removed ComponentName takes that name off the
        /// deleted set, so it is not reported as removed. The map's own EditingStatus is not
        /// changed here.
        /// </summary>
        public void AddMarker(IMarker marker)
        {
            Log.Debug($"AddMarker: Map={Name}, Id={Id}, ComponentName={marker.ComponentName}");
            _markers.Add(marker);
            subscribeToMarker(marker);
            _deletedMarkers.Remove(marker.ComponentName);
            onMarkerEditingStatusChanged(marker);
        }

        /// <summary>
        /// Replaces the whole marker list instead of appending, and leaves the deleted-marker set
        /// untouched.
        /// </summary>
        public void AddMarkers(IEnumerable<IMarker> markers)
        {
            _markers = markers.ToList();
            Log.Trace($"AddMarkers: Map={Name}, Id={Id}, MarkersCount={_markers.Count}");
            _markers.ForEach(m =>
                {
                    subscribeToMarker(m);
                    onMarkerEditingStatusChanged(m);
                }
            );
        }

        /// <summary>
        /// The status is set while the marker is still subscribed, so if the marker raises
        /// EditingStatusChanged it is forwarded once more before unsubscribing. Returns false,
        /// recording nothing, for a marker not in the list.
        /// </summary>
        public virtual bool RemoveMarker(IMarker marker)
        {
            Log.Debug($"RemoveMarker: Map={Name}, Id={Id}, ComponentName={marker?.ComponentName}");
            bool markerRemoved = _markers.Remove(marker);
            if (markerRemoved)
            {
                marker.EditingStatus = EditingStatus.Changed;
                marker.EditingStatusChanged -= marker_EditingStatusChanged;
                _deletedMarkers.Add(marker.ComponentName);
            }

            return markerRemoved;
        }

        private void updateMarkersCoordinates()
        {
            // If this map is not a GeoMap, coordinates of markers have to be changed
            // because all coordinates in map markers should be relative.
            if (this is not GeoMap)
            {
                // Every marker must be a Marker for this cast. Example: RelativePosition.x 5 on a
                // map with Size.x 20 gives x = 5 / 20 * 2 = 0.5.
                _markers.Cast<Marker>().ForEach(marker =>
                        marker.ChangePosition(new PointF((float)(marker.RelativePosition.x / Size.x * 2), (float)(marker.RelativePosition.y / Size.y * 2)), false)
                );
            }
        }

        /// <summary>
        /// Coordinates are converted first so the converted markers carry the normalized positions.
        /// Every current marker goes into Updated, not only the changed ones.
        /// </summary>
        public Norvivio.Bl.Maps.UpdateMarkers CollectChangedMarkers()
        {
            updateMarkersCoordinates();
            var changeSet = new Norvivio.Bl.Maps.UpdateMarkers();
            changeSet.Updated.Add(_markers.Select(marker => MapBlConverter.Convert(marker) as Norvivio.Bl.Maps.Marker));
            changeSet.Removed.Add(_deletedMarkers);
            changeSet.MapId = Id.ToString();

            Log.Info($"CollectChangedMarkers: Name={Name}, Id={Id}, UpdatedCount={changeSet.Updated.Count}, RemovedCount={changeSet.Removed.Count}");
            return changeSet;
        }

        #endregion

        public int GetMatchedMarkerCount(IEnumerable<string> cameraNames)
        {
            // Counts matches per name and adds them up, so a name listed twice is counted twice:
            // names ["a","a"] with one camera marker "a" give 2.
            return cameraNames.Sum(cameraName => Markers.Count(mrk => mrk is IVideoCameraMarker && mrk.ComponentName == cameraName));
        }

        public IMap Copy()
        {
            // The serialization-based copy does not carry the resource loader, so it is reassigned
            // from this map; children are copied recursively.
            IMap mapCopy = SerializeHelper.DeepCopy(this);
            //copy resource loader
            if (mapCopy.ImageResource != null && ImageResource != null)
            {
                mapCopy.ImageResource.Loader = ImageResource.Loader;
            }
            ChildMaps.ForEach(child => mapCopy.ChildMaps.Add(child.Copy()));
            return mapCopy;
        }

        /// <summary>
        /// Pre-order walk: this map first, then each child's levels in ChildMaps order.
        /// </summary>
        public IEnumerable<IMap> Levels => this.Yield().Concat(ChildMaps.SelectMany(map => map.Levels));

        public void SetMapProvider(string providerId, string mapTypeId)
        {
            ProviderId = providerId;
            MapTypeId = mapTypeId;
            SetModified();
        }

        /// <summary>
        /// Under a GeoMap the given x and y are kept; otherwise the child sits at 0,0. The child is
        /// marked modified only if its RelativePosition actually changes.
        /// </summary>
        public void AddChildMap(Map map, Vector3 relativePosition)
        {
            map.ParentId = Id.ToString();
            ChildMaps.Add(map);
            map.RelativePosition = this is GeoMap
                ? new Vector3(relativePosition.x, relativePosition.y, DEFAULT_LEVEL_HEIGHT)
                : new Vector3(0, 0, DEFAULT_LEVEL_HEIGHT);
            SetModified();
        }

        /// <summary>
        /// Mirror of AddChildMap; here the x/y choice depends on whether this map, not the parent,
        /// is a GeoMap, and only this map is marked modified.
        /// </summary>
        public void AddParentMap(Map parentMap, Vector3 relativePosition)
        {
            parentMap.ChildMaps.Add(this);
            ParentId = parentMap.Id.ToString();
            RelativePosition = this is GeoMap
                ? new Vector3(relativePosition.x, relativePosition.y, DEFAULT_LEVEL_HEIGHT)
                : new Vector3(0, 0, DEFAULT_LEVEL_HEIGHT);
            SetModified();
        }

        /// <summary>
        /// Uses 0.05 per image pixel: an 800 by 600 image gives size 40 by 30. Requires
        /// ImageResource to be set; the Size setter does not mark the map modified.
        /// </summary>
        public void SetDefaultSize()
        {
            Size = new Vector3(
                ImageResource.Width * 0.05,
                ImageResource.Height * 0.05,
                0
            );
        }

        public Vector3 RelativePosition
        {
            get => _relativePosition;
            set
            {
                if (_relativePosition == value)
                {
                    return;
                }
                _relativePosition = value;
                SetModified();
            }
        }

        public double Angle
        {
            get => _angle;
            set
            {
                if (_angle == value)
                {
                    return;
                }
                _angle = value;
                SetModified();
            }
        }

        public bool SetInclineWithChangeBar
        {
            get => _setInclineWithChangeBar;
            set
            {
                if (_setInclineWithChangeBar == value)
                {
                    return;
                }
                _setInclineWithChangeBar = value;
                SetModified();
            }
        }

        public double IconScale
        {
            get => _iconScale;
            set
            {
                // Changes that MathHelper.DoubleEqual treats as equal at precision 4 are ignored
                // and leave the status unchanged.
                if (MathHelper.DoubleEqual(_iconScale, value, 4))
                {
                    return;
                }
                _iconScale = value;
                SetModified();
            }
        }

        /// <summary>
        /// Clears the pending removals and sets the map and all markers back to Unchanged, so the
        /// next CollectChangedMarkers reports no removals.
        /// </summary>
        public void ResetModified()
        {
            _deletedMarkers.Clear();
            EditingStatus = EditingStatus.Unchanged;
            _markers.ForEach(m => m.EditingStatus = EditingStatus.Unchanged);
        }

        protected void SetModified()
        {
            EditingStatus = EditingStatus.Changed;
        }

        private void onEditingStatusChanged()
        {
            this.Call(EditingStatusChanged);
        }

        /// <summary>
        /// Camera viewpoint, size, angle, sharing, map type and icon scale take no part in
        /// equality; ParentId is compared ignoring case.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is not Map map)
            {
                return false;
            }

            return
                map.Id == Id &&
                Equals(map.Name, Name) &&
                Equals(map.ImageResource, ImageResource) &&
                CollectionHelper.CollectionEquals(map.Markers, Markers) &&
                map.Zoom == Zoom &&
                MathHelper.PointEqual(map.Position, Position) &&
                map.ProviderId == ProviderId &&
                string.Equals(map.ParentId, ParentId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Hashes only fields that Equals also compares.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(
                Id,
                Name,
                ImageResource,
                Markers,
                Position,
                Zoom,
                ProviderId);
        }

        /// <summary>
        /// Restores the marker status subscriptions, which deserialization does not rebuild; this
        /// covers copies made by Copy as well.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
            foreach (IMarker marker in _markers)
            {
                subscribeToMarker(marker);
            }
        }

        /// <summary>
        /// A map can become a child of the given map only if it has no parent, the target has no
        /// children, they differ, and no descendant conflicts.
        /// </summary>
        public virtual bool IsEligibleAsChildFor(IMap map)
        {
            return ParentId.IsNullOrEmpty() &&
                map.ChildMaps.IsNullOrEmpty() &&
                map.Id != Id &&
                isValidChildMapsHierarchyForAdding(ChildMaps, map);
        }

        // All children's hierarchy additional check to handle an unreachable code case
        // when a map is added not to the top level parent and can have one more level above
        private bool isValidChildMapsHierarchyForAdding(List<IMap> childMaps, IMap map)
        {
            // Walks every descendant of this map and rejects the addition if any of them is the
            // target's parent, this map itself, or the target.
            return childMaps.IsNullOrEmpty() || childMaps.All(child =>
                child.Id.ToString() != map.ParentId &&
                child.Id != Id &&
                child.Id != map.Id &&
                isValidChildMapsHierarchyForAdding(child.ChildMaps, map)
            );
        }

        /// <summary>
        /// The matches are copied into a list first because RemoveMarker changes _markers, which
        /// cannot be modified while it is being enumerated.
        /// </summary>
        public void ProcessMapRemoved(Guid removedMapId)
        {
            // remove transition markers to removed child maps
            _markers.Where(m => m is TransitionToLinkedMapMarker marker && marker.LinkedMap == removedMapId)
                .ToList()
                .ForEach(m => RemoveMarker(m));
        }

        #endregion

        #region Additional

        private void subscribeToMarker(IMarker marker)
        {
            marker.EditingStatusChanged += marker_EditingStatusChanged;
        }

        private void onMarkerEditingStatusChanged(IMarker marker)
        {
            MarkerEditingStatusChanged.Call(this, marker);
        }

        private void marker_EditingStatusChanged(object sender, EventArgs e)
        {
            // A sender that is not an IMarker is forwarded as null.
            onMarkerEditingStatusChanged(sender as IMarker);
        }

        private void onZoomChanged()
        {
            this.Call(ZoomChanged);
        }

        private void onPositionChanged()
        {
            this.Call(PositionChanged);
        }

        #endregion
    }
}
