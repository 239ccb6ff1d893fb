/*
 * Pages through system journal messages for a UI. Reinitialize opens a server-side enumerator for
 * the filter, and portions of messages are then fetched in the background and filtered again on
 * the client. The results are merged into a cache sorted newest first, and the current page slice
 * is raised through CurrentPageDataUpdated. The paging methods move a first-message index over
 * that cache and request another portion when at most a page plus one message lies past that
 * index. Live messages are buffered and merged on a one-second timer, and background results are
 * marshalled to the UI thread, where a generation counter drops portions requested before the
 * latest Reinitialize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;
using DRAREREX.System.Configuration.Contracts.SystemJournal.Older;
using garvito.ngp.BusinessLayer;
using Timer = System.Windows.Forms.Timer;
using DRAREREX.Framework.BaseUtils;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using SystemMessageSeverity = DRAREREX.BusinessLayer.Contracts.SystemEvents.EJournalSeverity;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
	public class SystemJournalDataService : ISystemJournalDataService, IDisposable
	{
		/// <summary>
		/// Delay in milliseconds before buffered live messages are merged into the cache.
		/// </summary>
		private const int UPDATE_DELAY_TIMER_INTERVAL = 1000;

		private const int REQUEST_PORTION = 500;

		/// <summary>
		/// Non-null while a background portion fetch is pending; cacheNextDataPortion starts no
		/// second fetch until addNextPortionToCache or Reinitialize clears it.
		/// </summary>
		private IAsyncResult _asyncResult;

		/// <summary>
		/// Incremented by every Reinitialize; each fetch captures it first, and its results are
		/// dropped on the UI thread if the value has changed since.
		/// </summary>
		private int _requestGeneration;

		private readonly ISystemMessageService _systemMessageService;

		/// <summary>
		/// Ordered newest first by EventLocalDateTime, with equal messages skipped by
		/// tryAddNewResult; pages are Skip/Take slices of it.
		/// </summary>
		private readonly IList<ISystemJournalMessage> _cache;

		/// <summary>
		/// Live messages waiting for the next timer tick; only touched from marshalled UI-thread
		/// calls.
		/// </summary>
		private readonly IList<ISystemJournalMessage> _newMessageList;

		private int _pageSize;

		/// <summary>
		/// Null before the first Reinitialize and after the server returns an empty portion; read
		/// and replaced under _syncRoot because background threads use it.
		/// </summary>
		private ISystemMessageEnumerator _systemMessageEnumerator;

		private SystemJournalFilter _guiFilter;

		private int _currentPageFirstMessageIndex;

		private readonly Timer _updateDelayTimer;

		private ISynchronizeInvoke _syncInvoke;

		private readonly object _syncRoot = new object();

		private readonly SystemJournalMessageConverter _messageConverter;

		private IBusinessLayerProvider _blProvider;

		private CultureInfo _uiCultureInfo;

		private bool asyncRequestStarted
		{
			get
			{
				return _asyncResult != null;
			}
		}

		/// <summary>
		/// For a page size of 20 this is 21: a fetch is requested once the cache holds at most the
		/// first index plus 21 messages.
		/// </summary>
		private int minimalSizeForRequest
		{
			get
			{
				return _pageSize + 1;
			}
		}

		/// <summary>
		/// Resolved lazily on first use and then reused for all marshalling.
		/// </summary>
		private ISynchronizeInvoke syncInvoke
		{
			get
			{
				if (_syncInvoke == null)
				{
					_syncInvoke = DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>();
				}
				return _syncInvoke;
			}
		}

		public bool IsPreviousPageAvailable
		{
			get
			{
				return _currentPageFirstMessageIndex > 0;
			}
		}

		public bool IsNextPageAvailableInCache
		{
			get
			{
				// With index 40 and page size 20, a cache of 61 gives true and a cache of 60 gives
				// false.
				return _currentPageFirstMessageIndex + _pageSize < _cache.Count;
			}
		}

		public bool IsLoadingProcessActive
		{
			get
			{
				return asyncRequestStarted;
			}
		}

		/// <summary>
		/// When false, every fetch and the export run synchronously on the calling thread.
		/// </summary>
		internal bool IsAsyncRequestAllowed { get; set; }

		public event DataEventHandler<ISystemJournalMessage> NewErrorMessageReceived;

		public event DataEventHandler<IEnumerable<ISystemJournalMessage>> CurrentPageDataUpdated;

		public event DataEventHandler<IEnumerable<ISystemJournalMessage>> ExportFinished;

		public SystemJournalDataService(ISystemMessageService systemMessageService)
		{
			_systemMessageService = Guard.ArgumentNotNull(systemMessageService, "systemMessageService");
			_cache = new List<ISystemJournalMessage>();
			_newMessageList = new List<ISystemJournalMessage>();
			_pageSize = 0;
			IsAsyncRequestAllowed = true;
			_updateDelayTimer = new Timer();
			_updateDelayTimer.Interval = UPDATE_DELAY_TIMER_INTERVAL;
			// Enabling the timer here starts it at once; a tick stops it, and
			// processNewSystemMessage starts it again.
			_updateDelayTimer.Enabled = true;
			_updateDelayTimer.Tick += updateDelayTimer_Tick;
			_messageConverter = new SystemJournalMessageConverter();
			systemMessageService.MessageReceived += systemMessageService_MessageReceived;
			_blProvider = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
			// Captured so that the live-message handler, which may run on another thread, converts
			// with the UI culture.
			_uiCultureInfo = Thread.CurrentThread.CurrentUICulture;
		}

		public void Dispose()
		{
			_systemMessageService.MessageReceived -= systemMessageService_MessageReceived;
		}

		public void Reinitialize(SystemJournalFilter filter, int pageSize)
		{
			Log.Debug("[SystemJournalDataService]: Reinitialize service; pageSize - {0}, filter - {1}", pageSize, _messageConverter.ConvertGuiFilterToString(filter));
			if (_asyncResult != null)
			{
				// Blocks until a pending fetch returns; its results are later discarded because of
				// the generation increment below.
				_asyncResult.AsyncWaitHandle.WaitOne();
				_asyncResult = null;
			}
			Interlocked.Increment(ref _requestGeneration);
			_cache.Clear();
			_currentPageFirstMessageIndex = 0;
			_pageSize = pageSize;
			doReinitilizeDelegate doReinit = new doReinitilizeDelegate(doReinitialize);
			Guard.LogAndAssert(filter.EndDate >= filter.StartDate, "[SystemJournalDataService]: Wrong datetime filter");
			_guiFilter = filter;
			if (IsAsyncRequestAllowed)
			{
				// The caller's UI culture is passed along so that conversion on the pool thread
				// localizes the same way; _asyncResult is not set for this call.
				doReinit.BeginInvoke(filter, Thread.CurrentThread.CurrentUICulture, null, null);
			}
			else
			{
				doReinitialize(filter, Thread.CurrentThread.CurrentUICulture);
			}
		}

		public void GetAllSystemJournalMessages()
		{
			// Reads every matching message independently of the paging cache and reports them
			// through ExportFinished.
			if (IsAsyncRequestAllowed)
			{
				new LocalizedInvoker().BeginInvoke(new MethodInvoker(getAllSystemJournalMessages));
			}
			else
			{
				getAllSystemJournalMessages();
			}
		}

		public IEnumerable<SystemJournalGuiSeverity> GetEventSeverities()
		{
			return _messageConverter.GetEventSeverities();
		}

		public void GetMessagesForNextPage()
		{
			// Moves forward only if the next page starts inside the cache: page 20, index 0, cache
			// 21 moves to index 20 and shows one message, then 21 <= 41 requests more.
			if (IsNextPageAvailableInCache)
			{
				_currentPageFirstMessageIndex += _pageSize;
				onCurrentPageDataUpdated(getMessagesForCurrentPage());
			}
			if (_cache.Count() <= _currentPageFirstMessageIndex + minimalSizeForRequest)
			{
				cacheNextDataPortion();
			}
		}

		public void UpdatePageSize(int pageSize)
		{
			// The first index is kept, so the page still starts at the same message but spans the
			// new size.
			if (_pageSize != pageSize)
			{
				_pageSize = pageSize;
				onCurrentPageDataUpdated(getMessagesForCurrentPage());
				if (_cache.Count() <= _currentPageFirstMessageIndex + minimalSizeForRequest)
				{
					cacheNextDataPortion();
				}
			}
		}

		public void GetMessagesForCurrentPage()
		{
			onCurrentPageDataUpdated(getMessagesForCurrentPage());
		}

		public void GetMessagesForPreviousPage()
		{
			if (IsPreviousPageAvailable)
			{
				_currentPageFirstMessageIndex -= _pageSize;
				// Clamps after a page resize, for example index 15 with a new page size of 20 goes
				// to 0.
				if (_currentPageFirstMessageIndex < 0)
				{
					_currentPageFirstMessageIndex = 0;
				}
				onCurrentPageDataUpdated(getMessagesForCurrentPage());
			}
		}

		private void doReinitialize(SystemJournalFilter filter, CultureInfo mainThreadUICulture)
		{
			// Runs on a pool thread in asynchronous mode, so the culture must be set before any
			// conversion.
			LocalizedInvoker.SetUICulture(mainThreadUICulture);
			try
			{
				lock (_syncRoot)
				{
					if (_systemMessageEnumerator != null)
					{
						// The previous filter's enumerator is released before the new one replaces
						// it.
						_systemMessageEnumerator.Dispose();
					}
					SystemMessageFilter serverFilter = _messageConverter.ConvertGuiFilterIntoServerFilter(filter);
					_systemMessageEnumerator = _systemMessageService.GetMessageEnumerator(serverFilter, 500);
				}
				cacheNextDataPortion();
			}
			catch (Exception ex)
			{
				Guard.RegisterException(ex, "[SystemJournalDataService] Can not get system message enumerator.");
				// Publishes the current, by then empty, page so the UI gets a result even when the
				// enumerator cannot be opened.
				finishCurrentPageDataUpdate();
			}
		}

		private IEnumerable<ISystemJournalMessage> getMessagesForCurrentPage()
		{
			// The sequence is lazy, so handlers see the cache as it is when they enumerate it.
			return _cache.Skip(_currentPageFirstMessageIndex).Take(_pageSize);
		}

		private void cacheNextDataPortion()
		{
			lock (_syncRoot)
			{
				// Значение равно null - в момент запроса данных на следующий диапазон выяснилось, что датаграммы закончились.
				if (_systemMessageEnumerator == null)
				{
					return;
				}
			}
			if (IsAsyncRequestAllowed)
			{
				if (!asyncRequestStarted)
				{
					Action<CultureInfo> cacheDataAction = getNextSystemJournalMessagesPortion;

					// The caller's UI culture is handed to the pool thread; this may run on a
					// background thread when called from doReinitialize.
					_asyncResult = cacheDataAction.BeginInvoke(Thread.CurrentThread.CurrentUICulture, null, null);
				}
			}
			else
			{
				// In synchronous mode the chain through addNextPortionToCache calls back here
				// until a full next page is cached or the enumerator is exhausted.
				getNextSystemJournalMessagesPortion(null);
			}
		}

		private void addNextPortionToCache(IEnumerable<ISystemJournalMessage> journalMessages, bool isAsyncRequest)
		{
			// Reposts itself to the UI thread when needed, so the merge and the cache changes
			// below always happen there.
			if (!syncInvoke.AsyncMarshalToUIThreadIfRequired<IEnumerable<ISystemJournalMessage>, bool>(addNextPortionToCache, journalMessages, isAsyncRequest))
			{
				if (isAsyncRequest)
				{
					// Cleared before the merge so that the follow-up fetch below is allowed to
					// start.
					_asyncResult = null;
				}
				bool isNewMessagesAdded = false;
				foreach (ISystemJournalMessage message in journalMessages)
				{
					isNewMessagesAdded |= tryAddNewResult(message);
				}
				// необходима также проверка на достаточное количество записей, иначе можно не получить новую порцию дат и никогда не продолжить загрузку
				if (!IsNextPageAvailableInCache)
				{
					cacheNextDataPortion();
				}
				// A portion that adds nothing while another fetch has just started raises no page
				// update.
				if (!IsLoadingProcessActive || isNewMessagesAdded)
				{
					finishCurrentPageDataUpdate();
				}
			}
		}

		/// <summary>
		/// Linear scan: an equal message met before the insertion point rejects the new one;
		/// otherwise it goes before the first older message. Cache times 10:05, 10:00 and a new
		/// 10:02 give index 1.
		/// </summary>
		private bool tryAddNewResult(ISystemJournalMessage message)
		{
			for (int i = 0; i < _cache.Count; i++)
			{
				if (message.Equals(_cache[i]))
				{
					return false;
				}
				if (message.EventLocalDateTime > _cache[i].EventLocalDateTime)
				{
					_cache.Insert(i, message);
					return true;
				}
			}
			_cache.Add(message);
			return true;
		}

		private void finishCurrentPageDataUpdate()
		{
			// Reposts to the UI thread if needed, then raises the page update there.
			if (!syncInvoke.AsyncMarshalToUIThreadIfRequired(finishCurrentPageDataUpdate))
			{
				onCurrentPageDataUpdated(getMessagesForCurrentPage());
			}
		}

		private void getNextSystemJournalMessagesPortion(CultureInfo cultureInfo)
		{
			// Read before fetching, so a Reinitialize during this call makes the result stale.
			int requestGeneration = Thread.VolatileRead(ref _requestGeneration);
			if (cultureInfo != null)
			{
				LocalizedInvoker.SetUICulture(cultureInfo);
			}
			Log.Debug("[SystemJournalDataService]: getNextSystemJournalMessagesPortion portionSize - {0}", minimalSizeForRequest);
			// Stays empty if there is no enumerator or the read throws; an empty result then
			// disposes the enumerator and ends loading.
			IEnumerable<ISystemMessage> systemMessages = new List<ISystemMessage>(minimalSizeForRequest);
			lock (_syncRoot)
			{
				if (_systemMessageEnumerator != null)
				{
					try
					{
						systemMessages = _systemMessageEnumerator.GetNextPortion();
					}
					catch (Exception e)
					{
						Guard.RegisterException(e, "[SystemJournalDataService] Can not get next data portion.");
						finishCurrentPageDataUpdate();
					}
					if (systemMessages == null || systemMessages.Count() <= 0)
					{
						_systemMessageEnumerator.Dispose();
						_systemMessageEnumerator = null;
					}
				}
			}
			// The severity filter runs on server messages before conversion; keyword, dates and
			// severity name are checked afterwards.
			IEnumerable<ISystemJournalMessage> journalMessages = filterMessages(_messageConverter.ConvertServerMessagesIntoGuiMessages(filterBySeverity(systemMessages)));
			addNextPortionToCacheIfCurrent(journalMessages, requestGeneration);
		}

		private void addNextPortionToCacheIfCurrent(IEnumerable<ISystemJournalMessage> journalMessages, int requestGeneration)
		{
			if (!syncInvoke.AsyncMarshalToUIThreadIfRequired<IEnumerable<ISystemJournalMessage>, int>(addNextPortionToCacheIfCurrent, journalMessages, requestGeneration))
			{
				// Compared on the UI thread, where Reinitialize's increment is visible.
				if (requestGeneration == _requestGeneration)
				{
					addNextPortionToCache(journalMessages, true);
				}
			}
		}

		private IEnumerable<ISystemMessage> filterBySeverity(IEnumerable<ISystemMessage> systemMessages)
		{
			if (_guiFilter.SeverityGuid.HasValue)
			{
				SystemMessageSeverity? severity = _messageConverter.GetEventSeverityFor(_guiFilter.SeverityGuid);
				if (severity.HasValue)
				{
					// Lazy filter; an unknown GUID leaves the messages unfiltered here.
					return systemMessages.Where((ISystemMessage message) => severity.Value == message.Severity);
				}
			}
			return systemMessages;
		}

		private IEnumerable<ISystemJournalMessage> filterMessages(IEnumerable<ISystemJournalMessage> messageCollection)
		{
			string guiFilterSeverityLocalizedName = _messageConverter.GetEventSeverityLocalizedNameFor(_guiFilter.SeverityGuid);
			// Keyword match ignores case; both date bounds are inclusive; an empty severity name
			// means any severity. ToList evaluates the filter once, against the filter current at
			// this call.
			return (from message in messageCollection
			where string.IsNullOrEmpty(_guiFilter.SearchKeyword) || message.EventLocalizedDescription.ToLower().Contains(_guiFilter.SearchKeyword.ToLower())
			where !_guiFilter.EndDate.HasValue || message.EventLocalDateTime <= _guiFilter.EndDate.GetValueOrDefault()
			where !_guiFilter.StartDate.HasValue || message.EventLocalDateTime >= _guiFilter.StartDate.GetValueOrDefault()
			where guiFilterSeverityLocalizedName == string.Empty || guiFilterSeverityLocalizedName == message.EventSeverityLocalizedName
			select message).ToList();
		}

		private void systemMessageService_MessageReceived(object sender, MessageReceivedEventArgs e)
		{
			Log.Info("[SystemJournalDataService]: New message received date - {0}, type - '{1}', severity {2}", e.Message.Date, e.Message.EventType, e.Message.Severity);
			LocalizedInvoker.SetUICulture(_uiCultureInfo);
			// Error messages are always converted so the error event can fire; other messages are
			// converted only when the filter asks for new events.
			if (e.Message.Severity == SystemMessageSeverity.Error || _guiFilter.ShouldProcessNewEvents)
			{
				IBusinessLayerProvider blProvider = DependencyInjector.ServiceLocator.GetInstanceOrDefault<IBusinessLayerProvider>();
				ISystemJournalMessage guiMessage = _messageConverter.ConvertServerMessageIntoGuiMessage(blProvider.Domain, e.Message);
				if (guiMessage != null)
				{
					syncInvoke.AsyncMarshalToUIThreadIfRequired(processNewSystemMessage, e.Message, guiMessage);
				}
			}
		}

		private void processNewSystemMessage(ISystemMessage message, ISystemJournalMessage guiMessage)
		{
			_newMessageList.Add(guiMessage);
			_updateDelayTimer.Start();
			// Errors raise the event even when the tick later does not merge them.
			if (message.Severity == SystemMessageSeverity.Error)
			{
				onNewErrorMessageReceived(guiMessage);
			}
		}

		private void updateDelayTimer_Tick(object sender, EventArgs e)
		{
			// Runs only while the timer is enabled; stopping it first makes every start produce
			// one batch.
			if (!syncInvoke.AsyncMarshalToUIThreadIfRequired(updateDelayTimer_Tick, sender, e) && _updateDelayTimer.Enabled)
			{
				_updateDelayTimer.Stop();
				if (_guiFilter.ShouldProcessNewEvents)
				{
					IEnumerable<ISystemJournalMessage> messages = _newMessageList.CreateBufferedIterator();
					// Passed as not asynchronous so a pending fetch marker stays set.
					addNextPortionToCache(filterMessages(messages), false);
				}
				// Cleared even when nothing is merged, so messages buffered under a filter that
				// ignores new events are dropped.
				_newMessageList.Clear();
			}
		}

		private void getAllSystemJournalMessages()
		{
			SystemMessageFilter serverFilter = _messageConverter.ConvertGuiFilterIntoServerFilter(_guiFilter);
			ISystemMessageEnumerator enumerator = _systemMessageService.GetMessageEnumerator(serverFilter, 500);
			List<ISystemJournalMessage> guiMessages = new List<ISystemJournalMessage>();
			while (enumerator != null)
			{
				IEnumerable<ISystemMessage> systemMessages = null;
				try
				{
					systemMessages = enumerator.GetNextPortion();
				}
				catch (Exception e)
				{
					Guard.RegisterException(e, "[SystemJournalDataService] Can not get next data portion.");
				}
				// A failed read ends the loop like an exhausted enumerator, and the export reports
				// what was gathered so far.
				if (systemMessages == null || systemMessages.Count() <= 0)
				{
					enumerator.Dispose();
					enumerator = null;
				}
				else
				{
					guiMessages.AddRange(filterMessages(_messageConverter.ConvertServerMessagesIntoGuiMessages(systemMessages)));
				}
			}
			onExportFinished(guiMessages);
		}

		private void onExportFinished(IEnumerable<ISystemJournalMessage> messages)
		{
			if (!syncInvoke.AsyncMarshalToUIThreadIfRequired<IEnumerable<ISystemJournalMessage>>(onExportFinished, messages))
			{
				this.ExportFinished?.Invoke(this, new DataEventArgs<IEnumerable<ISystemJournalMessage>>(messages));
			}
		}

		private void onNewErrorMessageReceived(ISystemJournalMessage guiMessage)
		{
			if (!syncInvoke.AsyncMarshalToUIThreadIfRequired<ISystemJournalMessage>(onNewErrorMessageReceived, guiMessage))
			{
				this.NewErrorMessageReceived?.Invoke(this, new DataEventArgs<ISystemJournalMessage>(guiMessage));
			}
		}

		/// <summary>
		/// Raised on the calling thread without marshalling; internal callers reach it through
		/// UI-thread paths.
		/// </summary>
		private void onCurrentPageDataUpdated(IEnumerable<ISystemJournalMessage> currentPageMessages)
		{
			this.CurrentPageDataUpdated?.Invoke(this, new DataEventArgs<IEnumerable<ISystemJournalMessage>>(currentPageMessages));
		}

		private delegate void doReinitilizeDelegate(SystemJournalFilter filter, CultureInfo mainThreadUICulture);
	}
}
