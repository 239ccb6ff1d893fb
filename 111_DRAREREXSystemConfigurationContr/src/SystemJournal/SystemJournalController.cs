/*
 * Drives the system journal tab of the configuration dialog. Start waits until the business layer
 * has loaded its cameras, then connects the data service's page and export events and the view's
 * paging, search, page-size, export and message-action requests; Stop undoes each subscription,
 * and Suspend/Resume map to Stop/Start. Paging and search ask the data service for data with the
 * view's waiting indicator shown, and page updates flow back to the view. An export remembers the
 * target file, fetches all messages, writes them as CSV or aligned text, then opens the file.
 * Apply and Cancel do nothing, and EditingStatus is always Unchanged.
 */
namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.Text;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Journals;
    using Contracts;
    using Contracts.SystemJournal;
    using Framework.UI.Contracts.GraphicControls.SystemToolbar;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
    using Framework.UI.LocalizableResources;
    using Framework.UI.Utility;
    using Framework.Utility;
    using Framework.Utility.Portability;
    using Guard = Framework.BaseUtils.Guard;

    public class SystemJournalController : BaseController<ISystemJournalView>, ISystemJournalController
    {
        /// <summary>
        /// The CSV separator is the current culture's list separator, read once when the controller
        /// is created.
        /// </summary>
        private readonly string COLUMN_SEPARATOR_FOR_CSV_FILE = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        private const string CSV_EXTENSION = ".csv";
        private const string COLUMN_SEPARATOR_FOR_TEXT_FILE = "\t";
        /// <summary>
        /// In .NET custom formats '/' and ':' become the current culture's date and time
        /// separators, not literal characters.
        /// </summary>
        private const string DATE_FORMAT = "dd/MM/yyyy";
        private const string TIME_FORMAT = "HH:mm:ss";

        private readonly ISystemJournalDataService _dataService;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        /// <summary>
        /// Holds the export target between the request and ExportFinished; an empty value means no
        /// export is pending.
        /// </summary>
        private string _fileNameToExport = string.Empty;

        public SystemJournalController(
            IBusinessLayerProvider businessLayerProvider,
            ISystemJournalView view,
            ISystemJournalDataService dataService)
            : base(view)
        {
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");
            _dataService = Guard.ArgumentNotNull(dataService, "dataService");
        }
        #region Properties And Events

        public ConfigurationTabs TabId
        {
            get { return View.TabId; }
        }

        IConfigurationDialog IConfigurationController.View
        {
            get { return View; }
        }

        public virtual void ReinitializeView()
        {
        }

        public EditingStatus EditingStatus
        {
            get { return EditingStatus.Unchanged; }
        }

        public event EventHandler EditingStatusChanged;

        public event DataEventHandler<IJournalMessage> MessageActionRequested;

        public event DataEventHandler<BusinessLayer.Contracts.Configuration.IUnitTypeDescriptor> HostObjectSelected;

        /// <summary>
        /// Mirrors IsStarted, so it stays false while Start is waiting for cameras.
        /// </summary>
        public bool IsLoadInitialized { get { return IsStarted; } }

        /// <summary>
        /// The journal has nothing to apply or cancel.
        /// </summary>
        public async global::System.Threading.Tasks.Task Apply()
        {
        }

        public void Cancel()
        {
        }

        public void AfterApply(global::System.ComponentModel.AsyncCompletedEventArgs args)
        {
        }

        public void SelectObjectByUid(string uid, DisplayableObjectType? parentType = null)
        {
        }

        /// <summary>
        /// Disposing stops the controller, which removes every subscription made in Start.
        /// </summary>
        public void Dispose()
        {
            Stop();
        }

        #endregion Properties And Events

        #region Start/Suspend/Resume/Stop

        public override void Start()
        {
            // Start is reached again from Resume and from the camera-load handler, so the early
            // return keeps handlers from being subscribed twice.
            if (IsStarted)
                return;

            // The waiting indicator goes on before the camera check and stays on during a deferred
            // start until a later Start reaches EndWaiting.
            View.StartWaiting();

            // Without loaded cameras the start is put off until the provider's camera collection
            // changes.
            if (!_businessLayerProvider.IsCamerasLoaded)
            {
                _businessLayerProvider.AvailableCameraAdapterCollectionChanged += businessLayerProvider_CameraLoadFinished;
                return;
            }

            _dataService.CurrentPageDataUpdated += dataService_CurrentPageDataUpdated;
            _dataService.ExportFinished += dataService_ExportFinished;

            View.ExportRequested += view_ExportRequested;
            View.MessagesForNextPageRequested += view_NextDataPortionRequested;
            View.MessagesForPreviousPageRequested += view_PreviousDataPortionRequested;
            View.SearchRequested += view_SearchRequested;
            View.MessageActionRequested += view_MessageActionRequested;
            View.MaxCountOfDisplayedMessagesChanged += view_MaxCountOfDisplayedMessagesChanged;

            base.Start();

            // Start requests no data itself; false, false report no previous or next page until a
            // page update gives the service's real state.
            View.EndWaiting(false, false);
        }

        public override void Resume()
        {
            Start();
        }

        public override void Suspend()
        {
            Stop();
        }

        public override void Stop()
        {
            // The camera handler is removed before the IsStarted check, so a Stop during the
            // camera wait also cancels the deferred start.
            _businessLayerProvider.AvailableCameraAdapterCollectionChanged -= businessLayerProvider_CameraLoadFinished;
            if (!IsStarted)
                return;

            _dataService.CurrentPageDataUpdated -= dataService_CurrentPageDataUpdated;
            _dataService.ExportFinished -= dataService_ExportFinished;

            View.ExportRequested -= view_ExportRequested;
            View.MessagesForNextPageRequested -= view_NextDataPortionRequested;
            View.MessagesForPreviousPageRequested -= view_PreviousDataPortionRequested;
            View.SearchRequested -= view_SearchRequested;
            View.MaxCountOfDisplayedMessagesChanged -= view_MaxCountOfDisplayedMessagesChanged;
            View.MessageActionRequested -= view_MessageActionRequested;

            base.Stop();
        }

        #endregion

        #region Event Handlers

        private void view_MaxCountOfDisplayedMessagesChanged(object sender, EventArgs e)
        {
            _dataService.UpdatePageSize(View.MaxCountOfDisplayedMessages);
        }

        private void view_SearchRequested(object sender, EventArgs e)
        {
            reinitializeDataService();
        }

        private void view_PreviousDataPortionRequested(object sender, EventArgs e)
        {
            // With no previous page, or no next page in the cache, the request is ignored and no
            // waiting is shown.
            if (_dataService.IsPreviousPageAvailable)
            {
                View.StartWaiting();
                _dataService.GetMessagesForPreviousPage();
            }
        }

        private void view_NextDataPortionRequested(object sender, EventArgs e)
        {
            if (_dataService.IsNextPageAvailableInCache)
            {
                View.StartWaiting();
                _dataService.GetMessagesForNextPage();
            }
        }

        private void view_ExportRequested(object sender, DataEventArgs<string> e)
        {
            View.StartWaiting();
            // The file name is kept for ExportFinished, which comes later by event; a second
            // export before that replaces it.
            _fileNameToExport = e.Data;
            _dataService.GetAllSystemJournalMessages();
        }

        private void view_MessageActionRequested(object sender, DataEventArgs<IJournalMessage> e)
        {
            // The handler is copied to a local first, so an unsubscription between the null check
            // and the call can't leave a null delegate to invoke; the view's event arguments are
            // passed on unchanged.
            var handler = MessageActionRequested;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void dataService_ExportFinished(object sender, DataEventArgs<IEnumerable<IJournalMessage>> e)
        {
            try
            {
                // With no pending file name, the exported messages are dropped, but the code after
                // the catch still ends waiting.
                if (!string.IsNullOrEmpty(_fileNameToExport))
                {
                    ILogExporter exporter = createExporter(_fileNameToExport);
                    var headerLine = new List<string>
                        {
                            StringResources.SystemJournal_DataView_DateTimeColumn,
                            StringResources.SystemJournal_DataView_SeverityColumn,
                            StringResources.SystemJournal_DataView_DescriptionColumn
                        };
                    exporter.AddRow(headerLine);

                    const string outputFormat = "{0} {1}";

                    foreach (var message in e.Data)
                    {
                        // The column holds the date part, a space, then the time, e.g. a time part
                        // of "14:05:09".
                        string dateTime = string.Format(outputFormat,
                                                        message.EventPlaceInArchive.ToString(DATE_FORMAT),
                                                        message.EventPlaceInArchive.ToString(TIME_FORMAT));

                        var line = new List<string>
                            {
                                dateTime, message.EventSeverityLocalizedName, message.EventLocalizedDescription
                            };

                        exporter.AddRow(line);
                    }

                    exporter.Export();
                    PortabilityUtils.FileManager.OpenFile(_fileNameToExport);

                }
            }
            catch (Exception exception)
            {
                // Any failure while writing or opening is logged, and execution goes on below, so
                // the file name is still reset and waiting still ends.
                Guard.RegisterException(exception,
                                        "[SystemJournalController]: Exception during log export.");
            }

            _fileNameToExport = string.Empty;
            View.EndWaiting(_dataService.IsPreviousPageAvailable, _dataService.IsNextPageAvailableInCache);
        }
        #endregion 

        private ILogExporter createExporter(string fileNameToExport)
        {
            var needToExportCsv = checkIfFilenameHasCsvExtension(fileNameToExport);

            // The extension picks the format: "log.CSV" counts as CSV because case is ignored,
            // while "log.txt" or a name with no extension gives tab-separated aligned text in
            // UTF-8.
            if (!needToExportCsv)
            {
                return new AlignedTextFileExporter(fileNameToExport, COLUMN_SEPARATOR_FOR_TEXT_FILE, Encoding.UTF8);
            }
            return new TextFileExporter(fileNameToExport, COLUMN_SEPARATOR_FOR_CSV_FILE, Encoding.Default);
        }

        private static bool checkIfFilenameHasCsvExtension(string fileName)
        {
            // Path.GetExtension returns the extension with its dot, or an empty string when there
            // is none.
            return Path.GetExtension(fileName).Equals(CSV_EXTENSION, StringComparison.OrdinalIgnoreCase);
        }

        private void reinitializeDataService()
        {
            View.StartWaiting();
            // A search restarts the data service with the view's current filter and page size.
            _dataService.Reinitialize(View.GetFilter(), View.MaxCountOfDisplayedMessages);
        }

        private void dataService_CurrentPageDataUpdated(object sender, DataEventArgs<IEnumerable<IJournalMessage>> e)
        {
            // Page updates that arrive while the controller is not started are dropped.
            if (!IsStarted)
                return;
            View.UpdateJournalMessages(e.Data);

            // Waiting ends only once the service reports no load in progress, so updates during a
            // load keep the indicator on.
            if (!_dataService.IsLoadingProcessActive)
            {
                View.EndWaiting(_dataService.IsPreviousPageAvailable, _dataService.IsNextPageAvailableInCache);
            }
        }

        private void businessLayerProvider_CameraLoadFinished(object sender, EventArgs e)
        {
            // Waits on the provider's camera list changes (it raises no load-finished event): unsubscribing
            // first stops a repeated change from running Start again; Start then checks the load again.
            _businessLayerProvider.AvailableCameraAdapterCollectionChanged -= businessLayerProvider_CameraLoadFinished;
            Start();
        }
    }
}
