/*
 * Refreshes every export process adapter that has not finished, logging its state before each
 * Update. After that it raises CommandCompleted, marshaled to the UI when CallHelper judges it
 * necessary. The adapter collection is held by reference and filtered on each run, so one command
 * can report the current state of a changing set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.System.Video.Contracts.Export;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class ExportProcessUpdateCommand : ICommand
    {
        private readonly IEnumerable<IExportProcessAdapter> _adaptersToUpdate;

        public ExportProcessUpdateCommand(IEnumerable<IExportProcessAdapter> adapters)
        {
            _adaptersToUpdate = adapters;
        }

        public event EventHandler CommandCompleted;

        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            // This is a lazy Where query. Any, Count and ForEach each enumerate it again and
            // recheck IsActionFinish, so an adapter that finishes between those calls drops out of
            // the later ones.
            var adapters = getAdaptersToUpdate();
            if (adapters.Any())
            {
                // Example: with three adapters of which one has finished, the count logged is 2
                // and Update runs twice.
                Log.Debug("[{0}]: Update export status. Export count - {1}", nameof(ExportProcessUpdateCommand), adapters.Count());
                adapters.ForEach(adapter =>
                                 {
                                     Log.Debug("[{0}]: Update status. Started<{1}>, Finished<{2}>, ExportPercent<{3}>, IsNeedToProtect<{4}>, ProtectPercent<{5}>",
                                               nameof(ExportProcessUpdateCommand),
                                               adapter.IsStarted,
                                               adapter.IsActionFinish,
                                               adapter.ActionPercent,
                                               adapter.IsNeedToProtect,
                                               adapter.ProtectPercent);
                                     adapter.Update();
                                 });
            }

            // Completion is raised even when no adapter needed an update.
            CallHelper.AsyncMarshalToUiIfRequired(onCommandCompleted);
        }

        private IEnumerable<IExportProcessAdapter> getAdaptersToUpdate()
        {
            // Keeps only the adapters whose IsActionFinish is false.
            return _adaptersToUpdate.Where(adapter => { return adapter.IsActionFinish == false; });
        }

        private void onCommandCompleted()
        {
            CallHelper.Call(CommandCompleted, this);
        }
    }
}
