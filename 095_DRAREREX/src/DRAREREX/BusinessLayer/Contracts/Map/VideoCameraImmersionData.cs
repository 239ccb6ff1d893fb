/*
 * Serializable immersion setup for a video camera: a sequence of point links plus an optional map
 * position and zoom. The Serialize override stores all three. IsCompleteLinkList decides whether
 * the links are usable. Equals ignores link order and compares positions through PointEqual.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    [Serializable]
    public class VideoCameraImmersionData : SerializableObject2, IEquatable<VideoCameraImmersionData>
    {
        /// <summary>
        /// Keys come from nameof, so renaming a property also changes its stored key, and data
        /// saved under the old name will no longer match.
        /// </summary>
        private const string ENTRY_MAP_ZOOM = nameof(MapZoom);
        private const string ENTRY_MAP_POSITION = nameof(MapPosition);
        private const string ENTRY_LINKS = nameof(Links);

        public const int REQUIRED_LINKS_COUNT = 6;

        public VideoCameraImmersionData()
        {}

        /// <summary>
        /// Chains to the empty constructor, then stores the arguments as given. Null is accepted
        /// for any of them.
        /// </summary>
        public VideoCameraImmersionData(IEnumerable<ImmersionModePointsLink> links, PointF? mapPosition, int? mapZoom)
            : this()
        {
            Links = links;
            MapPosition = mapPosition;
            MapZoom = mapZoom;
        }

        #region Serialization

        public VideoCameraImmersionData(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        /// <summary>
        /// Base first, then links, position and zoom, each SerializeProperty result assigned back
        /// to its property.
        /// </summary>
        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            Links = info.SerializeProperty(ENTRY_LINKS, Links);
            MapPosition = info.SerializeProperty(ENTRY_MAP_POSITION, MapPosition);
            MapZoom = info.SerializeProperty(ENTRY_MAP_ZOOM, MapZoom);
        }

        #endregion

        /// <summary>
        /// Link pair list to build immersion base
        /// </summary>
        /// <remarks>Should count six links</remarks>
        public IEnumerable<ImmersionModePointsLink> Links { get; set; }
        /// <summary>
        /// Map position in percents
        /// </summary>
        public PointF? MapPosition { get; set; }
        /// <summary>
        /// Map zoom
        /// </summary>
        public int? MapZoom { get; set; }

        /// <summary>
        /// Indicates whether defines big enough link list
        /// </summary>
        public bool IsCompleteLinkList => Links != null && Links.Count() >= REQUIRED_LINKS_COUNT
                                        && Links.All(l => l.IsComplete);

        /// <summary>
        /// Checks the objects for equality
        /// </summary>
        /// <param name="other">Object to be compared</param>
        /// <remarks>Points and links order doesn't mater.</remarks>
        public bool Equals(VideoCameraImmersionData other)
        {
            // Nullable zoom uses lifted ==, so two nulls are equal and null against 3 is not.
            return positionEqual(MapPosition, other.MapPosition)
                && MapZoom == other.MapZoom
                && Links.CollectionEqualsWithoutOrder(other.Links);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(MapPosition, MapZoom, Links);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads "exactly equal (both null included)
        /// or both present and PointEqual". For example, null and (1,2) is false, and two nulls is
        /// true.
        /// </summary>
        static bool positionEqual(PointF? first, PointF? second)
        {
            return first == second 
                || first != null && second != null && first.Value.PointEqual(second.Value);
        }

        
    }


}
