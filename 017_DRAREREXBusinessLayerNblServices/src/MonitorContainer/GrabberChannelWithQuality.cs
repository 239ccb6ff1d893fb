/*
 * Pairs a grabber channel with a stream access point and a resolution, and gives the pair value
 * equality over those three. This lets it serve as a dictionary key or be compared for changes. A
 * null channel is allowed and only logged at debug level.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.MonitorContainer
{
    public class GrabberChannelWithQuality : IEquatable<GrabberChannelWithQuality>
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<GrabberChannelWithQuality>();

        public IGrabberChannel GrabberChannel { get; }
        public string StreamAccessPoint { get; }
        public CameraStreamResolution StreamResolution { get; }

        public GrabberChannelWithQuality(IGrabberChannel grabberChannel, string streamAccessPoint,
            CameraStreamResolution streamResolution)
        {
            if (grabberChannel == null)
            {
                Log.Debug("GrabberChannel is null.");
            }
            GrabberChannel = grabberChannel;
            StreamAccessPoint = streamAccessPoint;
            StreamResolution = streamResolution;
        }

        public bool Equals(GrabberChannelWithQuality other)
        {
            // The channel is compared through its interface type, which is reference equality; the
            // access point uses ordinal string comparison.
            if (other == null || GrabberChannel != other.GrabberChannel || StreamAccessPoint != other.StreamAccessPoint ||
                StreamResolution != other.StreamResolution)
            {
                return false;
            }
            return true;
        }

        public static bool operator !=(GrabberChannelWithQuality first, GrabberChannelWithQuality second)
        {
            // Uses the static object.Equals: two nulls are equal, one null is not, and otherwise
            // the virtual Equals(object) below decides.
            return !Equals(first, second);
        }

        public static bool operator ==(GrabberChannelWithQuality first, GrabberChannelWithQuality second)
        {
            return Equals(first, second);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            return Equals(obj as GrabberChannelWithQuality);
        }

        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares, so equal instances get equal
            // hashes.
            return HashCodeUtility.GetHashForObjects(GrabberChannel, StreamAccessPoint, StreamResolution);
        }
    }
}
