/*
 * Adds map and marker changes to the layout save. SetMapCollectionForSave must be called before
 * ExecuteAsync to gather map changes (with images) and changed markers from the collection. If it
 * is not called, both requests stay null and only the layout part can be saved. SaveAsync sends
 * the map part first and then runs the layout save. IsEmpty is true only when the layout, map and
 * marker parts all have nothing to save.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Maps;

namespace DRAREREX.BusinessLayer.Model.Save
{
    /// <summary>
    /// Command object for saving map and layout objects to the server or another storages.
    /// </summary>
    public class SaveMapAndLayoutCommand : SaveLayoutCommand, ISaveMapAndLayoutCommand
    {
        /// <summary>
        /// This empty ChangeMapsRequest is separate from the base class's empty UpdateRequest and
        /// serves only hasChanges.
        /// </summary>
        private static readonly ChangeMapsRequest _emptyRequest = new ChangeMapsRequest();

        private readonly IMapManager _mapManager;
        private ChangeMapsRequest _changeRequest;
        private UpdateMarkersRequest _changeMarkersRequest;

        public SaveMapAndLayoutCommand(ILayoutManager layoutManager,
            IMapManager mapManager) : base(layoutManager)
        {
            _mapManager = mapManager;
        }

        public override bool IsEmpty
        {
            get
            {
                return base.IsEmpty && !hasChanges() && !hasMarkerChanges();
            }
        }

        public void SetMapCollectionForSave(IMapCollection mapCollection,
            IDictionary<string, Stream> mapImagesToSave)
        {
            Log.Trace("SetMapCollectionForSave: collecting changes...");

            _changeRequest = mapCollection.CollectChanges(mapImagesToSave);
            _changeMarkersRequest = mapCollection.CollectChangedMarkers();

            Log.Trace("SetMapCollectionForSave: changes collected.");
        }

        protected override async Task SaveAsync(CancellationToken token = default(CancellationToken))
        {
            if (IsDisposed || token.IsCancellationRequested)
                return;

            // A part with no changes is passed on as null.
            var request = hasChanges() ? _changeRequest : null;
            var markersRequest = hasMarkerChanges() ? _changeMarkersRequest : null;

            // If this throws, the layout save below is skipped; the base ExecuteAsync then logs
            // the error and sets ErrorOccurred.
            await _mapManager.SaveMapCollectionAsync(request, markersRequest, token).ConfigureAwait(false);

            await base.SaveAsync(token).ConfigureAwait(false);
        }

        private bool hasChanges()
        {
            return _changeRequest != null && !_emptyRequest.Equals(_changeRequest);
        }

        private bool hasMarkerChanges()
        {
            // Counts as changed only when the request exists and its Changed list has at least one
            // entry.
            return _changeMarkersRequest != null && _changeMarkersRequest.Changed.Any();
        }
    }
}
