/*
 * Seeks an archive iterator to an absolute time offset, first setting the request id as the
 * iterator's cookie. It derives the frame alignment from the reverse seek mode and the precision
 * flag. An iterator already disposed is skipped. A disposal exception thrown during the call is
 * ignored, and any other exception is logged.
 */
using System;
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
    public class ArchiveIteratorSeekCommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly TimeSpan _timeOffset;
        private readonly SeekPosition _seekPosition;
        private readonly int _requestId;
        private readonly bool _isPrecise;

        public ArchiveIteratorSeekCommand(IArchiveIterator iterator, TimeSpan timeOffset, SeekPosition seekPosition, int requestId, bool isPrecise)
        {
            _archiveIterator = Guard.ArgumentNotNull(iterator, nameof(iterator));
            _timeOffset = timeOffset;
            _seekPosition = seekPosition;
            _requestId = requestId;
            _isPrecise = isPrecise;
        }

        private void log(bool reverse)
        {
            var message = "[ArchiveIteratorSeekCommand]: Seek offset = {0}, reverse {1}, request {2}";
            Trace.WriteLine(string.Format(message, _timeOffset, reverse, _requestId));
            Log.Debug(message, _timeOffset, reverse, _requestId);
        }

        public void Execute()
        {
            try
            {
                if (!_archiveIterator.IsDisposed)
                {
                    // The cookie is set before Seek, so the seek runs with this request's id
                    // already in place.
                    _archiveIterator.SetCookie(_requestId);
                    var isReverse = _seekPosition == SeekPosition.SeekToTimeReverse;
                    // A reverse seek always uses EndOfPreviousFrame, whatever the precision. A
                    // forward precise seek uses StartOfCurrentFrame, and a forward imprecise seek
                    // uses PositionTolerance.
                    var direction = isReverse ? FrameStartPosition.EndOfPreviousFrame : _isPrecise ? FrameStartPosition.StartOfCurrentFrame : FrameStartPosition.PositionTolerance;
                    // The seek itself is always absolute; the reverse direction reaches the
                    // iterator only through the frame start position.
                    _archiveIterator.Seek(SeekPosition.SeekAbsolute, _timeOffset, direction);
                }
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception e)
            {
                // This catch handles every exception except ObjectDisposedException; the iterator
                // can still be disposed after the IsDisposed check, and that case is dropped above
                // without logging.
                Log.Error(e, "[{0}]: Can't execute seek command", nameof(ArchiveIteratorSeekCommand));
            }
        }
    }
}
