/*
 * Wraps one step of an archive iterator, forward or back a frame, as a command that can be queued
 * and run like other commands.
 */
namespace DRAREREX.System.Video.OpenGL.Model
{
    using global::System;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.Contracts;
    using DRAREREX.Framework.Utility.Logging;
    using garvito.ngp.BusinessLayer;

    public class ArchiveIteratorAdvanceFrameCommand : ICommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly bool _moveToPreviousFrame;

        public ArchiveIteratorAdvanceFrameCommand(IArchiveIterator iterator, bool moveToPreviousFrame)
        {
            _archiveIterator = Guard.ArgumentNotNull(iterator, "iterator");
            _moveToPreviousFrame = moveToPreviousFrame;
        }

        /// <summary>
        /// Exceptions from AdvanceFrame are passed to Guard.RegisterException rather than thrown,
        /// so a failed step doesn't escape to whoever runs the command.
        /// </summary>
        public void Execute()
        {
            try
            {
                Log.Debug("[ArchiveIteratorAdvanceFrameCommand]: AdvanceFrame, move to previous frame - {0}", _moveToPreviousFrame);
                _archiveIterator.AdvanceFrame(_moveToPreviousFrame);
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[ArchiveIteratorAdvanceFrameCommand] Can't execute AdvanceFrame command");
            }
        }
    }
}
