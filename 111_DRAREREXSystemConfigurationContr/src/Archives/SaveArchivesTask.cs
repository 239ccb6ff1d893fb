/*
 * Saves every pending archive change in the configuration tree and reports progress per unit.
 * SaveAsync sorts the tree's items into removed, modified and new archives plus modified hosts,
 * and sizes a progress tracker from those counts. It applies host changes and the removed or
 * modified archive saves inside one multi-domain transaction, commits it and reloads the modified
 * units. It then saves new archives one by one outside the transaction. The token and tracker are
 * stored in fields so that applyChangesAsync, used as a Select projection, can reach them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Contracts;
using DRAREREX.System.Configuration.Controllers.Archives.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;

namespace DRAREREX.System.Configuration.Controllers.Archives
{
    public class SaveArchivesTask
    {
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IConfigurableObject _rootConfigurableObject;
        private readonly IArchiveConfigurationDialog _view;

        private IApplyChangesProgressTracker _progressTracker;
        private CancellationToken _token;

        public SaveArchivesTask(IBusinessLayerProvider businessLayerProvider, IConfigurableObject rootConfigurableObject,
            IArchiveConfigurationDialog view)
        {
            _businessLayerProvider = businessLayerProvider;
            _rootConfigurableObject = rootConfigurableObject;
            _view = view;
        }

        public async Task SaveAsync(CancellationToken token)
        {
            _token = token;

            var removingArchives = new List<ArchiveConfigurableObject>();
            var changingArchives = new List<ArchiveConfigurableObject>();
            var addingArchives = new List<NewArchiveConfigurableObject>();
            var changedHosts = new List<NodeConfigurableObject>();
            _rootConfigurableObject.GetAllItemCollection().ForEach(configObj =>
            {
                switch(configObj.Type)
                {
                    case DisplayableObjectType.Archive:
                        var archiveObj = configObj.As<ArchiveConfigurableObject>();
                        // Archives in any other state, and unmodified normal ones, are left out
                        // and get no progress unit.
                        if(configObj.CurrentState == ConfigurableObjectState.Removing)
                            removingArchives.Add(archiveObj);
                        else if(configObj.CurrentState == ConfigurableObjectState.Normal && configObj.IsModified())
                            changingArchives.Add(archiveObj);
                        break;
                    case DisplayableObjectType.NewArchive:
                        // New archives are counted regardless of state; the state is checked only
                        // when saving below.
                        addingArchives.Add(configObj.As<NewArchiveConfigurableObject>());
                        break;
                    case DisplayableObjectType.Host:
                        if(configObj.IsModified())
                            changedHosts.Add(configObj.As<NodeConfigurableObject>());
                        break;
                }
            });

            var hostChanges = changedHosts.Count;

            // For example, 2 removed, 1 modified and 3 new archives plus 1 changed host give 7
            // units.
            var unitToProcessCount = removingArchives.Count + changingArchives.Count + addingArchives.Count + hostChanges;

            _progressTracker = new ApplyChangesProgressTracker(unitToProcessCount, _view);

            using(var configurationTransaction = new MultiDomainConfigurationTransaction(_businessLayerProvider, false))
            {
                // Hosts get the same tracker and are applied concurrently before any archive save
                // starts.
                await Task.WhenAll(changedHosts.Select(host => host.ApplyChanges(_progressTracker))).ConfigureAwait(false);

                await Task.WhenAll(removingArchives.Concat(changingArchives).Select(applyChangesAsync)).ConfigureAwait(false);
                // Commit runs only after all removals and modifications have completed.
                await configurationTransaction.Commit().ConfigureAwait(false);

                // Modified units are reloaded per domain: archives in domains A, A and B yield two
                // calls, the first with two config names.
                await Task.WhenAll(changingArchives.GroupBy(archive => archive.BusinessObject.Domain)
                    .Select(grouping => _businessLayerProvider.RootCollection.GetRoot(grouping.Key).ConfigurationService.LoadUnitsByConfigNamesAsync(
                            grouping.Select(archive => archive.ConfigName))
                )).ConfigureAwait(false);
            }

            // New archives are saved one after another once the transaction is disposed; each one
            // ticks the tracker even when it is no longer in the Adding state and is skipped.
            foreach(var archive in addingArchives)
            {
                if(archive.CurrentState == ConfigurableObjectState.Adding)
                    await archive.BusinessObject.Save(token);

                _progressTracker.OnTick();

                // Cancellation is checked after each new archive, so the current save finishes and
                // the rest are left unsaved.
                if(token.IsCancellationRequested)
                    break;
            }
        }

        /// <summary>
        /// Each removed or modified archive contributes exactly one tick, after its save completes.
        /// </summary>
        private async Task applyChangesAsync(ArchiveConfigurableObject archiveConfigObject)
        {
            await archiveConfigObject.BusinessObject.Save(_token).ConfigureAwait(false);
            _progressTracker.OnTick();
        }
    }
}
