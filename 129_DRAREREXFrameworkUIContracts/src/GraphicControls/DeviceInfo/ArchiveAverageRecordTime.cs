/*
 * Mutable record of one archive's name, display name, colour, record time, depth and time border,
 * compared by value over all six properties.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public class ArchiveAverageRecordTime : IEquatable<ArchiveAverageRecordTime>
    {
        public string ArchiveName { get; set; }
        public string ArchiveDisplayName { get; set; }
        public Color ArchiveColor { get; set; }
        public long RecordTime { get; set; }
        public long ArchiveDepth { get; set; }
        public TimeRange ArchiveBorder { get; set; }

        /// <summary>
        /// The hash covers the same six properties that Equals compares, so equal objects hash
        /// alike. Since every property is settable, the hash changes whenever any property changes.
        /// </summary>
        public override int GetHashCode() => 
            HashCodeUtility.GetHashForObjects(ArchiveName, ArchiveColor, ArchiveDepth, RecordTime, ArchiveBorder, ArchiveDisplayName);

        public bool Equals(ArchiveAverageRecordTime other)
        {
            if (ReferenceEquals(null, other))
                return false;

            return string.Equals(ArchiveName, other.ArchiveName) && Equals(ArchiveColor, other.ArchiveColor) &&
                   Equals(ArchiveDepth, other.ArchiveDepth) && Equals(RecordTime, other.RecordTime) && Equals(ArchiveBorder, other.ArchiveBorder) &&
                   string.Equals(ArchiveDisplayName, other.ArchiveDisplayName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact-type check stops a derived instance from comparing equal to a base
            // instance through this overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((ArchiveAverageRecordTime)obj);
        }
    }
}
