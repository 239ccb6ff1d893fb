/*
 * Tracks a set of archive action process adapters that share one progress panel, which shows one
 * current adapter at a time; subclasses render it through SetPanelInfo. AddAdapter hooks an
 * adapter's error, completion and update events, and stopAdapterWork reverses this: it unhooks
 * those events, drops the adapter from Adapters and asks ActionProcessor to stop it. Panel
 * requests for next, previous, close and close-all move CurrentAdapter through the list with
 * wrap-around, then refresh the count, the position and the averaged percentage. Error and
 * completion reports reach the abstract OnError and OnCompleted handlers through the UI
 * synchronizer taken from ServiceLocator. Dispose unwires the panel events and stops every
 * remaining adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model.Export;
using DRAREREX.System.Video.Controllers;

namespace DRAREREX.System.Video.Controllers
{
    public abstract partial class ArchiveActionPanelController<TPanel>
        where TPanel : IArchiveActionProgressPanel
    {
        protected TPanel ActionPanel { get; private set; }
        /// <summary>
        /// Live list of adapters; its order drives next/previous navigation and the position shown,
        /// and stopAdapterWork is the only place here that removes entries.
        /// </summary>
        protected IList<IArchiveActionProcessAdapter> Adapters { get; private set; }

        protected IArchiveActionProcessor ActionProcessor { get; set; }
        protected INotificationPanelManager NotificationPanelManager { get; set; }
        /// <summary>
        /// May be null; after the last adapter is closed it can still refer to an adapter no longer
        /// in Adapters, and IndexOf then yields -1.
        /// </summary>
        protected IArchiveActionProcessAdapter CurrentAdapter { get; set; }

        /// <summary>
        /// Detaches the panel handlers first, then stops every remaining adapter, which empties
        /// Adapters and tells ActionProcessor to stop each one.
        /// </summary>
        public virtual void Dispose()
        {
            unsubscribeFromBaseEvents();
            stopAdapters(Adapters);
        }

        /// <summary>
        /// The three handlers hooked here are the same three that stopAdapterWork detaches, so the
        /// two methods must stay in step.
        /// </summary>
        protected void AddAdapter(IArchiveActionProcessAdapter adapter)
        {
            adapter.ErrorOccurred += adapter_ErrorOccured;
            adapter.Completed += adapter_Completed;
            adapter.ActionUpdated += adapter_ActionUpdated;

            Adapters.Add(adapter);
        }

        private void adapter_ActionUpdated(object sender, EventArgs e)
        {
            UpdateCurrentAdapter();
        }

        /// <summary>
        /// Does nothing while no adapter is current; otherwise re-renders it and re-evaluates the
        /// close-all switch.
        /// </summary>
        protected void UpdateCurrentAdapter()
        {
            if (CurrentAdapter == null)
            {
                return;
            }

            SetPanelInfo(CurrentAdapter);
            setCloseAllMessageEnables();
        }

        #region Base events

        private void setCloseAllMessageEnables()
        {
            // Close-all is enabled once any single adapter has finished, since that command
            // removes only finished adapters.
            ActionPanel.IsCloseAllMessageEnable = Adapters.Any(adapter => adapter.IsActionFinish);
        }

        protected void SubscribeToBaseEvents()
        {
            ActionPanel.StopActionRequest += exportPanel_StopActionRequest;
            ActionPanel.NextActionInfoRequest += exportPanel_NextActionInfoRequest;
            ActionPanel.PreviousActionInfoRequest += exportPanel_PreviousActionInfoRequest;
            ActionPanel.CloseAllMessages += exportPanel_CloseAllMessages;
            ActionPanel.CloseMessage += exportPanel_CloseMessage;
        }

        private void unsubscribeFromBaseEvents()
        {
            ActionPanel.StopActionRequest -= exportPanel_StopActionRequest;
            ActionPanel.NextActionInfoRequest -= exportPanel_NextActionInfoRequest;
            ActionPanel.PreviousActionInfoRequest -= exportPanel_PreviousActionInfoRequest;
            ActionPanel.CloseAllMessages -= exportPanel_CloseAllMessages;
            ActionPanel.CloseMessage -= exportPanel_CloseMessage;
        }

        protected void SetCountMessagesInfo()
        {
            // Position is 1-based: with three adapters and the current one at index 1, the panel
            // gets 3, 2 and the average; a current adapter missing from the list gives position 0.
            ActionPanel.SetGeneralInformation(Adapters.Count, Adapters.IndexOf(CurrentAdapter) + 1, GetTotalPercentage());
        }

        protected virtual int GetTotalPercentage()
        {
            // Guards the division below; an empty list reports 0%.
            if (Adapters.Count == 0)
            {
                return 0;
            }

            var totalPercentages = 0;
            foreach (var adapter in Adapters)
            {
                var currentProgressPercent = adapter.ActionPercent;
                totalPercentages += currentProgressPercent;
            }
            // Integer average, truncated: adapters at 50% and 75% give 125 / 2 = 62.
            return totalPercentages / Adapters.Count;
        }

        private void exportPanel_CloseMessage(object sender, EventArgs e)
        {
            CloseMessage();
        }

        private void exportPanel_CloseAllMessages(object sender, EventArgs e)
        {
            stopAdapters(Adapters.Where(adapter => adapter.IsActionFinish));

            // If any adapters are left, the first one becomes current, whichever adapter was
            // current before.
            if (Adapters.Count > 0)
            {
                SetPanelInfo(CurrentAdapter = Adapters[0]);
                return;
            }
            tryClosePanel();
        }

        private void stopAdapters(IEnumerable<IArchiveActionProcessAdapter> adapters)
        {
            // Each stopAdapterWork call removes its adapter from Adapters, so the walk goes over
            // CreateBufferedIterator's result instead of the live list or a lazy filter over it.
            adapters.CreateBufferedIterator().ForEach(stopAdapterWork);
        }

        private void stopAdapterWork(IArchiveActionProcessAdapter adapter)
        {
            adapter.ErrorOccurred -= adapter_ErrorOccured;
            adapter.Completed -= adapter_Completed;
            adapter.ActionUpdated -= adapter_ActionUpdated;

            Adapters.Remove(adapter);

            // The events are unhooked before ActionProcessor is told to stop the adapter, so no
            // later event from this adapter reaches these handlers.
            ActionProcessor.StopAdapterWork(adapter);
        }

        protected void CloseMessage(IArchiveActionProcessAdapter adapter)
        {
            // The current adapter goes through the navigating overload so the panel moves off it
            // first; any other adapter is simply stopped and the counts are refreshed.
            if (CurrentAdapter.Equals(adapter))
            {
                CloseMessage();
                return;
            }
            stopAdapterWork(adapter);
            SetCountMessagesInfo();
        }

        protected void CloseMessage()
        {
            if (CurrentAdapter == null)
            {
                return;
            }

            var closedAdapter = CurrentAdapter;

            // Navigation runs before removal so IndexOf can still find the closing adapter:
            // closing index 2 of 3 wraps to index 0, and closing index 0 of 3 moves to index 1.
            if (Adapters.Count > 1)
            {
                trySetNextAdapter();
            }
            else
            {
                tryClosePanel();
            }

            stopAdapterWork(closedAdapter);

            SetCountMessagesInfo();
        }

        private void exportPanel_PreviousActionInfoRequest(object sender, EventArgs e)
        {
            trySetPreviousAdapter();
            SetCountMessagesInfo();
        }

        private void exportPanel_NextActionInfoRequest(object sender, EventArgs e)
        {
            trySetNextAdapter();
            SetCountMessagesInfo();
        }

        private void exportPanel_StopActionRequest(object sender, EventArgs e)
        {
            OnStopActionRequest();
        }

        #endregion

        #region Export events

        private void adapter_Completed(object sender, EventArgs args)
        {
            if (sender is IArchiveActionProcessAdapter)
            {
                // Completion is marshalled to the UI thread; OnCompleted gets no reference to the
                // adapter that completed.
                ServiceLocator.GetInstance<global::System.ComponentModel.ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(OnCompleted);
            }
        }

        private void adapter_ErrorOccured(object sender, DataEventArgs<string> e)
        {
            var adapter = sender as IArchiveActionProcessAdapter;
            if (adapter != null)
            {
                // The lambda captures both the adapter and the message, so OnError still has them
                // when it runs on the UI thread.
                ServiceLocator.GetInstance<global::System.ComponentModel.ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(() => OnError(adapter, e.Data));
            }
        }

        /// <summary>
        /// OnError and OnCompleted run after marshalling through the synchronizer, while
        /// OnStopActionRequest runs straight from the panel's stop event.
        /// </summary>
        protected abstract void OnError(IArchiveActionProcessAdapter adapter, string message);

        protected abstract void OnStopActionRequest();

        protected abstract void OnCompleted();

        #endregion

        #region UI region

        /// <summary>
        /// Called whenever CurrentAdapter changes or the current adapter reports an update.
        /// </summary>
        protected abstract void SetPanelInfo(IArchiveActionProcessAdapter adapter);

        private void trySetPreviousAdapter()
        {
            // A single adapter has no neighbour, so navigation does nothing.
            if (Adapters.Count == 1)
            {
                return;
            }

            // The default wraps back to the last adapter when the current one is at index 0 or is
            // not found (-1); with three adapters, index 0 goes to 2 and index 2 goes to 1.
            var adapterIndex = Adapters.Count - 1;
            if (CurrentAdapter != null)
            {
                var currentIndex = Adapters.IndexOf(CurrentAdapter);
                if (currentIndex > 0)
                {
                    adapterIndex = currentIndex - 1;
                }
            }
            SetPanelInfo(CurrentAdapter = Adapters[adapterIndex]);
        }

        private void trySetNextAdapter()
        {
            if (Adapters.Count == 1)
            {
                return;
            }

            // The default wraps forward to index 0; a current adapter that is not found gives -1,
            // which also lands on 0, and with three adapters index 2 wraps to 0.
            var adapterIndex = 0;
            if (CurrentAdapter != null)
            {
                var currentIndex = Adapters.IndexOf(CurrentAdapter);
                if (currentIndex < Adapters.Count - 1)
                {
                    adapterIndex = currentIndex + 1;
                }
            }
            SetPanelInfo(CurrentAdapter = Adapters[adapterIndex]);
        }
        #endregion
    }
}
