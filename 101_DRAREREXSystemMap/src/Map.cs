/*
 * Holds one map's data (name, image resource, markers, view position and zoom, provider id and
 * sharing) and tracks whether it differs from a saved base state. Setters for name, image,
 * provider and sharing, and adding or removing a marker, mark the map Changed. Position and zoom
 * only raise their own events and are not part of the base state. SetAsBaseState takes a snapshot
 * and marks the map Unchanged, and Revert restores that snapshot. Each marker's status changes are
 * merged into the map's status through a subscription. Markers read during deserialization are
 * held back until OnDeserialization, which attaches them and makes the loaded data the base state.
 */
namespace DRAREREX.System.Map
{
    #region namespaces

    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using DRAREREX.BusinessLayer.Contracts.Map;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    #endregion

    /// <summary>
    /// Contains the map's data.
    /// </summary>
    /// <remarks>
    /// If you add new fields here or change the structure, make sure the serialization remains backwards compatible.
    /// </remarks>
    [Serializable]
    public class Map : SerializableObject, IMap, ISupportEditingStatus, IDeserializationCallback
    {
        /// <summary>
        /// Returned by GetSerializationVersion. The deserialization constructor checks the read
        /// Version against 0 to decide whether position, zoom and provider entries exist.
        /// </summary>
        private const int SERIALIZATION_VERSION = 2;

        /// <summary>
        /// These keys are shared by GetObjectData and the deserialization constructor. Renaming one
        /// would stop maps stored under the old key from being read back.
        /// </summary>
        private const string ENTRY_ID = "id";
        private const string ENTRY_NAME = "name";
        private const string ENTRY_IMAGE = "image";
        private const string ENTRY_MARKERS = "markers";
        private const string ENTRY_POSITION = "position";
        private const string ENTRY_ZOOM = "zoom";
        private const string ENTRY_PROVIDER = "provider";
        private const string ENTRY_SHARING = "sharing";

        // The data we keep for resetting the editing status.
        private IList<IMarker> _initialMarkers;  
        // The current data.
        private List<IMarker> _markers;
        // The deserialized markers. They need to be handled in On-Deserialization.
        private IList<IMarker> _deserializedMarkers;

        /// <summary>
        /// Changed only through the EditingStatus setter, so EditingStatusChanged fires on every
        /// real transition.
        /// </summary>
        private EditingStatus _editingStatus;

        private string _initialName;
        private string _currentName;
        /// <summary>
        /// A stream whose version is 0 never sets ProviderId, so it keeps this default.
        /// </summary>
        private Guid _providerId = MapProviderDescriptor.Default.Id;
        private IMapImageResource _imageResource;
        private IMapImageResource _initialImageResource;
        private Guid _initialProviderId;
        private PointF _position;
        private int _zoom;
        private MapSharing _mapSharing;
        private MapSharing _initialMapSharing;
        
        /// <summary>
        /// Event that is raised when the zoom factor changes.
        /// </summary>
        public event EventHandler ZoomChanged;

        /// <summary>
        /// Event that is raised when the position changes.
        /// </summary>
        public event EventHandler PositionChanged;
        

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="Map"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public Map(Guid id)
        {
            Id = id;
            _markers = new List<IMarker>();
            _initialMarkers = new List<IMarker>();

            // A new map starts private to the current user. The base sharing value is set to the
            // same value, so Revert on a new map keeps it.
            _mapSharing = new MapSharing {Kind = MapSharingKind.PrivateForCurrentUser};
            _initialMapSharing = _mapSharing;

            // A freshly created map counts as unsaved until SetAsBaseState runs.
            SetModified();
        }

        /// <summary>
        /// Constructs a map from the serialization info.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected Map(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            Id = info.TryGetValue<Guid>(ENTRY_ID);
            // These setters call SetModified, so the map is Changed here until OnDeserialization
            // calls SetAsBaseState.
            Name = info.TryGetValue<string>(ENTRY_NAME);
            ImageResource = info.TryGetValue<IMapImageResource>(ENTRY_IMAGE);

