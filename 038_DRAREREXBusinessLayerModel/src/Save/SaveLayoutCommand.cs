/*
 * Gathers layout changes into one UpdateRequest and sends them through an ILayoutManager inside a
 * save transaction. UpdateLayout queues modified layouts with their Etag, and AddNewLayout queues
 * a created layout together with its position and slideshow. ExecuteAsync opens the transaction
 * and links token cancellation to CancelSaveTransaction. It runs SaveAsync unless IsEmpty, then
 * ends the transaction with the request and raises Completed whether or not it failed. Subclasses
 * override SaveAsync and IsEmpty to add more data to the same run.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using Norvivio.Bl.Layout;

namespace DRAREREX.BusinessLayer.Model.Save
{
    /// <summary>Command object for saving layout objects to the server or  another storages.</summary>
    public partial class SaveLayoutCommand : ISaveLayoutCommand
    {
        /// <summary>
        /// IsEmpty and SaveAsync compare against this shared instance through UpdateRequest.Equals
        /// to tell whether anything was queued.
        /// </summary>
        private static readonly UpdateRequest _emptyRequest = new UpdateRequest();

        /// <summary>
        /// Holds nothing; disposing it marks the command disposed, which IsDisposed reports.
        /// </summary>
        private readonly SingleAssignmentDisposable _cleanup = new SingleAssignmentDisposable();
        /// <summary>
        /// Protected so subclasses can reach the same manager that owns the transaction.
        /// </summary>
        protected readonly ILayoutManager LayoutManager;

        /// <summary>Logger object for this instance.</summary>
        protected ILogger Log
        {
            // A new context-bound logger is fetched on each access.
            get { return Framework.BaseUtils.Logging.Log.WithContext(this); }
        }

        /// <summary>Get flag indicated that some error occurred while saving. </summary>
        /// Make sure that this flag set correctly by the time the <see cref="ISaveCommand.Completed" /> event raised.
        public bool ErrorOccurred { get; protected set; }

        /// <inheritdoc/>
        public Guid CommandId { get; private set; }

        /// <inheritdoc/>
        public bool IsDisposed
        {
            get { return _cleanup.IsDisposed; }
        }

        /// <summary>
        /// Virtual so subclasses can count other kinds of pending changes as well.
        /// </summary>
        public virtual bool IsEmpty
        {
            get { return LayoutUpdateRequest.Equals(_emptyRequest); }
        }

        public UpdateRequest LayoutUpdateRequest { get; }

        /// <inheritdoc/>
        public event EventHandler<SaveProcessCompletedEventArgs> Completed;

        /// <inheritdoc/>
        public virtual void Dispose()
        {
            _cleanup.Dispose();
        }

        public SaveLayoutCommand(ILayoutManager layoutManager, UpdateRequest updateRequest = null)
        {
            CommandId = Guid.NewGuid();
            LayoutManager = Guard.ArgumentNotNull(layoutManager, "layoutManager");
            // With no request given, a fresh one is used, which starts out equal to the empty
            // request.
            LayoutUpdateRequest = updateRequest ?? new UpdateRequest();
        }

        public void UpdateLayout(ILayout layout)
        {
            var model = new global::Norvivio.Bl.Layout.Layout(layout);

            LayoutUpdateRequest.Modified.Add(new TaggedLayout { Body = model, Etag = layout.Etag });
        }

        public void AddNewLayout(ILayout layout,
            IList<Guid> layoutOrder, Slideshow slideshow)
        {
            var model =  new global::Norvivio.Bl.Layout.Layout(layout);

            LayoutUpdateRequest.Created.Add(model);

            // NewPosition is the layout's index in layoutOrder, so for order [A, B, C] layout B
            // gets 1; a Guid missing from the list gives -1.
            var ordering = new UpdateOrdering()
            {
                LayoutId = layout.LayoutGuid.ToString(),
                NewPosition = layoutOrder.IndexOf(layout.LayoutGuid)
            };
            LayoutUpdateRequest.Ordering.Add(ordering);

            LayoutUpdateRequest.UpdatedSlideshows.Add(slideshow);
        }

        public async Task ExecuteAsync(CancellationToken token = default(CancellationToken))
        {
            // Reset so an earlier failed run does not mark this one as failed.
            ErrorOccurred = false;
            LayoutManager.BeginSaveTransaction();
            // Cancelling the token cancels the manager's open save transaction; the registration
            // lasts only for this run and is disposed before the transaction ends.
            var registration = token.Register(() => LayoutManager.CancelSaveTransaction());

            try
            {
                // An exception here is logged and sets ErrorOccurred; it is not rethrown.
                if (!IsEmpty)
                    await SaveAsync(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ErrorOccurred = true;

                Log.Error(ex, "Exception while saving layout changes.");
            }
            finally
            {
                // Dropped before EndSaveTransaction, so cancelling from now on no longer calls
                // CancelSaveTransaction.
                registration.Dispose();
                try
                {
                    // A failure here is only logged and leaves ErrorOccurred unchanged.
                    LayoutManager.EndSaveTransaction(LayoutUpdateRequest);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Exception while saving layout changes in LayoutManager.");
                }
                finally
                {
                    Log.Trace("Save layout completed");
                    // Completed is raised on every path, carrying success as !ErrorOccurred.
                    onSaveProcessCompleted();
                }
            }
        }

        protected virtual async Task SaveAsync(CancellationToken token = default(CancellationToken))
        {
            Cancelled = token.IsCancellationRequested;
            // Save runs only while the command is not disposed.
            if (!IsDisposed)
                Save();

            // After Save, nothing is sent if the command was disposed, the token was cancelled, or
            // the request still equals the empty one.
            if (IsDisposed || token.IsCancellationRequested || LayoutUpdateRequest.Equals(_emptyRequest))
                return;

            await LayoutManager.SaveLayoutsAsync(LayoutUpdateRequest, token).ConfigureAwait(false);
        }

        private void onSaveProcessCompleted()
        {
            CallHelper.Call<SaveProcessCompletedEventArgs>(Completed, this, new SaveProcessCompletedEventArgs(!ErrorOccurred));
        }
    }
}
