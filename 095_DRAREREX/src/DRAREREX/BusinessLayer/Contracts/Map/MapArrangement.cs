/*
 * Keeps the saved map view settings: position, zoom, top viewport position, video transparency per
 * view mode, and display switches. They are persisted through ISerializable. Reading tolerates
 * missing entries by falling back to defaults, and converts version 0 data, where zoom was a float
 * scale, into an integer zoom level. A third constructor copies the settings from
 * Norvivio.Bl.Layout.MapArrangement. Equals compares every setting, with tolerant float and point
 * checks, while GetHashCode mixes only the nullable values and the transparency values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Axiom.Math;
using Norvivio.Bl.Maps;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Сохраняемая конфигурация карты
    /// </summary>
    [Serializable]
    public class MapArrangement : ISerializable
    {
        #region constants

        /// <summary>
        /// Written by GetObjectData, so data saved by this class is read back through the integer
        /// zoom branch of the serialization constructor.
        /// </summary>
        private const int SERIALIZATION_VERSION = 1;

        // service
        private const string ENTRY_VERSION = "MapArrangement.version";

        // global
        private const string ENTRY_ZOOM_POSITION = "zoom_position";
        private const string ENTRY_ZOOM_VALUE = "zoom_value";
        private const string ENTRY_MAP_TOP_VIEWPORT_POSITION = "map_top_viewport_position";
        private const string ENTRY_VIDEO_TRANSPARENCY_COLLECTION = "video_transparency_collection";

        // only layout
        private const string ENTRY_THUMBNAIL_3D_ON = "thumbnail_3d_on";
        private const string ENTRY_LABEL_ON = "label_on";
        private const string ENTRY_BLINK_ON = "blink_on";
        private const string ENTRY_SWITCH_LAYOUTS_ON = "switch_layouts_on";
        private const string ENTRY_TOP_VIEW_ON = "top_view_on";
        private const string ENTRY_SHOW_OFFLINE_CAMERAS = "show_offline_cameras";

        #endregion

        #region Property

        public PointF? Position { get; set; }

        public int? Zoom { get; set; }

        public bool IsThumbnail3dOn { get; set; }

        public bool IsLabelOn { get; set; }

        public bool IsBlinkOn { get; set; }

        public bool IsSwitchLayoutsOn { get; set; }

        public bool IsTopViewOn { get; set; }

        public bool ShowOfflineCameras { get; set; }

        public float? MapTopViewportPosition { get; set; }

        private IDictionary<MapViewMode, float> _videoTransparencyCollection;
        public IDictionary<MapViewMode, float> VideoTransparencyCollection => _videoTransparencyCollection;

        #endregion

        #region Constructor

        public MapArrangement()
        {
            _videoTransparencyCollection = new SortedList<MapViewMode, float>();
        }

        public MapArrangement(SerializationInfo info, StreamingContext context)
        {
            if (info != null)
            {
                // Compatibility
                var version = info.TryGetValue<int>(ENTRY_VERSION);
                // Version 0 stored zoom as a float scale starting at 1. Values below 1 or missing
                // leave Zoom null. Otherwise (value - 1) / 3 is scaled by the default provider's
                // zoom span and rounded. For example, with a span of 18, value 2.5 gives 1.5 / 3 *
                // 18 = 9. The result is not offset by MinZoom.
                if (version == 0)
                {
                    var value = info.TryGetValue<float?>(ENTRY_ZOOM_VALUE);
                    if (value.HasValue && MathHelper.FloatCompare(value.Value, 1) >= 0)
                    {
                        var selectedMapType = MapProviderDescriptor.Default;
                        var zoomLevel = selectedMapType.MaxZoom - selectedMapType.MinZoom;
                        Zoom = (int)Math.Round((value.Value - 1) / 3d * zoomLevel);
                    }
                }
                else
                {
                    // Any version other than 0 holds the zoom level directly as a nullable int.
                    Zoom = info.TryGetValue<int?>(ENTRY_ZOOM_VALUE);
                }

                Position = info.TryGetValue<PointF?>(ENTRY_ZOOM_POSITION);
                // Entries missing from older data take these defaults: thumbnails, labels and
                // blinking on; layout switching, offline cameras and top view off.
                IsThumbnail3dOn = info.TryGetValue(ENTRY_THUMBNAIL_3D_ON, true);
                IsLabelOn = info.TryGetValue(ENTRY_LABEL_ON, true);
                IsBlinkOn = info.TryGetValue(ENTRY_BLINK_ON, true);
                IsSwitchLayoutsOn = info.TryGetValue(ENTRY_SWITCH_LAYOUTS_ON, false);
                ShowOfflineCameras = info.TryGetValue(ENTRY_SHOW_OFFLINE_CAMERAS, false);
                IsTopViewOn = info.TryGetValue(ENTRY_TOP_VIEW_ON, false);
                
                MapTopViewportPosition = info.TryGetValue<float?>(ENTRY_MAP_TOP_VIEWPORT_POSITION);
                
                // A missing collection becomes an empty SortedList, so later lookups and Count
                // need no null check once info was given.
                _videoTransparencyCollection = info.TryGetValue<IDictionary<MapViewMode, float>>(
                                                   ENTRY_VIDEO_TRANSPARENCY_COLLECTION) ??
                                               new SortedList<MapViewMode, float>();
            }
        }

        public MapArrangement(Norvivio.Bl.Layout.MapArrangement other)
        {
            // Keys are cast to MapViewMode and values to float. A null source collection yields an
            // empty dictionary.
            var transparencyCollection = other.VideoTransparencyCollection?.ToDictionary(p => (MapViewMode) p.Key,
                                             p => (float) p.Value) ??
                                         new Dictionary<MapViewMode, float>();

            Zoom = other.ZoomValue;
            // A null source position becomes a default Norvivio point, so Position always has a
            // value after this constructor.
            Position = (PointF)(other.ZoomPosition ?? new Norvivio.Bl.Primitive.Point());
            IsLabelOn = other.IsLabelOn;
            IsBlinkOn = other.IsBlinkOn;
            IsThumbnail3dOn = other.IsThumbnail3DOn;
            IsTopViewOn = other.IsTopViewOn;
            ShowOfflineCameras = other.ShowOfflineCameras;
            IsSwitchLayoutsOn = other.IsSwitchLayoutsOn;
            MapTopViewportPosition = (float)other.MapTopViewportPosition;
            // Copied into a SortedList, which keeps entries ordered by view mode.
            _videoTransparencyCollection = new SortedList<MapViewMode, float>(transparencyCollection);
        }

        #endregion

        #region Public

        /// <summary>
        /// Every entry is written each time, nulls included, so reading never has to fall back on
        /// defaults for data saved here.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ENTRY_VERSION, SERIALIZATION_VERSION);
            info.AddValue(ENTRY_ZOOM_POSITION, Position);
            info.AddValue(ENTRY_ZOOM_VALUE, Zoom);
            info.AddValue(ENTRY_MAP_TOP_VIEWPORT_POSITION, MapTopViewportPosition);
            // Declared as IDictionary so that it matches the type the serialization constructor
            // asks for when reading.
            info.AddValue(ENTRY_VIDEO_TRANSPARENCY_COLLECTION, _videoTransparencyCollection,
                typeof(IDictionary<MapViewMode, float>));
            info.AddValue(ENTRY_THUMBNAIL_3D_ON, IsThumbnail3dOn);
            info.AddValue(ENTRY_LABEL_ON, IsLabelOn);
            info.AddValue(ENTRY_BLINK_ON, IsBlinkOn);
            info.AddValue(ENTRY_SWITCH_LAYOUTS_ON, IsSwitchLayoutsOn);
            info.AddValue(ENTRY_TOP_VIEW_ON, IsTopViewOn);
            info.AddValue(ENTRY_SHOW_OFFLINE_CAMERAS, ShowOfflineCameras);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Requires the exact same runtime type, so a derived instance never equals a base one,
            // then defers to the field-by-field protected Equals.
            return obj.GetType() == GetType() && Equals((MapArrangement) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The boolean switches and the transparency keys are left out, so the hash stays
                // consistent with Equals, which compares more fields than the hash uses.
                int hashCode = Position.GetHashCode();
                hashCode = (hashCode*397) ^ Zoom.GetHashCode();
                hashCode = (hashCode*397) ^ MapTopViewportPosition.GetHashCode();
                foreach (var pair in _videoTransparencyCollection)
                    hashCode = hashCode * 397 ^ pair.Value.GetHashCode();

                return hashCode;
            }
        }

        /// <summary>
        /// The transparency collection is copied into a new Dictionary, so changing the clone's
        /// values does not touch this instance.
        /// </summary>
        public MapArrangement Clone()
        {
            return new MapArrangement
            {
                Position = Position,
                Zoom = Zoom,
                MapTopViewportPosition = MapTopViewportPosition,
                _videoTransparencyCollection = new Dictionary<MapViewMode, float>(VideoTransparencyCollection),
                IsThumbnail3dOn = IsThumbnail3dOn,
                IsLabelOn = IsLabelOn,
                IsBlinkOn = IsBlinkOn,
                IsSwitchLayoutsOn = IsSwitchLayoutsOn,
                IsTopViewOn = IsTopViewOn,
                ShowOfflineCameras = ShowOfflineCameras
            };
        }

        /// <summary>
        /// The boolean switches are ignored here: an arrangement with only switches set counts as
        /// having no value.
        /// </summary>
        public bool HasSomeValue()
        {
            return Position.HasValue || Zoom.HasValue || MapTopViewportPosition.HasValue || _videoTransparencyCollection.Count != 0;
        }

        #endregion

        #region Operators

        public static bool operator ==(MapArrangement first, MapArrangement second)
        {
            // The static object.Equals handles null on either side before calling the override, so
            // comparing with null does not throw.
            return Equals(first, second);
        }

        public static bool operator !=(MapArrangement first, MapArrangement second)
        {
            return !Equals(first, second);
        }

        #endregion Operators

        protected bool Equals(MapArrangement other)
        {
            // Each nullable pair matches when both are null, or when both have values that
            // MathHelper reports equal; a value on one side and null on the other fails. Zoom
            // integers are compared through FloatEqual as well.
            return  ((MapTopViewportPosition.HasValue && other.MapTopViewportPosition.HasValue && MathHelper.FloatEqual(MapTopViewportPosition.Value, other.MapTopViewportPosition.Value)) || 
                    (!MapTopViewportPosition.HasValue && !other.MapTopViewportPosition.HasValue)) &&
                    ((Zoom.HasValue && other.Zoom.HasValue && MathHelper.FloatEqual(Zoom.Value, other.Zoom.Value)) ||
                    (!Zoom.HasValue && !other.Zoom.HasValue)) &&
                    ((Position.HasValue && other.Position.HasValue && MathHelper.PointEqual(Position.Value, other.Position.Value)) ||
                    (!Position.HasValue && !other.Position.HasValue)) &&
                    _videoTransparencyCollection.CollectionEquals(other._videoTransparencyCollection) &&
                    IsBlinkOn == other.IsBlinkOn && IsLabelOn == other.IsLabelOn &&
                    IsThumbnail3dOn == other.IsThumbnail3dOn &&
                    IsSwitchLayoutsOn == other.IsSwitchLayoutsOn &&
                    IsTopViewOn == other.IsTopViewOn &&
                    ShowOfflineCameras == other.ShowOfflineCameras;
        }
        
        /// <summary>
        /// Reports whether a transparency was stored for the mode; when none is stored, the out
        /// value is 1 and the result is false.
        /// </summary>
        public bool TryGetVideoTransparency(MapViewMode mapViewMode, out float videoTransparency)
        {
            float value;
            if (_videoTransparencyCollection.TryGetValue(mapViewMode, out value))
            {
                videoTransparency = value;
                return true;
            }
            else
                videoTransparency = 1;
            return false;
        }

        public void SetVideoTransparency(MapViewMode mapViewMode, float videoTransparency)
        {
            // The indexer adds a missing mode or overwrites an existing one.
            _videoTransparencyCollection[mapViewMode] = videoTransparency;
        }
    }
}
