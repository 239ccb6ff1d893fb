/*
 * Pairs a grabber channel with a flag saying whether it is the display video channel, and gives
 * the pair value equality. Two instances are equal when they hold the same channel reference and
 * the same flag. The == and != operators, Equals(object) and GetHashCode all rest on that one
 * comparison, so the type behaves consistently as a dictionary key.
 */
using DRAREREX.BusinessLayer.Contracts.Domain;
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class GrabberChannelWithTypeOfVideoChannel : IEquatable<GrabberChannelWithTypeOfVideoChannel>
    {
        #region Create

        public GrabberChannelWithTypeOfVideoChannel(IGrabberChannel grabberChannel, bool isDisplayVideoChannel)
        {
            // A null channel is accepted and only logged, so GrabberChannel can be null
            // afterwards.
            if(grabberChannel == null)
                Log.Debug("[GrabberChannelWithTypeOfVideoChannel] grabberChannel is null.");
            GrabberChannel = grabberChannel;
            IsDisplayVideoChannel = isDisplayVideoChannel;
        }

        #endregion

        #region Properties

        public IGrabberChannel GrabberChannel { get; private set; }

        public bool IsDisplayVideoChannel { get; private set; }

        #endregion

        #region Implementation of IEquatable<GrabberChannelWithTypeOfVideoChannel>

        public bool Equals(GrabberChannelWithTypeOfVideoChannel other)
        {
            // GrabberChannel is an interface type, so != here compares references, not channel
            // contents.
            if (other == null ||
                GrabberChannel != other.GrabberChannel ||
                IsDisplayVideoChannel != other.IsDisplayVideoChannel)
            {
                return false;
            }

            return true;
        }

        #endregion

        #region Implementation comparison operators

        public static bool operator !=(GrabberChannelWithTypeOfVideoChannel first, GrabberChannelWithTypeOfVideoChannel second)
        {
            // The two-argument Equals here is the static object.Equals, which handles null on
            // either side before calling the virtual Equals.
            return !Equals(first, second);
        }

        public static bool operator ==(GrabberChannelWithTypeOfVideoChannel first, GrabberChannelWithTypeOfVideoChannel second)
        {
            return Equals(first, second);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || Equals(obj as GrabberChannelWithTypeOfVideoChannel);
        }

        public override int GetHashCode()
        {
            int hashValue = HashCodeUtility.Hash(HashCodeUtility.SEED, GrabberChannel);
            hashValue = HashCodeUtility.Hash(hashValue, IsDisplayVideoChannel);

            return hashValue;
        }
        #endregion
    }
}
