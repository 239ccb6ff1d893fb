/*
 * Gathers configuration changes into one pending request and sends them to the root container's
 * configuration service in up to three ordered calls. Callers merge changes with AddChanges.
 * CommitAsync then takes the pending request atomically and splits it into three parts: added
 * items; the first change per Uid with removals and unit resets; and repeated changes per Uid.
 * Only the non-empty parts are sent, one after another. Separately, a reference count fed by
 * AddRef and Dispose runs the supplied cleanup and completes the awaitable task once every holder
 * has let go.
 */
using DRAREREX.BusinessLayer.Contracts;
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
namespace DRAREREX.BusinessLayer.NblServices
{
    public class ChangeConfigTransaction : IDisposable
    {
        private readonly IRootContainer _root;

        private Norvivio.Bl.Config.ChangeConfigRequest _request;

        private readonly RefCountDisposable _refCountDisposable;

        private readonly TaskCompletionSource<bool> _tcs;

        private readonly bool _addFirst;

        /// <summary>
        /// When addFirst is true, added items are sent before any changes at commit time; otherwise
        /// they are sent last.
        /// </summary>
        public ChangeConfigTransaction(IRootContainer root, IDisposable cleanup, bool addFirst = false)
        {
            _root = root;
            _request = new Norvivio.Bl.Config.ChangeConfigRequest();
            // The cleanup runs only after this transaction and every reference from AddRef have
            // been disposed. The lambda reads _tcs when it runs, so the field has been assigned by
            // then.
            _refCountDisposable = new RefCountDisposable(Disposable.Create(() =>
            {
                cleanup.Dispose();
                _tcs.TrySetResult(true);
            }));
            _tcs = new TaskCompletionSource<bool>();
            _addFirst = addFirst;
        }

        public Task Task => _tcs.Task;

        public Norvivio.Bl.Config.ChangeConfigRequest Request => _request;

        public IDisposable AddRef()
        {
            return _refCountDisposable.GetDisposable();
        }

        public void AddChanges(Norvivio.Bl.Config.ChangeConfigRequest changes)
        {
            Request.MergeFrom(changes);
        }

        public void Dispose()
        {
            // The wrapped cleanup completes the task once the last outstanding reference is
            // released. Until then, awaiting this object keeps waiting.
            _refCountDisposable.Dispose();
        }

        public async Task<Norvivio.Bl.Config.ChangeConfigRequest> CommitAsync(CancellationToken token)
        {
            // Swapping in a fresh request means changes merged after this point go into the next
            // commit, not this one.
            var request = Interlocked.Exchange(ref _request, new Norvivio.Bl.Config.ChangeConfigRequest());
            if (request.IsEmpty)
            {
                return null; // return null if changes not available
            }

            var changed = request.Changed.ToList(); // separate changes
            request.Changed.Clear();

            var otherChanged = new Norvivio.Bl.Config.ChangeConfigRequest();
            var changedIds = new global::System.Collections.Generic.HashSet<string>();
            foreach (var c in changed)
            {
                // Example: changes with Uids A, B, A give request.Changed [A, B] and otherChanged
                // [A], so each call carries at most one change per Uid.
                if (changedIds.Add(c.Uid)) // if changes are the first one with current Uid -> add it to common changes
                {
                    request.Changed.Add(c);
                }
                else // if changes are not the first one with current Uid -> add it to otherChanged changes
                {
                    otherChanged.Changed.Add(c);
                }
            }

            var added = new Norvivio.Bl.Config.ChangeConfigRequest();
            added.Added.Add(request.Added);
            var changed2 = new Norvivio.Bl.Config.ChangeConfigRequest();
            changed2.Changed.Add(request.Changed);
            changed2.Removed.Add(request.Removed);
            changed2.ResetUnits.Add(request.ResetUnits);

            // A failed unit in any call throws UnitsFailedException, and the calls after it are
            // not sent.
            await executeInOrderAsync(added, changed2, otherChanged, token).ConfigureAwait(false);

            // The repeated changes are appended back, so the returned request lists every change
            // sent, with first occurrences before repeats.
            request.Changed.Add(otherChanged.Changed);
            return request;
        }

        private async Task executeInOrderAsync(Norvivio.Bl.Config.ChangeConfigRequest added, Norvivio.Bl.Config.ChangeConfigRequest changed, Norvivio.Bl.Config.ChangeConfigRequest otherChanged, CancellationToken token)
        {
            if (_addFirst)
            {
                await sendChangeConfigRequestAsync(added, token).ConfigureAwait(false);
                await sendChangeConfigRequestAsync(changed, token).ConfigureAwait(false);
                await sendChangeConfigRequestAsync(otherChanged, token).ConfigureAwait(false);
            }
            else
            {
                await sendChangeConfigRequestAsync(changed, token).ConfigureAwait(false);
                await sendChangeConfigRequestAsync(otherChanged, token).ConfigureAwait(false);
                await sendChangeConfigRequestAsync(added, token).ConfigureAwait(false);
            }
        }

        private async Task sendChangeConfigRequestAsync(Norvivio.Bl.Config.ChangeConfigRequest request, CancellationToken token)
        {
            if (request.IsEmpty)
            {
                return;
            }

            var response = await _root.ConfigurationService.ChangeConfigStreamAsync(request, token).ConfigureAwait(false);

            if (response.Failed.Any())
            {
                throw new UnitsFailedException(response.Failed, null);
            }
        }

        //This result gives to await
        public global::System.Runtime.CompilerServices.TaskAwaiter<bool> GetAwaiter() => _tcs.Task.GetAwaiter();
    }
}
