/*
 * Wraps one range change for an archive iterator as a command object. The constructor captures the
 * iterator and the target range. Execute later assigns that range to the iterator and logs it,
 * unless the iterator is already disposed.
 */
using System;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;

using TimeRange = DRAREREX.Framework.Utility.TimeRange;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.System.Video.OpenGL.Model
{
    public class ChangeRangeCommand : ICommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly garvito.ngp.BusinessLayer.TimeRange _range;

        public ChangeRangeCommand(IArchiveIterator archiveIterator, garvito.ngp.BusinessLayer.TimeRange range)
        {
            _archiveIterator     = archiveIterator;
            _range               = range;
        }

        #region Implementation of ICommand

        public void Execute()
        {
            try
            {
                if (_archiveIterator.IsDisposed)
                {
                    return;
                }
                Log.Info("[ChangeRangeCommand]: Execute change range command - begin {0}, end {1}",
                    _range.Begin, _range.End);
                // The iterator can still be disposed between the check and this assignment. The
                // resulting ObjectDisposedException is swallowed quietly, while any other failure
                // is logged and not rethrown.
                _archiveIterator.Range = _range;
            }
            catch (ObjectDisposedException) { }
            catch (Exception e)
            {
                Log.Error(e, "[ChangeRangeCommand]: Can't execute change range command");
            }
        }

        #endregion
    }
}
