using System;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.Archive;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Playback of the recordings of one or more sources of an archive.
    /// </summary>
    public interface IArchiveIterator : IDisposable
    {
        /// <summary>The moment shown now.</summary>
        DateTime CurrentPosition { get; }

        /// <summary>The frame interval shown now.</summary>
        TimeRange Position { get; }

        /// <summary>The interval the playback runs in.</summary>
        TimeRange Range { get; set; }

        ArchiveIteratorState State { get; }

        /// <summary>Whether the sources are played as one group, frame times kept in step.</summary>
        bool IsGroupwise { get; }

        bool KeepTimestamp { get; }

        bool IsDisposed { get; }

        /// <summary>
        /// Plays at velocityMul / velocityDiv of the normal speed; a negative multiplier plays backwards.
        /// </summary>
        void Play(int velocityMul, uint velocityDiv);

        void Pause();

        /// <summary>Shows the next frame.</summary>
        void AdvanceOne();

        /// <summary>Shows the next frame, or steps back, landing where frameStartPosition says.</summary>
        void AdvanceFrame(FrameStartPosition frameStartPosition);

        void Seek(SeekPosition seekPosition, TimeSpan timeSpan, FrameStartPosition frameStartPosition);

        /// <summary>Marks the frames of the next request, so its answers can be told from older ones.</summary>
        void SetCookie(int cookie);
    }
}