            // Version-0 streams carry no position, zoom or provider entries. Those fields keep
            // their defaults: position and zoom are zero, and the provider is the default id.
            if (Version > 0)
            {
                Position = info.TryGetValue<PointF>(ENTRY_POSITION);
                Zoom = info.TryGetValue<int>(ENTRY_ZOOM);
                ProviderId = info.TryGetValue<Guid>(ENTRY_PROVIDER);
            }

            // The second argument is the sharing used when the stream carries no sharing entry.
            Sharing = info.TryGetValue(ENTRY_SHARING, new MapSharing {Kind = MapSharingKind.PrivateForCurrentUser});

            // The reading is delayed here, because the deserialization process is not complete yet here.
            _deserializedMarkers = info.TryGetValue(ENTRY_MARKERS, () => (IList<IMarker>)new List<IMarker>());
            // The deserialized markers are added to this fresh list in OnDeserialization.
            _markers = new List<IMarker>();
        }

        /// <summary>
        /// Gets the serialization version.
        /// </summary>
        /// <returns></returns>
        protected override int GetSerializationVersion()
        {
            return SERIALIZATION_VERSION;
        }

        /// <summary>
        /// Gets the old version from the specified serialization information.
        /// </summary>
        protected override int GetOldVersionFrom(SerializationInfo info)
        {
            // Reads the version stored under the key "Map.version".
            return info.TryGetValue<int>("Map.version");
        }

        /// <summary>
        /// Gets the copy of this instance.
        /// </summary>
        public IMap Copy()
        {
            // Makes a deep copy through serialization. The copy is therefore built by the
            // deserialization constructor and OnDeserialization, so it starts with its own base
            // state.
            IMap map = (IMap)SerializeHelper.DeepCopy(this);
            if (map.ImageResource != null && ImageResource != null)
            {
                // The copy's image resource is given this instance's loader, so both load the
                // image the same way.
                map.ImageResource.Loader = ImageResource.Loader;
            }
            return map;
        }

        #endregion

        #region Status and Saving Support

        /// <summary>
        /// Gets or sets a value indicating whether this instance has unsaved changes.
        /// </summary>
        public EditingStatus EditingStatus
        {
            get { return _editingStatus; }
            set
            {
                // Assigning the same status again raises no event.
                if (_editingStatus != value)
                {
                    _editingStatus = value;
                    onEditingStatusChanged();
                }
            }
        }

        #endregion

        #region ISupportEditingStatus Members

        public event EventHandler EditingStatusChanged;

        #endregion

        #region Public Members

        public Guid Id { get; private set; }

        public string Name
        {
            get
            {
                return _currentName;
            }
            set
            {
                // The static object.Equals handles null on either side, and for strings it
                // compares contents.
                if (!Equals(_currentName, value))
                {
                    _currentName = value;
                    SetModified();
                }
            }
        }

        public IMapImageResource ImageResource
        {
            get
            {
                return _imageResource;
            }
            set
            {
                if (!Equals(_imageResource, value))
                {
                    _imageResource = value;
                    SetModified();
                }
            }
        }

        /// <summary>
        /// Adds a marker.
        /// </summary>
        public virtual void AddMarker(IMarker marker)
        {
            _markers.Add(marker);
            // The subscription lets a change inside the marker change the map's status as well.
            subscribeToMarker(marker);
            SetModified();
        }

        /// <summary>
        /// Removes a marker.
        /// </summary>
        public virtual bool RemoveMarker(IMarker marker)
        {
            // If the marker is not in the list, false is returned and the status is left
            // untouched.
            bool removed = _markers.Remove(marker);

            if (removed)
            {
                SetModified();
            }

            return removed;
        }

        /// <summary>
        /// Exposes the live list, so it reflects Revert, which swaps in a new list.
        /// </summary>
        public IEnumerable<IMarker> Markers { get { return _markers; } }

