/*
 * Wraps a single Play call on an archive iterator as an ICommand, so ArchiveIteratorAdapter can
 * run it at once or queue it.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class ArchiveIteratorPlayCommand : ICommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly PlaySpeed _playSpeed;

        public ArchiveIteratorPlayCommand(IArchiveIterator iterator, PlaySpeed playSpeed)
        {
            _archiveIterator = Guard.ArgumentNotNull(iterator, "iterator");
            _playSpeed = playSpeed;
        }

        public void Execute()
        {
            try
            {
                // A paused speed plays with multiplier 0 and keeps its own divider. For example,
                // 2/1 becomes Play(2, 1), and the same speed while paused becomes Play(0, 1).
                var velocityMultiplier = _playSpeed.IsPause ? 0 : _playSpeed.VelocityMultiplier;
                if(!_archiveIterator.IsDisposed)
                {
                    Log.Info("[ArchiveIteratorPlayCommand]: Execute play command {0}/{1}", velocityMultiplier, _playSpeed.VelocityDivider);
                    _archiveIterator.Play(velocityMultiplier, _playSpeed.VelocityDivider);
                }
            }
            catch (ObjectDisposedException)
            {
                // this exception is catched when object is disposed while thread is busy
            }
            catch (Exception ex)
            {
                // Other failures are only logged, so Execute never throws to whoever runs the
                // command.
                Log.Error(ex, "[ArchiveIteratorPlayCommand]: Can't execute play command");
            }
        }
    }
}
