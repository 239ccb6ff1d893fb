using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents controller which watches events related to archive functionality.
    /// </summary>
    public interface IArchiveEventsWatcher : IDisposable
    {
        /// <summary>
        /// Evetn occurs when archive record position is changed.
        /// </summary>
        event DataEventHandler<Pair<IVideoChannel, DateTime>> ArchivePositionChangeRequested;

        /// <summary>
        /// Occurs when request for archive playback stoppage is made.
        /// </summary>
        event EventHandler StopArchivePlaybackRequested;

        /// <summary>
        /// Stops video archive playback (used when dispalys belonging to the video channel is resizing).
        /// </summary>
        void StopArchivePlayback();
    }
}
