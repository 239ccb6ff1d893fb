using System;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Metadata;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Map's tracking object marker.
    /// </summary>
    [Serializable]
    public class TrackingObjectMarker : Marker, ITrackingObjectMarker, IEquatable<TrackingObjectMarker>
    {
        /// <summary>
        /// Map marker type name prefix.
        /// </summary>
        public const string MARKER_TYPE_NAME = "TrackingObject";

        private const string ENTRY_OBJECT_ID = "object_id";
        private const string ENTRY_OBJECT_TYPE = "object_type";
        private const string ENTRY_NUM = "num";
        private const string ENTRY_MAP_ID = "map_id";

        /// <summary>
        /// ComponentName is built from MapId and ObjectId, so two markers for the same object on
        /// the same map get the same name.
        /// </summary>
        public TrackingObjectMarker(string objectId, ObjectType objectType, int num, Guid mapId, PointF position) : base(position)
        {
            ObjectId = objectId;
            ObjectType = objectType;
            Num = num;
            MapId = mapId;
            ComponentName = composeName();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TrackingObjectMarker"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="info"/> parameter is <c>null</c>.</exception>
        public TrackingObjectMarker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the tracking object id.
        /// </summary>
        public string ObjectId { get; private set; }

        /// <summary>
        /// Gets the object type of marker.
        /// </summary>
        public ObjectType ObjectType { get; private set; }

        /// <summary>
        /// Gets the tracking object number.
        /// </summary>
        public int Num { get; private set; }

        /// <summary>
        /// Gets the map id the marker belongs to.
        /// </summary>
        public Guid MapId { get; private set; }
        
        public override bool DisplayTitle
        {
            // Tracking markers always show their title; assigning a value has no effect.
            get { return true; }
            set { }
        }

        /// <summary>
        /// Matches on ObjectId and MapId only, the same fields that form ComponentName; Num,
        /// ObjectType and position are ignored.
        /// </summary>
        public bool Equals(TrackingObjectMarker other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return ObjectId == other.ObjectId
                && MapId == other.MapId;
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            ObjectId = info.SerializeProperty(ENTRY_OBJECT_ID, ObjectId);
            ObjectType = info.SerializeProperty(ENTRY_OBJECT_TYPE, ObjectType);
            Num = info.SerializeProperty(ENTRY_NUM, Num);
            MapId = info.SerializeProperty(ENTRY_MAP_ID, MapId);
        }

        private string composeName()
        {
            // Example: MapId 1b2c…, ObjectId "42" gives "TrackingObject/Map.1b2c…/42".
            return $"{MARKER_TYPE_NAME}/Map.{MapId}/{ObjectId}";
        }
    }
}
