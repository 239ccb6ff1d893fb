// Stand-in for the server's layout store: the layouts and slideshows of the seed, which the client reads and changes
// (created, modified, removed and reordered layouts, the current one, the special ones, slideshows); sharing is not
// kept.
using System;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Layout;

namespace NgpServer
{
    internal class LayoutManagerImpl : LayoutManager.LayoutManagerBase
    {
        private readonly State _state;

        public LayoutManagerImpl(State state)
        {
            _state = state;
        }

        public override Task<ListLayoutsResponse> ListLayouts(ListLayoutsRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
                return Task.FromResult(_state.Layouts.Clone());
        }

        public override Task<BatchGetLayoutsResponse> BatchGetLayouts(BatchGetLayoutsRequest request, ServerCallContext context)
        {
            lock (_state.Lock)
            {
                var response = new BatchGetLayoutsResponse();
                foreach (var item in request.Items)
                {
                    var layout = find(item.LayoutId);
                    if (layout != null)
                        response.Items.Add(layout.Clone());
                    else
                        response.NotFoundItems.Add(item.LayoutId);
                }
                return Task.FromResult(response);
            }
        }

        public override Task<UpdateResponse> Update(UpdateRequest request, ServerCallContext context)
        {
            var user = _state.SessionUser(context);
            lock (_state.Lock)
            {
                var response = new UpdateResponse();
                foreach (var body in request.Created)
                {
                    if (body.Id == "")
                        body.Id = Guid.NewGuid().ToString();
                    _state.Layouts.Items.Add(new LayoutFull
                    {
                        Meta = new LayoutMeta { LayoutId = body.Id, OwnedByUser = true, HasWriteAccess = true, OwnerId = user.Index, Etag = etag() },
                        Body = body
                    });
                    response.CreatedLayouts.Add(body.Id);
                }
                foreach (var modified in request.Modified)
                {
                    var layout = find(modified.Body.Id);
                    if (layout == null)
                        continue;
                    layout.Body = modified.Body;
                    layout.Meta.Etag = etag();
                }
                foreach (var removed in request.Removed)
                    _state.Layouts.Items.Remove(find(removed));
                // The list's order is the layouts' order.
                foreach (var ordering in request.Ordering)
                {
                    var layout = find(ordering.LayoutId);
                    if (layout == null)
                        continue;
                    _state.Layouts.Items.Remove(layout);
                    _state.Layouts.Items.Insert(Math.Max(0, Math.Min(ordering.NewPosition, _state.Layouts.Items.Count)), layout);
                }
                // The default flag comes with the current layout.
                if (request.CurrentLayoutId != "")
                {
                    _state.Layouts.Current = request.CurrentLayoutId;
                    _state.Layouts.UseCurrentLayoutAsDefault = request.UseCurrentLayoutAsDefault;
                }
                if (request.Specials != null)
                    _state.Layouts.SpecialLayouts = request.Specials;
                foreach (var slideshow in request.UpdatedSlideshows)
                {
                    // A new slideshow (the default one the client makes with its first layout) has none to replace.
                    var old = _state.Layouts.Slideshows.FirstOrDefault(s => s.Id == slideshow.Id);
                    if (old != null)
                        _state.Layouts.Slideshows.Remove(old);
                    _state.Layouts.Slideshows.Add(slideshow);
                }
                foreach (var removed in request.RemovedSlideshows)
                    _state.Layouts.Slideshows.Remove(_state.Layouts.Slideshows.FirstOrDefault(s => s.Id == removed));
                return Task.FromResult(response);
            }
        }

        private LayoutFull find(string layoutId)
        {
            return _state.Layouts.Items.FirstOrDefault(l => l.Meta.LayoutId == layoutId);
        }

        private static string etag()
        {
            return Guid.NewGuid().ToString("N");
        }
    }
}
