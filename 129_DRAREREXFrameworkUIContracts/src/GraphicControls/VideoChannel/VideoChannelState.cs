/*
 * A video channel state whose equality depends on both its type and an id, so two states of the
 * same type differ unless they share the id.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    public class VideoChannelState
    {
        private readonly string _id;

        public VideoChannelStateType Type { get; }

        /// <summary>
        /// Gives the state a fresh Guid string as id, so no other state equals it unless built with
        /// that same id.
        /// </summary>
        public VideoChannelState(VideoChannelStateType type) : this(type, Guid.NewGuid().ToString())
        {
        }

        public VideoChannelState(VideoChannelStateType type, string id)
        {
            Type = type;
            _id = id;
        }

        public override bool Equals(object obj)
        {
            var eventArgs = obj as VideoChannelState;

            if (eventArgs == null)
                return false;

            return eventArgs._id == _id && eventArgs.Type == Type;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(_id, Type);
        }
    }
}
