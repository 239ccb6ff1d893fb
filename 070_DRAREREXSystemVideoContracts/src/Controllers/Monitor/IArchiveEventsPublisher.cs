/*
 * Declares requests to move a viewport's archive playback to a given time, or to stop archive
 * playback.
 */
using System;

namespace DRAREREX.System.Video.Contracts.Controllers.Monitor
{
    public interface IArchiveEventsPublisher
    {
        void SetRequestForChangingArchivePosition(int viewportId, DateTime position);
        void SetRequestForStopArchivePlayback();
    }
}
