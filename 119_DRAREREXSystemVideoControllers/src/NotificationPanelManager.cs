/*
 * Keeps an ordered list of notification messages and shows one of them at a time on a notification
 * panel. Messages come from AddMessage calls and from error events raised by the event processor.
 * Those events are buffered for 500 ms, passed through ObserveOnMain, sorted by event time,
 * skipped when their Id is already listed, and then added. Panel events move through the list,
 * accept the current message or close all of them. Error events are only subscribed while system
 * journal access is granted, which is checked again on UI option changes and main root changes.
 * Dispose ends the Rx pipelines and removes every handler.
 */
namespace DRAREREX.System.Video.Controllers
{
    using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.BusinessLayer.Contracts.SystemEvents;
    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.BaseUtils.Logging;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.Contracts.TopPanel;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
    using Norvivio.Bl.Events;
    using EEventType = Norvivio.Bl.Events.EEventType;
    using Norvivio.Bl.Security;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Reactive;
    using global::System.Reactive.Disposables;
    using global::System.Reactive.Linq;
    using global::System.Reactive.Subjects;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.NotificationPanel;

    public sealed partial class NotificationPanelManager : INotificationPanelManager
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<NotificationPanelManager>();

        /// <summary>
        /// Length of the buffering window: all error events that arrive within one 500 ms window
        /// are handled together as a single batch.
        /// </summary>
        private const int WAIT_MILLISECONDS = 500;

        private readonly INotificationPanel _notificationPanel;

        /// <summary>
        /// Ordering rule: normal messages come first and high-priority messages form a contiguous
        /// block at the end, because addMessage inserts new messages just before that block.
        /// </summary>
        private readonly List<NotificationMessage> _messageList;

        private readonly Subject<Unit> _onDisplayMessageChanged;

        private readonly Subject<ISystemEvent> _onErrorMessageReceived;

        private readonly CompositeDisposable _cleanup;

        private IConfigurationManager _configManager;

        private readonly IRootCollection _rootCollection;

        /// <summary>
        /// Position in _messageList of the message on the panel. It is 0 when the list is empty
        /// after a close-all or after the last message is accepted.
        /// </summary>
        private int _displayMessageIndex;

        public NotificationPanelManager(INotificationPanel notificationPanel, IRootCollection rootCollection)
        {
            _notificationPanel = Guard.ArgumentNotNull(notificationPanel, nameof(notificationPanel));
            _rootCollection = Guard.ArgumentNotNull(rootCollection, nameof(rootCollection));
            _configManager = _rootCollection.MainRoot.ConfigurationManager;
            _messageList = new List<NotificationMessage>();
            _onDisplayMessageChanged = new Subject<Unit>();
            _onErrorMessageReceived = new Subject<ISystemEvent>();
            // Disposing this composite ends both subscriptions, runs unsubscribeFromEvents and
            // completes both subjects. Empty buffers are filtered out, so the batch handler only
            // runs when errors actually arrived.
            _cleanup = new CompositeDisposable
            {
                _onDisplayMessageChanged.ObserveOnMain().Subscribe(onDisplayMessageChanged),
                _onErrorMessageReceived.Buffer(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS))
                    .Where(events => events.Count > 0)
                    .ObserveOnMain()
                    .Subscribe(onErrorMessagesBuffered),
                Disposable.Create(unsubscribeFromEvents),
                _onDisplayMessageChanged,
                _onErrorMessageReceived
            };

            // The panel starts hidden; it is shown with the first message.
            _notificationPanel.IsVisible = false;

