using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
    /// <summary>
    /// An archive move that may wait for track data before it can finish (see UncompletedCommand
    /// and UncompletedCommandStrategy).
    /// </summary>
    public interface IUncompletedCommand
    {
        event DataEventHandler<KeyValuePair<Guid, TimeRange>> TrackUpdateRequired;
        event EventHandler CommandCompleted;

        bool Move(Guid trackId, out DateTime newPosition);
        void ProcessDownloadedRange(Guid trackId, TimeRange downloadDataRange);
        void ResetUncompletedCommand();
    }
}