        public PointF Position
        {
            get { return _position; }
            set
            {
                // Position changes raise PositionChanged but never mark the map as modified.
                if (_position != value)
                {
                    _position = value;
                    onPositionChanged();
                }
            }
        }

        public int Zoom
        {
            get
            {
                return _zoom;
            }
            set
            {
                // Zoom changes raise ZoomChanged but never mark the map as modified.
                if (_zoom != value)
                {
                    _zoom = value;
                    onZoomChanged();
                }
            }
        }

        public Guid ProviderId
        {
            get { return _providerId; }
            set 
            {
                if (!Equals(_providerId, value))
                {
                    _providerId = value;
                    SetModified();
                }
            }
        }

        public virtual void SetAsBaseState()
        {
            _initialName = Name;
            // The snapshot is a new list holding the same marker objects. Later adds and removes
            // on _markers leave it unchanged.
            _initialMarkers = Markers.ToList();
            // A deep copy is stored, so changes to the current resource object cannot alter the
            // snapshot.
            _initialImageResource = copyImageResource(ImageResource);
            _initialProviderId = ProviderId;
            _initialMapSharing = Sharing;

            foreach (IMarker marker in Markers)
            {
                // Each marker keeps its own base state, so Revert can restore marker contents as
                // well as list membership.
                marker.SetAsBaseState();
            }

            // Runs last, so the map ends Unchanged whatever status the markers' events merged in
            // during the loop.
            ResetModified();
        }

        /// <summary>
        /// Restores name, markers, image, provider and sharing from the last SetAsBaseState;
        /// position and zoom are not changed. On a deserialized map this relies on
        /// OnDeserialization having run, because _initialMarkers is set only by SetAsBaseState.
        /// </summary>
        public virtual void Revert()
        {
            // Fields are written directly, bypassing the setters, so no SetModified call
            // interleaves before the final reset.
            _currentName = _initialName;
            // Copying the list keeps the snapshot intact for later reverts.
            _markers = _initialMarkers.ToList();

            // The current loader is carried over to the fresh copy of the base image, so image
            // loading keeps working after a revert.
            var loader = _imageResource != null ? _imageResource.Loader : null;
            _imageResource = copyImageResource(_initialImageResource);
            if (_imageResource != null)
            {
                _imageResource.Loader = loader;
            }
            _providerId = _initialProviderId;
            _mapSharing = _initialMapSharing;

            foreach (var marker in _markers)
            {
                marker.Revert();
            }

            ResetModified();
        }

        public int GetMatchedMarkerCount(IEnumerable<string> cameraNames)
        {
            // For each camera name, counts the video camera markers with that component name, then
            // adds the counts. Example: names A, B and A with one camera marker named A give 1 + 0
            // + 1 = 2. An empty name list gives 0.
            return cameraNames.Sum(cameraName =>
                Markers.Count(mrk => mrk is IVideoCameraMarker && mrk.ComponentName == cameraName));
        }