            _rootCollection.MainRootChanged += rootCollection_MainRootChanged;
            subscribeToEvents();
            // Decides once at construction, from system journal access, whether to listen for
            // error events.
            handleNeedOfNewErrorMessageProcessing();
        }

        public void Dispose()
        {
            if (_cleanup.IsDisposed)
            {
                return;
            }

            _cleanup.Dispose();
        }

        public bool GetTimeRange(out DateTime begin, out DateTime end)
        {
            // An empty list yields false with both bounds set to DateTime.MinValue. Otherwise the
            // bounds are the earliest and latest message times.
            if (_messageList.Count == 0)
            {
                begin = end = DateTime.MinValue;
                return false;
            }

            begin = _messageList.Min(o => o.Time);
            end = _messageList.Max(o => o.Time);

            return true;
        }

        public void AddMessage(
            string message,
            bool isHighPriority,
            bool checkAccess = false,
            bool canBeMerged = false)
        {
            addMessageIfCanShowMessages(message, isHighPriority, Guid.NewGuid(), DateTime.Now, checkAccess, canBeMerged);
        }

        private void addMessageIfCanShowMessages(
            string message,
            bool isHighPriority,
            Guid id,
            DateTime time,
            bool checkAccess = false,
            bool canBeMerged = false)
        {
            IUIOptions uiOptions = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;

            // While video wall mode is on for either monitor, messages are dropped before any
            // access check or merge.
            if (uiOptions.UseVideoWallModeOnMainMonitor || uiOptions.UseVideoWallModeOnAdditionMonitor)
            {
                return;
            }

            // The access check runs only when checkAccess is set. Error events pass true, while
            // AddMessage defaults to false.
            if (checkAccess && !DRAREREX.BusinessLayer.Utility.SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.SystemJournal))
            {
                return;
            }

            addMessage(message, isHighPriority, id, time, canBeMerged);
        }

        private void addMessage(string message, bool isHighPriority, Guid id, DateTime time, bool canBeMerged = false)
        {
            Guard.ArgumentNotNullOrEmpty(message, nameof(message));

            // Merging matches the last message with the same text and priority. The merged message
            // keeps its Id and position, only its time changes, and the panel is not refreshed.
            var existingIndex = canBeMerged
                ? _messageList.FindLastIndex(m => m.Text == message && m.IsHighPriority == isHighPriority)
                : -1;

            if (existingIndex >= 0)
            {
                var existingMessage = _messageList[existingIndex];
                // The List indexer returns a copy of the struct, so the changed copy must be
                // written back or the new time is lost.
                existingMessage.Time = time;
                _messageList[existingIndex] = existingMessage;
                return;
            }

            var highPriorityMessageCount = _messageList.Count(o => o.IsHighPriority);

            // When there are no high-priority messages yet, the new message is appended and
            // displayed, whatever its own priority.
            if (highPriorityMessageCount == 0)
            {
                _messageList.Add(
                    new NotificationMessage
                    {
                        IsHighPriority = isHighPriority,
                        Text = message,
                        Time = time,
                        Id = id
                    });

                _displayMessageIndex = _messageList.Count - 1;
                _onDisplayMessageChanged.OnNext(Unit.Default);

                return;
            }

            // Example: [L1, H1, H2] has two high-priority messages, so the position is 3 - 2 = 1
            // and the list becomes [L1, new, H1, H2].
            var insertPosition = _messageList.Count - highPriorityMessageCount; // Initialize with inserting before last highPriorityMessageCount
            var notificationMessage = new NotificationMessage
                                          {
                                              IsHighPriority = isHighPriority,
                                              Text = message,
                                              Time = time,
                                              Id = id
                                          };
            _messageList.Insert(insertPosition, notificationMessage);

            // Shifts the index so it still points at the same message after the insert moved it
            // one place right.
            if (_displayMessageIndex >= insertPosition)
            {
                ++_displayMessageIndex;
            }

            var displayedMessage = _messageList[_displayMessageIndex];
            // The display jumps to the new message only when it has the same priority as the one
            // shown. Example: showing H1 in [L1, H1], adding L2 at 1 moves the index to 2 and
            // stays on H1 without a refresh, whereas adding H2 shows H2 at index 1.
            if (displayedMessage.IsHighPriority == isHighPriority)
            {
                _displayMessageIndex = insertPosition;
                _onDisplayMessageChanged.OnNext(Unit.Default);
            }
        }

        private void unsubscribeFromEvents()
        {
            _rootCollection.MainRootChanged -= rootCollection_MainRootChanged;

            unsubscribeFromSystemJournalDataService();

            // Detaches from the configuration manager currently held, which may have been replaced
            // after a main root change.
            _configManager.ConfigurationChanged -= configManager_ConfigurationChanged;

            unsubscribeFromNotificationPanelEvents();
        }

        private void unsubscribeFromNotificationPanelEvents()
        {
            _notificationPanel.SkinApplied -= notificationPanel_SkinApplied;
            _notificationPanel.MessageAccepted -= notificationPanel_MessageAccepted;
            _notificationPanel.NextMessageRequest -= notificationPanel_NextMessageRequest;
            _notificationPanel.PreviousMessageRequest -= notificationPanel_PreviousMessageRequest;
            _notificationPanel.CloseAllMessageRequested -= notificationPanel_CloseAllMessageRequested;
        }

        private void subscribeToEvents()
        {
            _configManager.ConfigurationChanged += configManager_ConfigurationChanged;

            subscribeToNotificationPanelEvents();
        }

        private void subscribeToNotificationPanelEvents()
        {
            _notificationPanel.SkinApplied += notificationPanel_SkinApplied;
            _notificationPanel.MessageAccepted += notificationPanel_MessageAccepted;
            _notificationPanel.NextMessageRequest += notificationPanel_NextMessageRequest;
            _notificationPanel.PreviousMessageRequest += notificationPanel_PreviousMessageRequest;
            _notificationPanel.CloseAllMessageRequested += notificationPanel_CloseAllMessageRequested;
        }

        private void notificationPanel_CloseAllMessageRequested(object sender, EventArgs e)
        {
            closeAllMessage();
        }

        private void closeAllMessage()
        {
            // Resets the index and clears the list, so updateDisplayMessage blanks and hides the
            // panel.
            _displayMessageIndex = 0;
            _messageList.Clear();
            updateDisplayMessage();
        }

        private void configManager_ConfigurationChanged(object sender, DataEventArgs<ConfigurationSettingsGroup> e)
        {
            if (e.Data == ConfigurationSettingsGroup.UIOptions)
            {
                handleNeedOfNewErrorMessageProcessing();
            }
        }

        private void handleNeedOfNewErrorMessageProcessing()
        {
            // Called at start, on UI option changes and on main root changes. With access it
            // subscribes to error events; without access it unsubscribes and clears all messages
            // if the panel shows text.
            if (DRAREREX.BusinessLayer.Utility.SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.SystemJournal))
            {
                subscribeToSystemJournalDataService();
                return;
            }

            unsubscribeFromSystemJournalDataService();

            if (!string.IsNullOrEmpty(_notificationPanel.Message))
            {
                closeAllMessage();
            }
        }

        private void subscribeToSystemJournalDataService()
        {
            // The processor is resolved from the service locator on each call. Unsubscribing
            // tolerates a null result.
            var eventProcessor = DependencyInjector.ServiceLocator.GetInstance<IEventProcessor>();
            eventProcessor.NewErrorMessageReceived += eventProcessor_NewErrorMessageReceived;
        }

        private void unsubscribeFromSystemJournalDataService()
        {
            var eventProcessor = DependencyInjector.ServiceLocator.GetInstance<IEventProcessor>();
            if (eventProcessor != null)
            {
                eventProcessor.NewErrorMessageReceived -= eventProcessor_NewErrorMessageReceived;
            }
        }

        private void notificationPanel_SkinApplied(object sender, EventArgs e)
        {
            initialize();
        }

        private void initialize()
        {
            // After each applied skin, the panel keeps its width and takes its own PanelHeight.
            _notificationPanel.Size = new Size(_notificationPanel.Width, _notificationPanel.PanelHeight);
        }

        private void notificationPanel_NextMessageRequest(object sender, EventArgs e)
        {
            // Clamped to the last index. On an empty list this gives -1, but updateDisplayMessage
            // returns on the zero count before using it.
            _displayMessageIndex = Math.Min(_displayMessageIndex + 1, _messageList.Count - 1);
            updateDisplayMessage();
        }

        private void updateDisplayMessage()
        {
            var messageCount = _messageList.Count;

            if (messageCount == 0)
            {
                _notificationPanel.Message = string.Empty;
                _notificationPanel.IsVisible = false;
                return;
            }

            // An index past the end leaves the panel unchanged.
            if (_displayMessageIndex >= messageCount)
            {
                return;
            }

            try
            {
                _notificationPanel.Message = _messageList[_displayMessageIndex].Text;
                // The position is shown 1-based, so index 0 of 3 messages appears as 1 of 3.
                _notificationPanel.SetMessageCount(messageCount, _displayMessageIndex + 1);

                if (!_notificationPanel.IsVisible)
                {
                    _notificationPanel.IsVisible = true;
                }
            }
            catch (Exception exception)
            {
                // Panel failures are logged as warnings, so they do not propagate into the event
                // handlers or the Rx subscription.
                Log.Warn(exception, "Failed to update notification panel message.");
            }
        }

        private void notificationPanel_PreviousMessageRequest(object sender, EventArgs e)
        {
            _displayMessageIndex = Math.Max(_displayMessageIndex - 1, 0);
            updateDisplayMessage();
        }

        private void notificationPanel_MessageAccepted(object sender, EventArgs e)
        {
            _messageList.RemoveAt(_displayMessageIndex);

            // The index is kept, so the next message slides into view. Example: removing index 2
            // of three messages leaves two, and the index is clamped to 1.
            _displayMessageIndex = _messageList.Count > 0 ? Math.Min(_displayMessageIndex, _messageList.Count - 1) : 0;
            updateDisplayMessage();
        }

        private void eventProcessor_NewErrorMessageReceived(object sender, DataEventArgs<ISystemEvent> e)
        {
            // Only events with Error severity, other than CameraInitialized, reach the buffer.
            if (!isMatchForNotification(e.Data))
            {
                return;
            }

            _onErrorMessageReceived.OnNext(e.Data);
        }

        private void onErrorMessageReceived(IEnumerable<ISystemEvent> events)
        {
            events
                .OrderBy(sEvent => sEvent.EventTime)
                .ForEach(sEvent =>
                         {
                             // Skips Ids already listed, including one added earlier in the same
                             // batch.
                             if (_messageList.Any(m => m.Id == sEvent.Id))
                             {
                                 return;
                             }

                             // Prefixes the text with the event time in the general "G" format.
                             string alarmMessage = $"{sEvent.EventTime:G} {sEvent.LocalizationText}";
                             // Every event type except Custom is high priority.
                             var isHighPriority = sEvent.EventType != EEventType.Custom;
                             addMessageIfCanShowMessages(alarmMessage, isHighPriority, sEvent.Id, sEvent.EventTime, true);
                         });
        }

        private static bool isMatchForNotification(ISystemEvent systemEvent)
        {
            return systemEvent.JournalSeverity == EJournalSeverity.Error
                   && systemEvent.EventType != EEventType.CameraInitialized;
        }

        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            // Moves the handler to the new root's configuration manager so the old one stops
            // notifying, then checks access again.
            _configManager.ConfigurationChanged -= configManager_ConfigurationChanged;
            _configManager = _rootCollection.MainRoot.ConfigurationManager;
            _configManager.ConfigurationChanged += configManager_ConfigurationChanged;

            handleNeedOfNewErrorMessageProcessing();
        }

        private void onDisplayMessageChanged(Unit unit)
        {
            updateDisplayMessage();
        }

        private void onErrorMessagesBuffered(IList<ISystemEvent> events)
        {
            // Distinct removes repeats using the events' default equality; repeated Ids are caught
            // later by the list check.
            onErrorMessageReceived(events.Distinct());
        }

        private struct NotificationMessage
        {
            public static readonly NotificationMessage Empty = default(NotificationMessage);

            /// <summary>
            /// True only when every field has its default value, compared field-wise against the
            /// default instance.
            /// </summary>
            public bool IsEmpty => Equals(Empty);

            public Guid Id;
            public bool IsHighPriority;
            public string Text;
            public DateTime Time;
        }
    }
}
