/*
 * Connects a system journal view to a journals service. It forwards the view's paging, search,
 * sort, page-size, live-update and message-action requests to the service. Page updates from the
 * service come back to the view in one-second batches on the main thread, and a throttled subject
 * keeps the waiting indicator in step with the service's loading state. Export runs on the
 * service's events: the view supplies a path, and the controller writes a header and then message
 * portions to a tab-aligned text or CSV file. Past 500000 rows it splits the output into numbered
 * files inside a subfolder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.SystemJournal;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    public sealed class JournalsController : BaseController<ISystemJournalView>, IJournalsController
    {
        const string CSV_EXTENSION = ".csv";
        private const string COLUMN_SEPARATOR_FOR_TEXT_FILE = "\t";

        readonly IJournalsService _journalsService;

        /// <summary>
        /// Header row placed at the top of each numbered file after a split. It has the same
        /// columns as createHeader, which is used only for the first file.
        /// </summary>
        static readonly IEnumerable<string> _columnsHeader = new[]
        {
            StringResources.SystemJournal_DataView_DateTimeColumn,
            StringResources.SystemJournal_DataView_SeverityColumn,
            StringResources.SystemJournal_DataView_DescriptionColumn,
        };

        /// <summary>
        /// Row limit per export file. Once the cumulative row count reaches a multiple of this
        /// value, the next portion goes to a new numbered file.
        /// </summary>
        private const int FILE_MAX_ROWS_COUNT = 500000;
        /// <summary>
        /// Serves both as the buffer window for page updates and as the quiet period for the
        /// loading-status throttle.
        /// </summary>
        private const int JOURNAL_UPDATE_INTERVAL_SECONDS = 1;

        /// <summary>
        /// Cumulative number of data rows across the whole export, not per file. It is reset when
        /// an export starts.
        /// </summary>
        int _currentFileRowsCount;
        /// <summary>
        /// Parts of the export target taken from the requested path: its directory, an optional
        /// subfolder (empty until a split), base name and extension. The file number is 0 while the
        /// export is still a single file.
        /// </summary>
        private string _fileDirectoryNameToExport;
        private string _fileSubDirectoryNameToExport;
        private string _fileNameWithoutExtensionToExport;
        private string _fileExtensionToExport;
        private int _fileNumberToExport;
        private string _requestedFileName;
        private string _destFileName;

        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// Each OnNext asks for a waiting-indicator refresh. Start throttles this subject, and
        /// _cleanup owns it.
        /// </summary>
        private readonly Subject<Unit> _loadingStatusSubject = new Subject<Unit>();

        /// <summary>
        /// The business layer provider is resolved through the service locator rather than
        /// injected. Adding the subject to _cleanup means disposing the controller also disposes
        /// the subject.
        /// </summary>
        public JournalsController(ISystemJournalView view, IJournalsService journalService)
            : base(view)
        {
            _businessLayerProvider = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _journalsService = journalService.ArgumentNotNull(nameof(journalService));

            _cleanup = new CompositeDisposable(_loadingStatusSubject);
        }

        public event DataEventHandler<IUnitTypeDescriptor> HostObjectSelected;

        public bool IsLoadInitialized { get; private set; }

        public ConfigurationTabs TabId
        {
            get { return View.TabId; }
        }

        IConfigurationDialog IConfigurationController.View
        {
            get { return View; }
        }

        public void AfterApply(AsyncCompletedEventArgs args)
        {
        }

        public async Task Apply()
        {
        }

        public void Cancel()
        {
        }

        /// <summary>
        /// Nothing in the journal is editable, so the status is always Unchanged and both the
        /// setter and EditingStatusChanged ignore callers.
        /// </summary>
        public EditingStatus EditingStatus
        {
            get { return EditingStatus.Unchanged; }
            set { }
        }

        public event KeyValueDataEventHandler<ICameraAdapter, IJournalMessage> MessageActionRequested;

        public event EventHandler EditingStatusChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Set after the first Start, so later Start or Resume calls do not attach the
        /// subscriptions and event handlers a second time.
        /// </summary>
        private bool IsWasStartedOnce { get; set; }

        /// <summary>
        /// Returns early while already started. Otherwise it shows the waiting state, wires
        /// everything up on the first call only, rebuilds the domain list, and ends waiting with
        /// the service's current page flags.
        /// </summary>
        public override void Start()
        {
            if (IsStarted)
            {
                return;
            }

            View.StartWaiting();

            if (!IsWasStartedOnce)
            {
                // Every page update first requests a status refresh, then its messages are
                // flattened and collected in one-second windows. Empty windows are dropped, so the
                // view changes only when messages arrived. For example, three updates of 10
                // messages within one second reach the view as a single list of 30.
                _cleanup.Add(
                    _journalsService.CurrentPageDataUpdated
                        .Do(_ => requestLoadingStatusUpdate())
                        .SelectMany(l => l)
                        .Buffer(TimeSpan.FromSeconds(JOURNAL_UPDATE_INTERVAL_SECONDS))
                        .Where(l => l.Count > 0)
                        .ObserveOnMain()
                        .Subscribe(data =>
                        {
                            View.UpdateJournalMessages(data);
                            requestLoadingStatusUpdate();
                        })
                );

                // Throttle emits only after a full interval with no further request. A burst of
                // updates therefore produces one status refresh once the burst settles.
                _cleanup.Add(
                    _loadingStatusSubject
                        .Throttle(TimeSpan.FromSeconds(JOURNAL_UPDATE_INTERVAL_SECONDS))
                        .ObserveOnMain()
                        .Subscribe(_ => updateLoadingStatus())
                );

                _journalsService.ExportProgressed += journalsService_ExportProgressed;
                _journalsService.ExportStarted += journalsService_ExportStarted;
                _journalsService.ExportFinished += journalsService_ExportFinished;
                _journalsService.ExportMessagePortion += journalsService_ExportMessagePortion;
                _journalsService.ExportCanceled += journalsService_ExportCanceled;
                View.ExportRequested += view_ExportRequested;
                View.ExportCancelRequested += view_ExportCancelRequested;
                View.MessagesForNextPageRequested += view_NextDataPortionRequested;
                View.MessagesForPreviousPageRequested += view_PreviousDataPortionRequested;
                View.SearchRequested += view_SearchRequested;
                View.ShouldProcessNewEventsChanged += view_ShouldProcessNewEventsChanged;
                View.MessageActionRequested += view_MessageActionRequested;
                View.MaxCountOfDisplayedMessagesChanged += view_MaxCountOfDisplayedMessagesChanged;
                View.SortRequested += view_onSortRequested;
                IsWasStartedOnce = true;
            }

            // Runs on every start, so the list always reflects which roots are visible at that
            // moment.
            createDomainItems();

            base.Start();

            View.EndWaiting(_journalsService.IsPreviousPageAvailable, _journalsService.IsNextPageAvailableInCache);
        }

        private void view_onSortRequested(object sender, DataEventArgs<Pair<string, bool>> e)
        {
            _journalsService.SetSort(e.Data.First, e.Data.Second);
        }

        private void view_ExportCancelRequested(object sender, EventArgs e)
        {
            _journalsService.CancelExport();
        }

        /// <summary>
        /// The first entry is "all domains" with a null domain. One entry per visible root follows,
        /// ordered by display text. Only the roots are sorted, so the "all" entry stays first.
        /// </summary>
        void createDomainItems()
        {
            List<ISystemJournalDomainItem> domains = new List<ISystemJournalDomainItem>();

            SystemJournalDomainItem allDomains = new SystemJournalDomainItem(StringResources.SystemJournalController_AllDomains, null);
            domains.Add(allDomains);

            List<ISystemJournalDomainItem> roots = new List<ISystemJournalDomainItem>();
            foreach (IRootContainer root in _businessLayerProvider.RootCollection.Roots.Where(root => root.IsVisible))
            {
                var domain = new SystemJournalDomainItem(root.DomainDisplayName, root.DomainName);
                roots.Add(domain);
            }

            domains.AddRange(roots.OrderBy(o => o.Text));

            View.AddDomainCollection(domains);
        }

        /// <summary>
        /// Resume and Suspend map directly to Start and Stop, whose IsStarted guards make repeated
        /// calls return early.
        /// </summary>
        public override void Resume()
        {
            Start();
        }

        public override void Suspend()
        {
            Stop();
        }

        /// <summary>
        /// Stops the base controller and clears the progress indicator; this does nothing if the
        /// controller is not started.
        /// </summary>
        public override void Stop()
        {
            if (!IsStarted)
            {
                return;
            }

            base.Stop();

            DoProgress(false);
        }

        /// <summary>
        /// Handlers are detached only if Start attached them. The controller then stops and
        /// disposes the service together with the Rx subscriptions and the subject.
        /// </summary>
        public void Dispose()
        {
            if (IsWasStartedOnce)
            {
                _journalsService.ExportProgressed -= journalsService_ExportProgressed;
                _journalsService.ExportFinished -= journalsService_ExportFinished;
                _journalsService.ExportCanceled -= journalsService_ExportCanceled;
                View.ExportRequested -= view_ExportRequested;
                View.ExportCancelRequested -= view_ExportCancelRequested;
                View.MessagesForNextPageRequested -= view_NextDataPortionRequested;
                View.MessagesForPreviousPageRequested -= view_PreviousDataPortionRequested;
                View.SearchRequested -= view_SearchRequested;
                View.MaxCountOfDisplayedMessagesChanged -= view_MaxCountOfDisplayedMessagesChanged;
                View.MessageActionRequested -= view_MessageActionRequested;
                View.SortRequested -= view_onSortRequested;
            }

            Stop();
            _journalsService.Dispose();
            _cleanup.Dispose();
        }

        void view_MaxCountOfDisplayedMessagesChanged(object sender, EventArgs e)
        {
            // The new page size is read from the view itself, because the event carries no data.
            _journalsService.UpdatePageSize(View.MaxCountOfDisplayedMessages);
        }

        void view_ShouldProcessNewEventsChanged(object sender, DataEventArgs<bool> e)
        {
            _journalsService.UpdateShouldProcessNewEvents(e.Data);
        }

        /// <summary>
        /// Progress and waiting are shown here and cleared later by updateLoadingStatus, once the
        /// service reports that loading is no longer active.
        /// </summary>
        void view_SearchRequested(object sender, EventArgs e)
        {
            DoProgress(true);
            View.StartWaiting();
            _journalsService.Search(View.GetFilter(), View.MaxCountOfDisplayedMessages, View.ShouldProcessNewEvents);
        }

        /// <summary>
        /// Ignored when the service has no previous page. Unlike the next-page path, this one shows
        /// the waiting state before asking.
        /// </summary>
        void view_PreviousDataPortionRequested(object sender, EventArgs e)
        {
            if (_journalsService.IsPreviousPageAvailable)
            {
                View.StartWaiting();
                _journalsService.GetMessagesForPreviousPage();
            }
        }

        void view_NextDataPortionRequested(object sender, EventArgs e)
        {
            if (_journalsService.IsNextPageAvailableInCache)
            {
                _journalsService.GetMessagesForNextPage();
            }
        }

        /// <summary>
        /// Marks the view as exporting and splits the chosen path; the file work happens later in
        /// the service's export events. For example, "C:\logs\journal.csv" gives "C:\logs",
        /// "journal" and ".csv".
        /// </summary>
        void view_ExportRequested(object sender, DataEventArgs<string> e)
        {
            View.UpdateExportState(true, string.Empty);
            _requestedFileName = e.Data;
            _fileDirectoryNameToExport = Path.GetDirectoryName(_requestedFileName);
            _fileNameWithoutExtensionToExport = Path.GetFileNameWithoutExtension(_requestedFileName);
            _fileExtensionToExport = Path.GetExtension(_requestedFileName);
            _journalsService.ExportAllMessages();
        }

        void journalsService_ExportProgressed(object sender, DataEventArgs<int> e)
        {
            // Reports the service's progress value together with the cumulative number of rows
            // written so far.
            View.Progress(e.Data);
            View.ProgressRows(_currentFileRowsCount);
        }

        /// <summary>
        /// Because this method is async void, exceptions are caught and logged here. The request is
        /// dropped unless the sender is a journal view and the message has a camera. Otherwise the
        /// camera adapter is resolved by camera value and domain, and then raised with the message.
        /// </summary>
        private async void view_MessageActionRequested(object sender, DataEventArgs<IJournalMessage> e)
        {
            try
            {
                if (!(sender is ISystemJournalView) ||
                    e.Data.Camera.IsEmpty)
                {
                    return;
                }

                var cameraAdapter = await _businessLayerProvider.GetCameraAdapterAsync(e.Data.Camera.Value, e.Data.Domain);
                MessageActionRequested.Call(this, cameraAdapter, e.Data);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Can`t process message action");
            }
        }

        void journalsService_ExportCanceled(object sender, EventArgs e)
        {
            View.UpdateExportState(false, StringResources.SystemJournal_ExportCanceled);
        }

        /// <summary>
        /// Resets the split state, so the first file is exactly the requested path, and then writes
        /// the header row to it.
        /// </summary>
        void journalsService_ExportStarted(object sender, EventArgs e)
        {
            _fileNumberToExport = 0;
            _currentFileRowsCount = 0;
            _fileSubDirectoryNameToExport = string.Empty;
            _destFileName = getDestFileName();

            exportHeaderRow();
        }

        /// <summary>
        /// Combines directory, subfolder (empty means the directory itself) and base name,
        /// inserting " (n)" before the extension when the file number is above 0. For example,
        /// number 2 with subfolder "journal" gives "C:\logs\journal\journal (2).csv".
        /// </summary>
        string getDestFileName()
        {
            var subDirectoryNameToExport = Path.Combine(_fileDirectoryNameToExport, _fileSubDirectoryNameToExport);
            var currentFileName = _fileNumberToExport > 0 ?
                $"{_fileNameWithoutExtensionToExport} ({_fileNumberToExport}){_fileExtensionToExport}" :
                $"{_fileNameWithoutExtensionToExport}{_fileExtensionToExport}";

            return Path.Combine(subDirectoryNameToExport, currentFileName);
        }

        private void exportHeaderRow()
        {
            // The destination is cleared after every finished export, so an empty value makes this
            // a no-op.
            if (string.IsNullOrEmpty(_destFileName))
            {
                return;
            }

            var exporter = createExporter(_destFileName);
            exporter.AddRow(createHeader());
            // The header is written with append false, while data rows are later written with
            // append true.
            exporter.Export(false);
        }

        static IEnumerable<string> createHeader()
        {
            return new List<string>
                {
                    StringResources.SystemJournal_DataView_DateTimeColumn,
                    StringResources.SystemJournal_DataView_SeverityColumn,
                    StringResources.SystemJournal_DataView_DescriptionColumn,
                };
        }

        /// <summary>
        /// If the export stayed in one file, that file is opened; otherwise the folder holding the
        /// numbered files is opened. Clearing the destination afterwards keeps a stray header write
        /// from reaching the old file. The view then leaves the waiting and exporting states.
        /// </summary>
        void journalsService_ExportFinished(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_destFileName) && _fileNumberToExport == 0)
            {
                try
                {
                    PortabilityUtils.FileManager.OpenFile(_destFileName);
                }
                catch (Exception exception)
                {
                    Log.Error(exception, $"Cannot start system viewer for the file - {_destFileName}.");
                }
            }
            else
            {
                try
                {
                    PortabilityUtils.FileManager.OpenFile(Path.Combine(_fileDirectoryNameToExport, _fileSubDirectoryNameToExport));
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "Error opening destination folder of log export.");
                }
            }

            _destFileName = string.Empty;
            View.EndWaiting(_journalsService.IsPreviousPageAvailable, _journalsService.IsNextPageAvailableInCache);
            View.UpdateExportState(false, string.Empty);
        }

        void journalsService_ExportMessagePortion(object sender, DataEventArgs<IEnumerable<IJournalMessage>> e)
        {
            exportMessagePortion(e.Data);
        }

        /// <summary>
        /// Maps each message to a row of date text, localized severity name and localized
        /// description. The rows are appended to the current file or, when the cumulative count
        /// crosses the row limit, to a new numbered file.
        /// </summary>
        void exportMessagePortion(IEnumerable<IJournalMessage> messages)
        {
            var data = messages
                .Select(message =>
                        {
                            string fmt;
                            try
                            {
                                // Formats with the current thread culture. If that throws, the
                                // catch falls back to plain composite formatting of the same
                                // value.
                                fmt = message.EventLocalDateTime.ToString(Thread.CurrentThread.CurrentCulture) ?? "";
                            }
                            catch
                            {
                                fmt = string.Format("{0}", message.EventLocalDateTime);
                            }

                            return new[]
                                {
                                    fmt,
                                    message.JournalsGuiSeverity.LocalizedName,
                                    message.EventLocalizedDescription,
                                }
                                .AsEnumerable();
                        })
                .ToList();

            _currentFileRowsCount += data.Count;

            // Worked values for the file number: a cumulative count of 499999 gives 1, 500000
            // gives 2 and 1000000 gives 3. A portion that crosses the boundary is written entirely
            // to the new file.
            int newFileNumber = _currentFileRowsCount / FILE_MAX_ROWS_COUNT + 1;
            // Number 1 covers the unsplit case, where _fileNumberToExport is still 0. A matching
            // number means the portion continues the current numbered file.
            if (newFileNumber == 1 || _fileNumberToExport == newFileNumber)
            {
                exportToDestFile(data, true);
                return;
            }

            // On the first split, the file written so far is moved into a subfolder named after
            // the base name and becomes "name (1)". If that folder already exists, "name (1)",
            // "name (2)" and so on are tried in turn. For example, with C:\logs\journal present,
            // the file becomes C:\logs\journal (1)\journal (1).csv.
            if (newFileNumber == 2)
            {
                var firstFileName = _destFileName;
                var firstFileDirectory = string.Empty;
                var newSubDirNumber = 1;

                _fileNumberToExport = 1;
                _fileSubDirectoryNameToExport = _fileNameWithoutExtensionToExport;
                string newFirstFileFullName;
                while (true)
                {
                    newFirstFileFullName = getDestFileName();
                    firstFileDirectory = Path.GetDirectoryName(newFirstFileFullName);

                    if (!Directory.Exists(firstFileDirectory))
                    {
                        break;
                    }

                    _fileSubDirectoryNameToExport = $"{_fileNameWithoutExtensionToExport} ({newSubDirNumber++})";
                }

                Directory.CreateDirectory(firstFileDirectory);
                File.Move(firstFileName, newFirstFileFullName);
            }

            // Each new numbered file starts with the header row. It is written with append true,
            // like every data portion.
            _fileNumberToExport = newFileNumber;
            _destFileName = getDestFileName();
            data.Insert(0, _columnsHeader);

            exportToDestFile(data, true);
        }

        /// <summary>
        /// Creates a fresh exporter for the current destination on each call and writes the rows in
        /// order.
        /// </summary>
        void exportToDestFile(List<IEnumerable<string>> rows, bool append)
        {
            ILogExporter exporter = createExporter(_destFileName);

            rows.ForEach(dataRow => exporter.AddRow(dataRow));

            exporter.Export(append);
        }

        /// <summary>
        /// A ".csv" extension, compared case-insensitively, selects the CSV separator with
        /// Encoding.Default. Any other extension gives tab-separated aligned text in UTF-8.
        /// </summary>
        ILogExporter createExporter(string fileNameToExport)
        {
            if (!checkIfFilenameHasCsvExtension(fileNameToExport))
            {
                return new AlignedTextFileExporter(fileNameToExport, COLUMN_SEPARATOR_FOR_TEXT_FILE, Encoding.UTF8);
            }

            return new TextFileExporter(fileNameToExport, CsvExportHelper.ColumnSeparator, Encoding.Default);
        }

        static bool checkIfFilenameHasCsvExtension(string fileName)
        {
            return Path.GetExtension(fileName).Equals(CSV_EXTENSION, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Only pushes into the subject; the throttled subscription in Start calls
        /// updateLoadingStatus on the main thread.
        /// </summary>
        void requestLoadingStatusUpdate()
        {
            _loadingStatusSubject.OnNext(Unit.Default);
        }

        /// <summary>
        /// Keeps the view waiting while the service is loading. Once loading stops, it ends waiting
        /// with the page flags and clears the progress started by a search.
        /// </summary>
        void updateLoadingStatus()
        {
            if (_journalsService.IsLoadingProcessActive)
            {
                View.StartWaiting();
            }
            else
            {
                View.EndWaiting(_journalsService.IsPreviousPageAvailable, _journalsService.IsNextPageAvailableInCache);
                DoProgress(false);
            }
        }

        public void SelectObjectByUid(string uid, DisplayableObjectType? parentType = null)
        {
            //no op
        }
    }
}
