/*
 * Command that moves an archive iterator to a time offset, tagging it with a request id first.
 * Begin and End both seek forward from the start, using the caller's precision. Current seeks in
 * reverse from the start and is never precise. Any other position only sets the cookie. A disposed
 * iterator is left untouched, whether it is detected before the seek or thrown from it.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;
using SeekPosition = garvito.ngp.BusinessLayer.SeekPosition;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class ArchiveIteratorSeekCommand : ICommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly TimeSpan _timeOffset;
        private readonly SeekPosition _seekPosition;
        private readonly short _requestId;
        private readonly bool _isPrecise;

        #region Construcotrs

        public ArchiveIteratorSeekCommand(IArchiveIterator iterator,
                                          TimeSpan timeOffset,
                                          SeekPosition seekPosition,
                                          bool isPrecise, short requestId)
        {
            _archiveIterator = Guard.ArgumentNotNull(iterator, "iterator");
            _timeOffset = timeOffset;
            _seekPosition = seekPosition;
            _isPrecise = isPrecise;
            _requestId = requestId;
        }

        #endregion

        #region ICommand Member

        public void Execute()
        {
            try
            {

                // The iterator can be disposed before the command runs, and SetCookie must not be
                // called on it then.
                if (_archiveIterator.IsDisposed)
                {
                    return;
                }
                // The cookie is set before any seek, so output from this seek carries _requestId.
                // It is set even when the position matches no branch below.
                _archiveIterator.SetCookie(_requestId);
                if (_seekPosition == SeekPosition.Begin
                    || _seekPosition == SeekPosition.End)
                {
                    // Checked again because disposal can happen after the first check. Any
                    // ObjectDisposedException that still slips through is caught below.
                    if (!_archiveIterator.IsDisposed)
                    {
                        Log.Debug("[ArchiveIteratorSeekCommand]: Seek IsPrecise = {0}, offset = {1}, reverse {2}",
                                  _isPrecise,
                                  _timeOffset,
                                  false);
                        // IsPrecise is assigned before Seek so the seek uses the caller's setting.
                        _archiveIterator.IsPrecise = _isPrecise;
                        _archiveIterator.Seek(SeekPosition.Begin, _timeOffset, false);
                    }
                    return;
                }

                // This branch forces IsPrecise to false and passes true as Seek's last argument,
                // which the log line labels "reverse".
                if (_seekPosition == SeekPosition.Current)
                {
                    if (!_archiveIterator.IsDisposed)
                    {
                        Log.Debug("[ArchiveIteratorSeekCommand]: Seek IsPrecise = {0}, offset = {1}, reverse {2}",
                                  false,
                                  _timeOffset,
                                  true);
                        _archiveIterator.IsPrecise = false;
                        _archiveIterator.Seek(SeekPosition.Begin, _timeOffset, true);
                    }
                    return;
                }
            }
            catch (ObjectDisposedException)
            {
                // нормальная ситуация, итератор может быть диспозед, пока команда дошла дл выполнения
            }
            catch (Exception ex)
            {
                // Other exceptions are logged and swallowed, so a failed seek never escapes
                // Execute.
                Log.Error(ex, "[ArchiveIteratorSeekCommand]: Can't execute seek command");
            }
        }

        #endregion
    }
}
