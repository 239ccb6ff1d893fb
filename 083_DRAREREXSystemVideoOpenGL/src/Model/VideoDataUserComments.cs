/*
 * Holds the user comments shown for a video and notifies listeners on every assignment; Clear is
 * simply an assignment of null.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Video.OpenGL.Model
{
    internal class VideoDataUserComments : IVideoDataUserComments
    {
        private IEnumerable<UserComment> _userComments;

        public VideoDataUserComments()
        {
            _userComments = Enumerable.Empty<UserComment>();
        }

        public void Clear()
        {
            UserComments = null;
        }

        public IEnumerable<UserComment> UserComments
        {
            get { return _userComments; }
            set
            {
                // Null is stored as an empty sequence, so the getter never returns null. The event
                // fires even when the same sequence is assigned again.
                if (value == null)
                {
                    _userComments = Enumerable.Empty<UserComment>();
                }
                else
                {
                    _userComments = value;
                }

                onUserCommentsChanged();
            }
        }

        public event EventHandler UserCommentsChanged;

        private void onUserCommentsChanged()
        {
            CallHelper.Call(UserCommentsChanged, this);
        }
    }
}
