/*
 * Key type that lets dictionaries tell apart several streams from one grabber channel. Two
 * instances are equal when they share the same channel reference, stream access point and stream
 * resolution, and the hash combines the same three values. A null channel is only logged, so such
 * keys remain usable.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    /// <summary>
    /// Used in order to hold a reference to an <see cref="IGrabberChannel"/> and make possible to distinguish in dictionaries within the same grabber, but with different type of video channel.
    /// </summary>
    public class GrabberChannelWithQuality : IEquatable<GrabberChannelWithQuality>
    {
        public IGrabberChannel GrabberChannel { get; private set; }
        public string StreamAccessPoint { get; private set; }
        public CameraStreamResolution StreamResolution { get; private set; }

        public GrabberChannelWithQuality(IGrabberChannel grabberChannel, string streamAccessPoint, CameraStreamResolution streamResolution)
        {
            if (grabberChannel == null)
            {
                Log.Debug("[GrabberChannelWithTypeOfVideoChannel] grabberChannel is null.");
            }

            GrabberChannel = grabberChannel;
            StreamAccessPoint = streamAccessPoint;
            StreamResolution = streamResolution;
        }

        public bool Equals(GrabberChannelWithQuality other)
        {
            // The channel is compared by reference and the access point by ordinal string
            // equality; a null other is unequal.
            if (other == null || GrabberChannel != other.GrabberChannel || StreamAccessPoint != other.StreamAccessPoint || StreamResolution != other.StreamResolution)
            {
                return false;
            }

            return true;
        }

        public static bool operator !=(GrabberChannelWithQuality first, GrabberChannelWithQuality second)
        {
            // object.Equals handles nulls on either side and then dispatches to the override
            // below, so two null operands compare equal.
            return !Equals(first, second);
        }

        public static bool operator ==(GrabberChannelWithQuality first, GrabberChannelWithQuality second)
        {
            return Equals(first, second);
        }

        public override bool Equals(object obj)
        {
            // A matching reference short-circuits to true; an object of another type becomes null
            // through the as cast and compares unequal.
            if (ReferenceEquals(this, obj))
                return true;

            return Equals(obj as GrabberChannelWithQuality);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(GrabberChannel, StreamAccessPoint, StreamResolution);
        }
    }
}
