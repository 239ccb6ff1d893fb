/*
 * Wraps a single-frame step of an archive iterator as a command, with the direction fixed at
 * construction. ExecuteAsync does all its work synchronously before returning a completed task,
 * and any failure is logged rather than passed on.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
    public class ArchiveIteratorAdvanceFrameCommand : ICommand
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ArchiveIteratorAdvanceFrameCommand>();

        private readonly IArchiveIterator _archiveIterator;
        private readonly bool _moveToPreviousFrame;
        
        public ArchiveIteratorAdvanceFrameCommand(IArchiveIterator iterator, bool moveToPreviousFrame)
        {
            _archiveIterator = Guard.ArgumentNotNull(iterator, nameof(iterator));
            _moveToPreviousFrame = moveToPreviousFrame;
        }

        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                ArchiveIteratorAdvanceFrameCommand.Log.Debug(string.Format("AdvanceFrame, move to previous frame - {0}", _moveToPreviousFrame));
                // Stepping back asks for the end of the previous frame; stepping forward asks for
                // the start of the current frame.
                _archiveIterator.AdvanceFrame(_moveToPreviousFrame ? FrameStartPosition.EndOfPreviousFrame : FrameStartPosition.StartOfCurrentFrame);
            }
            catch (Exception exception)
            {
                // The exception is logged and swallowed, so the caller's task completes normally
                // even when the step fails.
                ArchiveIteratorAdvanceFrameCommand.Log.Error(exception, "Can't execute AdvanceFrame command");
            }

        }
    }
}
