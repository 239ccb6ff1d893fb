using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// Map's cluster marker.
    /// </summary>
    [Serializable]
    public class ClusterMarker : Marker, IClusterMarker, IEquatable<ClusterMarker>
    {
        /// <summary>
        /// Map marker type name prefix.
        /// </summary>
        public const string MARKER_TYPE_NAME = "MarkerCluster";

        private const string ENTRY_CLUSTER_ID = "cluster_id";
        private const string ENTRY_MARKERS = "markers";

        /// <summary>
        /// Names are compared ignoring case, so names that differ only in case count once.
        /// </summary>
        private HashSet<string> _markers;

        /// <summary>
        /// Initializes a new instance of the <see cref="ClusterMarker"/> class.
        /// </summary>
        /// <param name="clusterId">The cluster id.</param>
        /// <param name="position">The cluster center position.</param>
        /// <param name="markers">The marker list of cluster.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="markers"/> parameter is <c>null</c>.</exception>
        public ClusterMarker(int clusterId, PointF position, IEnumerable<string> markers) : base(position)
        {
            ClusterId = clusterId;
            // A null markers argument throws ArgumentNullException here.
            _markers = new HashSet<string>(markers, StringComparer.OrdinalIgnoreCase);
            // The name is computed from the deduplicated set, so duplicate inputs produce the same
            // name as a single copy.
            ComponentName = composeName(clusterId, _markers);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClusterMarker"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="info"/> parameter is <c>null</c>.</exception>
        public ClusterMarker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the cluster id.
        /// </summary>
        public int ClusterId { get; private set; }

        /// <summary>
        /// Counts distinct names ignoring case, for example {"A","a","B"} gives 2.
        /// </summary>
        public int TotalCount
        {
            get { return _markers.Count; }
        }

        /// <summary>
        /// Determines whether specified marker is in the cluster.
        /// </summary>
        /// <param name="componentName">The marker component name.</param>
        /// <returns><c>true</c> if marker is in the cluster, otherwise <c>false</c>.</returns>
        public bool ContainsMarker(string componentName)
        {
            return _markers.Contains(componentName);
        }

        public bool Equals(ClusterMarker other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Equal counts plus no element of this set missing from the other mean both sets hold
            // the same names, ignoring case and order.
            return ClusterId == other.ClusterId
                && TotalCount == other.TotalCount
                && !_markers.Except(other._markers, StringComparer.OrdinalIgnoreCase).Any();
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            ClusterId = info.SerializeProperty(ENTRY_CLUSTER_ID, ClusterId);
            // The names are stored as an array; on load the set is built again with its
            // case-insensitive comparer.
            var markers = _markers?.ToArray();
            info.Serialize(ENTRY_MARKERS, ref markers, () => new string[] { });
            if (!info.IsSaving)
                _markers = new HashSet<string>(markers, StringComparer.OrdinalIgnoreCase);
        }

        private static string composeName(int clusterId, IEnumerable<string> markers)
        {
            // The hash follows the set's enumeration order, so equal clusters are not guaranteed
            // to get the same name.
            var hash = HashCodeUtility.GetHashForObjects(markers);
            return $"{MARKER_TYPE_NAME}.{clusterId}/{hash}";
        }
    }
}
