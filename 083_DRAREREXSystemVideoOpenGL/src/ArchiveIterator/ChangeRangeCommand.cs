/*
 * Applies a new time range to an archive iterator as a command. An iterator already disposed is
 * skipped, a disposal exception is ignored, and any other exception is logged, so the returned
 * task does not fault.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.ArchiveIterator
{
    public class ChangeRangeCommand : ICommand
    {
        private readonly IArchiveIterator _archiveIterator;
        private readonly TimeRange _range;

        public ChangeRangeCommand(IArchiveIterator archiveIterator, TimeRange range)
        {
            // The iterator is stored without a null check; a null would throw at IsDisposed, and
            // the general catch below would log it.
            _archiveIterator = archiveIterator;
            _range = range;
        }

        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (!_archiveIterator.IsDisposed)
                {
                    Log.Info("[{0}]: Execute change range command - begin {1}, end {2}", nameof(ChangeRangeCommand), _range.Begin, _range.End);
                    // The range is assigned as a property, so any further work triggered by the
                    // change happens inside the iterator's setter.
                    _archiveIterator.Range = _range;
                }
            }
            catch (ObjectDisposedException)
            {

            }
            catch (Exception e)
            {
                Log.Error(e, "[{0}]: Can't execute change range command", nameof(ChangeRangeCommand));
            }
        }
    }
}