        /// <summary>
        /// Gets the name of the initial image resource if it is not the default one and has been replaced;
        /// otherwise null.
        /// </summary>
        public string ReplacedImageResourceName
        {
            get
            {
                // Example: the base image is a non-default "plan" and the current one is named
                // "other" or is null, so "plan" is returned. With the same name, or a default base
                // image, null is returned.
                if (_initialImageResource != null
                    && !_initialImageResource.IsDefault
                    && (_imageResource == null || _imageResource.Name != _initialImageResource.Name))
                {
                    return _initialImageResource.Name;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the sharing.
        /// </summary>
        /// <value>The sharing.</value>
        public MapSharing Sharing
        {
            get
            {
                return _mapSharing;
            }
            set
            {
                if (_mapSharing != value)
                {
                    _mapSharing = value;
                    SetModified();
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Replaces the reference to the obsolete provider, both in the current and in the base state,
        /// without changing the editing status.
        /// </summary>
        public void ReplaceObsoleteProviderId(Guid newId)
        {
            // Both current and base ids are set, so a later Revert keeps the new id. The setter is
            // bypassed, so the status is not changed.
            _providerId = newId;
            _initialProviderId = newId;
        }

        #endregion

        #region Protected Members

        protected void ResetModified()
        {
            EditingStatus = EditingStatus.Unchanged;
        }


        protected void SetModified()
        {
            EditingStatus = EditingStatus.Changed;
        }

        #endregion

        #region Serialization Support

        private void onEditingStatusChanged()
        {
            // Copying the delegate to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            var editingStatusChanged = EditingStatusChanged;
            if (editingStatusChanged != null)
            {
                editingStatusChanged(this, EventArgs.Empty);
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ENTRY_ID, Id, typeof(Guid));
            info.AddValue(ENTRY_NAME, Name);
            // The image is recorded with the declared type MapImageResource.
            info.AddValue(ENTRY_IMAGE, ImageResource, typeof(MapImageResource));
            // Markers are written as a list copy, which the deserialization constructor reads back
            // into _deserializedMarkers.
            info.AddValue(ENTRY_MARKERS, Markers.ToList(), typeof(IList<IMarker>));
            info.AddValue(ENTRY_POSITION, Position, typeof(PointF));
            info.AddValue(ENTRY_ZOOM, Zoom);
            info.AddValue(ENTRY_PROVIDER, ProviderId);
            info.AddValue(ENTRY_SHARING, Sharing);
        }

        public override bool Equals(object obj)
        {
            var map = obj as IMap;

            if (map == null)
            {
                return false;
            }

            // Compares id and content fields one by one, using PointEqual for positions. Sharing
            // does not take part in the comparison.
            return map.Id == Id &&
                   Equals(map.Name, Name) &&
                   Equals(map.ImageResource, ImageResource) &&
                   map.Markers.CollectionEquals(Markers) &&
                   map.Zoom == Zoom &&
                   MathHelper.PointEqual(map.Position, Position) &&
                   map.ProviderId == ProviderId;
        }

        public override int GetHashCode()
        {
            // Combines the same fields that Equals compares.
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
        /// Gets called when deserialization is complete.
        /// Sets the initial status for a newly loaded map.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public virtual void OnDeserialization(object sender)
        {
            // Runs after the whole object graph is deserialized, so the marker objects are
            // complete when they are attached.
            _markers.AddRange(_deserializedMarkers);
            
            // We can release this dummy field.
            _deserializedMarkers = null;

            foreach (IMarker marker in _markers)
            {
                // Deserialized markers are subscribed here rather than through AddMarker, which
                // would mark the map Changed.
                subscribeToMarker(marker);
            }

            // Makes the loaded data the base state and resets the status that the constructor's
            // setters set to Changed.
            SetAsBaseState();
        }

        #endregion


        #region Private methods

        private void subscribeToMarker(IMarker marker)
        {
            // Subscribe to the marker's editing status.
            ((ISupportEditingStatus)marker).EditingStatusChanged += marker_EditingStatusChanged;
        }

        private void marker_EditingStatusChanged(object sender, EventArgs e)
        {
            IMarker marker = sender as IMarker;

            // Senders that are not markers are ignored.
            if (marker != null)
            {
                // The map's current status is combined with the sender marker's status through
                // Merge, and the result goes through the setter.
                EditingStatus = EditingStatus.Merge(((ISupportEditingStatus)marker).EditingStatus);
            }
        }

        private void onZoomChanged()
        {
            var zoomChanged = ZoomChanged;
            if (zoomChanged != null)
            {
                zoomChanged(this, EventArgs.Empty);
            }
        }

        private void onPositionChanged()
        {
            var positionChanged = PositionChanged;
            if (positionChanged != null)
            {
                positionChanged(this, EventArgs.Empty);
            }
        }

        private IMapImageResource copyImageResource(IMapImageResource imageResource)
        {
            // A null resource stays null; any other is deep-copied, so the returned object is not
            // shared with the caller.
            return imageResource == null ? null : SerializeHelper.DeepCopy(imageResource);
        }
        #endregion
    }
}
