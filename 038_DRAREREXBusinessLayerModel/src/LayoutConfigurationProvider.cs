using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Model
{
    /// <summary>
    /// Loads and stores the current domain's layouts through the server's LayoutManager service (ListLayouts,
    /// BatchGetLayouts, Update, LayoutsOnView). Written from its caller, 038's LayoutManager, and the
    /// ILayoutConfigurationProvider contract.
    /// </summary>
    public class LayoutConfigurationProvider : ILayoutConfigurationProvider
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<LayoutConfigurationProvider>();

        private IRootContainer _root;

        public LayoutConfigurationProvider(IBusinessLayerProvider businessLayerProvider, IRootContainer root)
        {
            _root = root;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The server's layout service has no call for a layout's pictures, so a message board keeps no picture.
        /// </summary>
        public Task<MemoryStream> DownloadLayoutImage(string imageGuid, string layoutGuid) => Task.FromResult<MemoryStream>(null);

        public void SetCurrentDomain(IRootContainer domain) => _root = domain;

        /// <summary>
        /// Not awaited: a failure is logged.
        /// </summary>
        public void SaveCurrentLayout(Guid currentLayout, bool useAsDefault)
        {
            var request = new UpdateRequest { CurrentLayoutId = currentLayout.ToString(), UseCurrentLayoutAsDefault = useAsDefault };
            SaveLayoutsAsync(request).ContinueWith(task => Log.Error(task.Exception, nameof(SaveCurrentLayout)), TaskContinuationOptions.OnlyOnFaulted);
        }

        public bool TryLoadLayout(Guid layoutGuid, out ILayout layout)
        {
            layout = TryLoadLayouts(new[] { layoutGuid }).FirstOrDefault();
            return layout != null;
        }

        /// <summary>
        /// Layouts the server does not find, or a failed call, are left out.
        /// </summary>
        public IEnumerable<ILayout> TryLoadLayouts(IEnumerable<Guid> layoutGuids)
        {
            try
            {
                return batchGetAsync(layoutGuids, CancellationToken.None).GetAwaiter().GetResult().Select(item => item.layout).ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(TryLoadLayouts));
                return Enumerable.Empty<ILayout>();
            }
        }

        /// <summary>
        /// (null, null) when the server does not find the layout.
        /// </summary>
        public async Task<(ILayout layout, LayoutDescription description)> GetLayoutAsync(Guid layoutGuid, CancellationToken token)
        {
            var items = await batchGetAsync(new[] { layoutGuid }, token).ConfigureAwait(false);
            return items.FirstOrDefault();
        }

        public Task SaveLayoutsAsync(UpdateRequest updateRequest, CancellationToken token = default(CancellationToken))
        {
            return _root.Grpc.ExecuteAsync<Norvivio.Bl.Layout.LayoutManager.LayoutManagerClient, UpdateResponse>(client =>
                client.UpdateAsync(updateRequest, null, _root.DeadlineService.Deadline(client), token));
        }

        /// <summary>
        /// The layouts in the server's order, the slideshows, and the current layout.
        /// </summary>
        public async Task<Tuple<List<Guid>, List<Slideshow>, Guid>> GetLayoutsOrderAndSlideShowAsync(CancellationToken token)
        {
            var response = await listAsync(EViewMode.ViewModeOnlyMeta, token).ConfigureAwait(false);
            return Tuple.Create(response.Items.Select(item => Guid.Parse(item.Meta.LayoutId)).ToList(), response.Slideshows.ToList(), toGuid(response.Current));
        }

        /// <summary>
        /// Tells the server which layout this client shows; a server without the call is not an error.
        /// </summary>
        public async Task ShareLayoutOnViewAsync(ILayout layout)
        {
            try
            {
                var request = new LayoutsOnViewRequest { Layouts = { new LayoutOnView { LayoutId = layout.LayoutGuid.ToString(), LayoutDisplayName = layout.DisplayName ?? string.Empty } } };
                await _root.Grpc.ExecuteAsync<Norvivio.Bl.Layout.LayoutManager.LayoutManagerClient, LayoutsOnViewResponse>(client =>
                    client.LayoutsOnViewAsync(request, null, _root.DeadlineService.Deadline(client))).ConfigureAwait(false);
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.Unimplemented)
            {
            }
            catch (Exception e)
            {
                Log.Error(e, nameof(ShareLayoutOnViewAsync));
            }
        }

        public async Task<LayoutsSnapshot> LoadLayoutsSnapshotAsync()
        {
            var response = await listAsync(EViewMode.ViewModeFull, CancellationToken.None).ConfigureAwait(false);
            var specials = response.SpecialLayouts ?? new SpecialLayouts();
            return new LayoutsSnapshot
            {
                LayoutDescriptions = response.Items.Select(item => new LayoutDescription(item.Meta)).ToList(),
                UserLayouts = response.Items.Select(item => (ILayout)new DRAREREX.BusinessLayer.LogicalObjects.Layout(item.Body, item.Meta.Etag)).ToList(),
                LayoutsOrder = response.Items.Select(item => Guid.Parse(item.Meta.LayoutId)).ToList(),
                Slideshows = response.Slideshows.ToList(),
                CurrentLayout = toGuid(response.Current),
                FavoriteLayoutGuid = toGuid(specials.Favorite?.Id),
                AlarmLayoutGuid = toGuid(specials.Alarm?.Id),
                DynamicLayoutGuid = toGuid(specials.Dynamic?.Id),
                IsFavoriteLayoutEnabled = specials.Favorite?.Enabled ?? false,
                IsAlarmLayoutEnabled = specials.Alarm?.Enabled ?? false,
                IsDynamicLayoutEnabled = specials.Dynamic?.Enabled ?? false,
                UseCurrentLayoutAsDefault = response.UseCurrentLayoutAsDefault
            };
        }

        private Task<ListLayoutsResponse> listAsync(EViewMode view, CancellationToken token)
        {
            return _root.Grpc.ExecuteAsync<Norvivio.Bl.Layout.LayoutManager.LayoutManagerClient, ListLayoutsResponse>(client =>
                client.ListLayoutsAsync(new ListLayoutsRequest { View = view }, null, _root.DeadlineService.Deadline(client), token));
        }

        private async Task<List<(ILayout layout, LayoutDescription description)>> batchGetAsync(IEnumerable<Guid> layoutGuids, CancellationToken token)
        {
            var request = new BatchGetLayoutsRequest();
            request.Items.Add(layoutGuids.Select(id => new BatchGetLayoutsRequest.Types.Locator { LayoutId = id.ToString() }));
            var response = await _root.Grpc.ExecuteAsync<Norvivio.Bl.Layout.LayoutManager.LayoutManagerClient, BatchGetLayoutsResponse>(client =>
                client.BatchGetLayoutsAsync(request, null, _root.DeadlineService.Deadline(client), token)).ConfigureAwait(false);
            return response.Items
                .Select(item => ((ILayout)new DRAREREX.BusinessLayer.LogicalObjects.Layout(item.Body, item.Meta.Etag), new LayoutDescription(item.Meta)))
                .ToList();
        }

        private static Guid toGuid(string id) => Guid.TryParse(id, out var guid) ? guid : Guid.Empty;
    }
}
