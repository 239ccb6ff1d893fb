/*
 * Wires a video monitor's controllers together and relays events between them. The constructor
 * checks and stores its dependencies, starts the monitor and archive controllers, and builds the
 * channel archive stack: timeline, time compressor, archive toolbar, search fragments and PTZ. It
 * then subscribes handlers that pass viewport ids, archives, selections and export availability
 * from one controller to another. Several handlers also start or stop PTZ for the selected
 * channel. Archive connects go into a subject whose pipeline writes audit-journal entries in the
 * background. Bookmark creation shows a dialog and, on OK, adds one bookmark per stored request.
 * Dispose ends the composite, stops both controllers and detaches the handlers.
 */
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Security;
using Google.Protobuf.WellKnownTypes;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.Export;
using DRAREREX.System.Video.Controllers.Archive.ChannelArchive;
using DRAREREX.System.Video.Controllers.Archive.SearchFragments;
using DRAREREX.System.Video.Controllers.Archive.TimeCompressor;
using DRAREREX.System.Video.Controllers.Telemetry;
using DRAREREX.System.Video.Factories.Contracts;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DRAREREX.System.Video.Controllers
{
	/// <summary>
	/// Dispose is virtual and sets the protected IsDisposed flag last, so derived classes can
	/// extend teardown and see whether it has run.
	/// </summary>
	public class ControllerManager : IDisposable
	{
		/// <summary>
		/// Construction order matters: _archiveController and _mqProcessor must be assigned before
		/// createChannelArchiveController runs, because it reads both. The channel archive
		/// controller must exist before the SearchFragmentsController that receives it.
		/// sideToolbarManager is stored without a null check; the immersion handler tests it for
		/// null.
		/// </summary>
		public ControllerManager(
			IBusinessLayerProvider businessLayerProvider, IVideoMonitorModelProxy model,
			IMonitorController monitorController, IArchiveModel archiveModel,
			EventsObserver eventsObserver, IArchiveController archiveController,
			ITelemetryController telemetryController, IMapViewController mapController, ISideToolbarManager sideToolbarManager,
			ISearchFragmensControlContainer searchFragmentsView, ISearchResultView searchResultView,
			IVideoMonitorView videoMonitorView, IExportPanelController exportPanelController,
			IExportParamsController exportNotesDialogController, IGraphicControlsFactory controlsFactory,
			IMomentQuestAsyncProcessor mqProcessor)
		{
			#region Create

			// The factory comes from the service locator and is used only to build the PTZ
			// controller below.
			IVideoControllersFactory factory = ServiceLocator.GetInstance<IVideoControllersFactory>();

			// The leading discard only drops the value of the assignment expression; the checked
			// argument itself is what ends up in the field.
			_ = this.BusinessLayerProvider = businessLayerProvider.ArgumentNotNull(nameof(businessLayerProvider));
			_ = this._model = model.ArgumentNotNull(nameof(model));
			this.MonitorController = monitorController.ArgumentNotNull(nameof(monitorController));

			// archiveModel is checked but not kept in a field; it is only passed to the archive
			// controller's Start and to the channel archive setup.
			archiveModel.ArgumentNotNull(nameof(archiveModel));

			_ = this._archiveController = archiveController.ArgumentNotNull(nameof(archiveController));
			this.TelemetryController = telemetryController.ArgumentNotNull(nameof(telemetryController));
			_ = this._mapController = mapController.ArgumentNotNull(nameof(mapController));
			this.SideToolbarManager = sideToolbarManager;
			_ = this._videoMonitorView = videoMonitorView.ArgumentNotNull(nameof(videoMonitorView));
			_ = this._mqProcessor = mqProcessor.ArgumentNotNull(nameof(mqProcessor));
			_ = this._controlsFactory = controlsFactory.ArgumentNotNull(nameof(controlsFactory));

			this._mapController.Initialize();

			// The toolbar manager is handed to the monitor controller before Start is called with
			// the business layer provider.
			this.MonitorController.SetSideToolbarManager(this.SideToolbarManager);
			this.MonitorController.Start(this.BusinessLayerProvider);
			this._archiveController.Start(archiveModel);

			// The same EventsObserver instance links the two controllers: the monitor controller
			// publishes archive events into it and the archive controller subscribes to them.
			this.MonitorController.SetArchiveEventsPublisher(eventsObserver);
			this._archiveController.SetArchiveEventsSubscriber(eventsObserver);
			this._archiveController.AvailabilityOfAviExportChanged += this.archiveController_AvailabilityOfAviExportChanged;
			this._archiveController.SelectionManager.SelectionChanged += this.selectionManager_SelectionChanged;
			this._archiveController.AvailabilityOfSnapshotExportChanged += this.archiveController_AvailabilityOfSnapshotExportChanged;
			this._archiveController.ArchiveRecordUpdateStatusRequested += this.archiveController_ArchiveRecordUpdateStatusRequested;

			// The result is stored before any handler can read _channelArchiveController; Dispose
			// disposes it separately from the composite.
			this._channelArchiveController = this.createChannelArchiveController(videoMonitorView, archiveModel, model, _controlsFactory);

			this.SearchFragmentsController = new SearchFragmentsController
			(
				this._model, archiveController,
				searchFragmentsView.ArgumentNotNull(nameof(searchFragmentsView)), searchResultView.ArgumentNotNull(nameof(searchResultView)), videoMonitorView.ArgumentNotNull(nameof(videoMonitorView)),
				this._channelArchiveController,
				mapController,
				sideToolbarManager
			);
			// PTZ control shares the telemetry controller and the side toolbar manager; it is
			// started and stopped through startPTZIfSupported and the visibility handler.
			this.VideoFramePtzController = factory.CreateVideoFramePTZController(this.TelemetryController, this.SideToolbarManager);

			this._model.Model.ViewportUpdated += this.model_ViewportUpdated;

			this.subscribeToMonitorControllerEvents();

			this._mapController.ImmersionModeController.SetNavigationImmersionMode += this.immersionModeController_SetNavigationImmersionMode;

			// All file export work is delegated to this executor; ExportRequest only forwards to
			// it.
			this._exportExecutor = new ExportExecutor(this._archiveController, this.BusinessLayerProvider, exportPanelController, exportNotesDialogController, this._videoMonitorView);

			// Everything in the composite is disposed together as the first step of Dispose. The
			// subject and its pipeline subscription are added here too, so that step also ends the
			// audit pipeline.
			this._cleanup = new CompositeDisposable
			{
				this._exportExecutor, this._mapController, this.SearchFragmentsController, this.VideoFramePtzController
			};
			this._cleanup.Add(this._onInjectEvent);
			// Audit events are sampled every WAIT_MILLISECONDS (500 ms): of a burst of archive
			// connects only the latest one per camera per window is journaled, and connects with an empty or
			// null camera or no archives are dropped before any journal call.
			this._cleanup.Add(
				this._onInjectEvent
				.Where
				(
					args => args.camera?.IsEmpty == false && args.archives.Any()
				)
				.GroupBy(args => args.camera.Name)
				.SelectMany(group => group.Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)))
				.Subscribe
				(
					async args => await this.injectEventAsync(args).ConfigureAwait(false)
				)
			);
			#endregion
		}

		#region Public

		/// <summary>
		/// Skin identifier handed to the controls factory when the time compressor view is created;
		/// the archive toolbar uses the private one below.
		/// </summary>
		public const string TIME_COMPRESSOR_VIEW_SKIN_ID = "{05E8C591-E181-46F1-9279-E582C1EFB4FA}";
		private const string ARCHIVE_TOOLBAR_SKIN_ID = "{79F23863-D484-478A-8D66-8605EC9ABF4C}";
		/// <summary>
		/// Length of the audit sampling window used by the pipeline in the constructor.
		/// </summary>
		private const int WAIT_MILLISECONDS = 500;

		public IMonitorController MonitorController { get; }

		public ISideToolbarManager SideToolbarManager { get; }

		public SearchFragmentsController SearchFragmentsController { get; }

		/// <summary>
		/// Null when the view has no selected channel; other members here check for that before
		/// use.
		/// </summary>
		public IVideoChannel SelectedChannel => this._videoMonitorView.ChannelCollection.SelectedChannel;

		/// <summary>
		/// The composite goes first, ending the audit pipeline, export executor, map, search and
		/// PTZ controllers before the monitor and archive controllers are stopped. Each remaining
		/// handler attached in the constructor is then removed.
		/// </summary>
		public virtual void Dispose()
		{
			this._cleanup.Dispose();

			this.disposeBookmarkDialog();
			this._bookmarkRequests = null;

			this.MonitorController.Stop();
			this._archiveController.Stop();

			// The model reference may be gone at teardown; the handler is detached only when it is
			// still there.
			if (this._model.Model != null)
			{
				this._model.Model.ViewportUpdated -= this.model_ViewportUpdated;
			}

			this._mapController.ImmersionModeController.SetNavigationImmersionMode -= this.immersionModeController_SetNavigationImmersionMode;

			this.unsubscribeFromMonitorControllerEvents();

			this._channelArchiveController.Dispose();

			this._archiveController.AvailabilityOfAviExportChanged -= this.archiveController_AvailabilityOfAviExportChanged;
			this._archiveController.AvailabilityOfSnapshotExportChanged -= this.archiveController_AvailabilityOfSnapshotExportChanged;
			this._archiveController.ArchiveRecordUpdateStatusRequested -= this.archiveController_ArchiveRecordUpdateStatusRequested;
			this._archiveController.SelectionManager.SelectionChanged -= this.selectionManager_SelectionChanged;
			this.IsDisposed = true;
		}

		/// <summary>
		/// Passes straight through to the export executor built in the constructor.
		/// </summary>
		public void ExportRequest(List<IExportToFileRequest> requests, bool videoOnly, bool showDialog, bool isMultiExport)
		{
			this._exportExecutor.ExportRequest(requests, videoOnly, showDialog, isMultiExport);
		}

		/// <summary>
		/// Without a root pane the method returns before storing requests or showing anything. With
		/// an empty list it returns after storing it, so no dialog opens.
		/// </summary>
		public void CreateBookmarkRequest(List<IExportToFileRequest> requests)
		{
			IBaseRootPane rootPane = this._videoMonitorView.GetRootPane();

			if (rootPane == null)
			{
				return;
			}

			// Stored before the empty check, so an empty call replaces any earlier pending
			// requests with an empty array; bookmarkDialog_Closed treats that as nothing to add.
			this._bookmarkRequests = requests.ToArray();

			if (this._bookmarkRequests.Length == 0)
			{
				return;
			}

			IDomainBookmarkSettings settings = this.BusinessLayerProvider.MainConfigurationManager.BookmarkSettings;
			IUser user = this.BusinessLayerProvider.MainSecurityManager.CurrentUser;

			// This bookmark only seeds the dialog: the first request's camera is primary, the time
			// range is empty, and protection is preset when the settings make it mandatory. The
			// real bookmarks are built per request when the dialog closes.
			Bookmark bookmark = new Bookmark
			{
				UserId = user.Uid,
				Title = StringResources.BookmarkView_Bookmark_Title,
				LocalTimeRange = TimeRange.Empty,
				Protection = settings.MandatoryProtection ? EProtection.IsConfidential : EProtection.Default,
				CameraDescriptions = new CameraDescriptions(),
				PrimaryCamera = requests.First().CameraAdapter
			};

			// Adds one camera description per request, keyed by the camera adapter's name; for
			// three requests the dialog receives three descriptions.
			bookmark.CameraDescriptions.Descriptions.Add
			(
				requests.Select
				(
					r => new CameraDescription { CameraAccessPoint = r.CameraAdapter.Name }
				)
			);

			// Only one bookmark dialog exists at a time; any earlier one is detached and disposed
			// first.
			this.disposeBookmarkDialog();
			this._bookmarkDialog = this._controlsFactory.CreateBookmarkDialog(bookmark, linkedToVideoChannel: false);

			this._bookmarkDialog.Caption = StringResources.BookmarkDialog_AddBookmark;
			this._bookmarkDialog.IsProtectVisible = BusinessLayer.Utility.SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Protect);
			this._bookmarkDialog.Settings = this.BusinessLayerProvider.MainConfigurationManager.BookmarkSettings;
			this._bookmarkDialog.IsMultiTimePointSupported = false;
			this._bookmarkDialog.IsMultiCamerasSupported = false;

			this._bookmarkDialog.ShowMiddleCenter(rootPane);

			this._bookmarkDialog.SetFocusOnText();

			// The Closed handler is what turns the dialog's input into bookmarks and then disposes
			// the dialog.
			this._bookmarkDialog.Closed += this.bookmarkDialog_Closed;
		}

		#endregion Public

		#region Internal

		/// <summary>
		/// Can be called when there is no dialog. Otherwise it removes the dialog from a root pane
		/// parent, unhooks Closed, disposes it and clears the field, so a later Closed call finds
		/// null.
		/// </summary>
		private void disposeBookmarkDialog()
		{
			if (this._bookmarkDialog == null)
			{
				return;
			}

			if (this._bookmarkDialog.Parent is IRootPane rootEmulator)
			{
				_ = rootEmulator.Controls.Remove(this._bookmarkDialog);
			}

			this._bookmarkDialog.Closed -= this.bookmarkDialog_Closed;
			this._bookmarkDialog.Dispose();
			this._bookmarkDialog = null;
		}

		/// <summary>
		/// With no dialog, no registered bookmark observer, or no pending requests, the dialog is
		/// only disposed and nothing is added.
		/// </summary>
		private void bookmarkDialog_Closed(object sender, EventArgs e)
		{
			IBookmarkObserver bookmarkObserver = ServiceLocator.GetInstanceOrDefault<IBookmarkObserver>();

			if (this._bookmarkDialog == null || bookmarkObserver == null || this._bookmarkRequests.IsNullOrEmpty())
			{
				this.disposeBookmarkDialog();
				return;
			}

			// Only an OK result creates bookmarks; any other result falls through to disposal.
			if (this._bookmarkDialog.DialogResult == DialogResult.OK)
			{
				IUser user = this.BusinessLayerProvider.MainSecurityManager.CurrentUser;
				string[] categories = this._bookmarkDialog.Categories;
				string notes = this._bookmarkDialog.Notes.Trim();
				EAccess access = this._bookmarkDialog.IsConfidentially ? EAccess.IsConfidential : EAccess.Default;
				EProtection protection = EProtection.Default;

				// The dialog's protect choice is applied only when the user holds the Protect
				// bookmark permission; otherwise protection stays Default.
				if (SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Protect))
				{
					protection = this._bookmarkDialog.IsProtect ? EProtection.IsConfidential : EProtection.Default;
				}

				// A null period leaves StoragePeriod unset. A period is built only for protected
				// bookmarks with limited retention; for example, 7 storage days gives 604800
				// seconds.
				Duration storagePeriod = null;

				if (this._bookmarkDialog.IsProtect && !this._bookmarkDialog.IsRetentionIndefinitely)
				{
					storagePeriod = new Duration
					{
						Seconds = (long)TimeSpan.FromDays(this._bookmarkDialog.StorageDays).TotalSeconds
					};
				}

				// One bookmark per request, each with a new Guid id, its own camera, domain and
				// selected time range. Notes, categories, access, protection and period are
				// shared. A failure for one camera is logged and the loop moves on to the next.
				this._bookmarkRequests.ForEach
				(
					r =>
					{
						try
						{
							Bookmark bookmark = new Bookmark
							{
								Id = Guid.NewGuid().ToString(),
								UserId = user.Uid,
								UserName = user.Name,
								Domain = r.CameraAdapter.Domain,
								Boundary = Boundary.ToBoundary(Bookmark.DEFAULT_BOUNDARY),
								Message = notes,
								PrimaryCamera = r.CameraAdapter,
								Access = access,
								Protection = protection,
								Categories = { categories },
								StoragePeriod = storagePeriod,
								LocalTimeRange = r.CurrentSelection,
								CameraDescriptions = new CameraDescriptions { Descriptions = { new CameraDescription { CameraAccessPoint = r.CameraAdapter.Name } } }
							};

							bookmarkObserver.AddBookmark(bookmark);
						}
						catch (Exception exception)
						{
							Log.Error(exception, $"Error occurred while create bookmark for camera={r.CameraAdapter.Name}");
						}
					}
				);
			}

			this.disposeBookmarkDialog();
		}

		#endregion Internal

		/// <summary>
		/// The layout comes from GetLayoutFor(camera) and is cloned; the alert panel override is
		/// written to the clone. Layouts are compared by LayoutGuid. A different layout is opened
		/// through the layout switcher when allow_return is true, and assigned directly otherwise.
		/// </summary>
		public async Task SwitchLayoutForAsync(ICameraAdapter camera, AlertPanelOpeningState? preserveAlertPanelOpeningState = null, bool allow_return = false)
		{
			ILayout layout = this.BusinessLayerProvider.LayoutManager.GetLayoutFor(camera).Clone();

			if (preserveAlertPanelOpeningState != null)
			{
				layout.AlertPanelViewState.OpeningState = preserveAlertPanelOpeningState.Value;
			}

			if (this.BusinessLayerProvider.LayoutManager.CurrentLayout.LayoutGuid != layout.LayoutGuid)
			{
				if (allow_return)
				{
					await ServiceLocator
							.GetInstanceOrDefault<ILayoutSwitcher>()
							.OpenLayoutAsync(layout);
				}
				else
				{
					this.BusinessLayerProvider.LayoutManager.CurrentLayout = layout;
				}
			}
			else
			{
				// In immersion mode on the same layout the camera must first be selectable. If
				// SelectVideoChannel returns false, the method returns without leaving immersion
				// or selecting again.
				if (this._videoMonitorView.IsImmersionOn)
				{
					if (!this._videoMonitorView.SelectVideoChannel(camera))
					{
						return;
					}

					this._videoMonitorView.ReturnFromImmersionMode(false);
				}
			}

			// Runs after any layout change, so the camera's channel is selected in whichever
			// layout is now current.
			this._videoMonitorView.SelectVideoChannel(camera);
		}

		/// <summary>
		/// Puts the camera's channel into Loading and moves the archive cursor to the start of
		/// range, passing an empty range and range itself.
		/// </summary>
		public void SwitchArchiveFor(ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives, TimeRange range)
		{
			IVideoChannel channel = this._videoMonitorView.ChannelCollection.GetChannelBy(camera);

			channel.SetState(VideoChannelStateType.Loading);

			// Reference comparison: a different sequence object with the same archives is still
			// assigned.
			if (channel.SelectedArchives != archives)
			{
				channel.SelectedArchives = archives;
			}

			this._archiveController.SetCursorPositionParameters(range.Begin, TimeRange.Empty, range);
		}

		#region Private
		
		private static readonly ILogger Log = global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ControllerManager>();

		private readonly IVideoMonitorModelProxy _model;
		protected readonly IBusinessLayerProvider BusinessLayerProvider;
		private readonly IArchiveController _archiveController;
		protected readonly ITelemetryController TelemetryController;
		protected readonly IVideoFramePTZController VideoFramePtzController;
		protected bool IsDisposed;
		private readonly IMapViewController _mapController;
		private readonly IGraphicControlsFactory _controlsFactory;
		private readonly CompositeDisposable _cleanup;
		private readonly ChannelArchiveController _channelArchiveController;
		/// <summary>
		/// Assigned inside createChannelArchiveController and shared with the
		/// ChannelArchiveController built there.
		/// </summary>
		private ITimeCompressorController _timeCompressorController;
		private readonly IMomentQuestAsyncProcessor _mqProcessor;
		private readonly IVideoMonitorView _videoMonitorView;
		private readonly ExportExecutor _exportExecutor;
		/// <summary>
		/// Holds the range and selection between a save request and the matching restore request,
		/// where it is passed by ref.
		/// </summary>
		private StoredSettings _storedArchiveSettings;
		private IBookmarkEditDialog _bookmarkDialog;
		/// <summary>
		/// Requests waiting for the bookmark dialog to close; each becomes one bookmark on OK.
		/// </summary>
		private IExportToFileRequest[] _bookmarkRequests;
		/// <summary>
		/// Receives each audited archive connect; the constructor's pipeline filters, samples and
		/// journals these pairs.
		/// </summary>
		private readonly Subject<(ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives)> _onInjectEvent =
			new Subject<(ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives)>();

		/// <summary>
		/// Mirrored exactly by unsubscribeFromMonitorControllerEvents; any handler added here must
		/// also be removed there.
		/// </summary>
		private void subscribeToMonitorControllerEvents()
		{
			this.MonitorController.ArchiveConnectRequested += this.monitorController_ArchiveConnectRequested;
			this.MonitorController.ArchiveConnectFinished += this.monitorController_ArchiveConnectFinished;
			this.MonitorController.ArchiveDisconnectRequested += this.monitorController_ArchiveDisconnectRequested;
			this.MonitorController.SelectedViewportChanged += this.monitorController_SelectedViewportChanged;
			this.MonitorController.SelectedViewportStateChanged += this.monitorController_SelectedViewportStateChanged;
			this.MonitorController.SelectedArchiveChanged += this.monitorController_SelectedArchiveChanged;
			this.MonitorController.BeforeLayoutChange += this.monitorController_BeforeLayoutChange;
			this.MonitorController.SaveTimelineSettingsRequest += this.monitorController_SaveTimelineSettingsRequest;
			this.MonitorController.RestoreTimelineSettingsRequest += this.monitorController_RestoreTimelineSettingsRequest;

			this._videoMonitorView.VisibleChanged += this.videoMonitorView_VisibleChanged;
		}

		/// <summary>
		/// Hiding the view stops PTZ. Showing it restarts PTZ for the selected channel's inner
		/// viewport; with no selection nothing starts.
		/// </summary>
		private void videoMonitorView_VisibleChanged(object sender, EventArgs e)
		{
			if (!this._videoMonitorView.IsVisible)
			{
				this.VideoFramePtzController?.Stop();
				return;
			}

			if (this._videoMonitorView.ChannelCollection.SelectedChannel != null)
			{
				int viewportId = this.MonitorController.GetInnerViewportId(this._videoMonitorView.ChannelCollection.SelectedChannel.ChannelId);
				this.startPTZIfSupported(viewportId);
			}
		}

		/// <summary>
		/// Builds the timeline and its selection strategy, gives the timeline to the loop play
		/// controller, and places the time compressor view on the archive toolbar. The strategy
		/// object is created with the archive selection manager but not stored.
		/// </summary>
		private ChannelArchiveController createChannelArchiveController
		(
			IVideoMonitorView monitorView, IArchiveModel archiveModel, IVideoMonitorModelProxy model,
			IGraphicControlsFactory controlsFactory
		)
		{
			IHorizontalTimeline timeline = controlsFactory.CreateHorizontalTimeline();
			_ = new HorizontalTimelineSelectionChangeStrategy(timeline, controlsFactory , this._archiveController.SelectionManager);

			HorizontalTimelineController horizontalTimelineController =
				new HorizontalTimelineController(monitorView, archiveModel, timeline, this._archiveController);

			this._archiveController.LoopPlayController.SetTimeline(timeline);

			ITimeCompressorView compressorView = controlsFactory.CreateTimeCompressorView(TIME_COMPRESSOR_VIEW_SKIN_ID);

			IArchiveToolbar archiveToolbar = controlsFactory.CreateArchiveToolbar(ARCHIVE_TOOLBAR_SKIN_ID);
			archiveToolbar.SetTimeCompressorControl(compressorView);

			this._timeCompressorController = new TimeCompressorController(compressorView, monitorView, this._archiveController, model, archiveToolbar, this._mqProcessor);

			return new ChannelArchiveController(monitorView, archiveToolbar, horizontalTimelineController, this._timeCompressorController, controlsFactory);
		}

		/// <summary>
		/// Runs after a channel's camera adapter changes: the timeline is notified first, then the
		/// saved range and selection are applied again, including the cursor position.
		/// </summary>
		private void monitorController_RestoreTimelineSettingsRequest(object sender, EventArgs e)
		{
			this._channelArchiveController.TimelineController.AfterChannelCameraAdapterChange();
			this._archiveController.RestoreRangeAndSelection(ref this._storedArchiveSettings, applyChangingPosition: true);
		}

		/// <summary>
		/// Mirror of the restore handler in reverse order: settings are saved before the timeline
		/// is told the camera adapter is about to change.
		/// </summary>
		private void monitorController_SaveTimelineSettingsRequest(object sender, EventArgs e)
		{
			this._storedArchiveSettings = this._archiveController.SaveRangeAndSelection();
			this._channelArchiveController.TimelineController.BeforeChannelCameraAdapterChange();
		}

		/// <summary>
		/// Entering navigation immersion hides both side toolbars when a toolbar manager was
		/// supplied.
		/// </summary>
		private void immersionModeController_SetNavigationImmersionMode(object sender, EventArgs e)
		{
			if (this.SideToolbarManager != null)
			{
				this.SideToolbarManager.HideLeft();
				this.SideToolbarManager.HideRight();
			}
		}

		private void unsubscribeFromMonitorControllerEvents()
		{
			this.MonitorController.ArchiveConnectRequested -= this.monitorController_ArchiveConnectRequested;
			this.MonitorController.ArchiveConnectFinished -= this.monitorController_ArchiveConnectFinished;
			this.MonitorController.ArchiveDisconnectRequested -= this.monitorController_ArchiveDisconnectRequested;
			this.MonitorController.SelectedViewportChanged -= this.monitorController_SelectedViewportChanged;
			this.MonitorController.SelectedViewportStateChanged -= this.monitorController_SelectedViewportStateChanged;
			this.MonitorController.SelectedArchiveChanged -= this.monitorController_SelectedArchiveChanged;
			this.MonitorController.BeforeLayoutChange -= this.monitorController_BeforeLayoutChange;
			this.MonitorController.SaveTimelineSettingsRequest -= this.monitorController_SaveTimelineSettingsRequest;
			this.MonitorController.RestoreTimelineSettingsRequest -= this.monitorController_RestoreTimelineSettingsRequest;

			this._videoMonitorView.VisibleChanged -= this.videoMonitorView_VisibleChanged;
		}

		/// <summary>
		/// Any layout change returns search fragments to monitoring mode first.
		/// </summary>
		private void monitorController_BeforeLayoutChange(object sender, EventArgs e)
		{
			this.SearchFragmentsController.SwitchToMonitoringMode();
		}

		/// <summary>
		/// For each pair, First is passed as the channel key and Second as the snapshot export
		/// flag.
		/// </summary>
		private void archiveController_AvailabilityOfSnapshotExportChanged(object sender,
			DataEventArgs<IEnumerable<Pair<int, bool>>> e)
		{
			foreach (Pair<int, bool> pair in e.Data)
			{
				this.MonitorController.TryToSetSnapshotExportAvailabilityToChannel(pair.First, pair.Second);
			}
		}

		/// <summary>
		/// Copies the archive controller's current selection into the channel collection after each
		/// selection change.
		/// </summary>
		private void selectionManager_SelectionChanged(object sender, EventArgs e)
		{
			this._videoMonitorView.ChannelCollection.SetSelectedRange(this._archiveController.CurrentSelection);
		}

		/// <summary>
		/// The dictionary maps a viewport id to whether AVI export is available for that channel.
		/// </summary>
		private void archiveController_AvailabilityOfAviExportChanged(object sender,
			DataEventArgs<IDictionary<int, bool>> e)
		{
			foreach (int viewportId in e.Data.Keys)
			{
				this.MonitorController.TryToSetAviExportAvailabilityToChannel(viewportId, e.Data[viewportId]);
			}
		}

		private void archiveController_ArchiveRecordUpdateStatusRequested(object sender, ArchiveRecordStatusChangedEventArgs e)
		{
			this.MonitorController.UpdateArchiveRecordStatus(e.Statuses);
		}

		/// <summary>
		/// The body contains no await, so both updates run synchronously: the monitor controller
		/// first, then the archive controller, each with the same viewport ids.
		/// </summary>
		private async void model_ViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
		{
			this.MonitorController.UpdateContent(e.Data);
			this._archiveController.UpdateContent(e.Data);
		}

		/// <summary>
		/// Stops the time compressor and removes the archive track. If the disconnected viewport
		/// belongs to the selected channel, PTZ is checked again for it.
		/// </summary>
		private void monitorController_ArchiveDisconnectRequested(object sender,
			KeyValueDataEventArgs<int, PlaySpeed> e)
		{
			this._channelArchiveController.TryStopTimeCompressor();
			this._archiveController.RemoveTrack(e.Key, e.Value);

			if (this._videoMonitorView.ChannelCollection.SelectedChannel != null &&
				e.Key == this.MonitorController.GetInnerViewportId(this._videoMonitorView.ChannelCollection.SelectedChannel.ChannelId))
			{
				this.startPTZIfSupported(e.Key);
			}
		}

		/// <summary>
		/// PTZ stops on every archive connect before the track is added. The audit pair is pushed
		/// only when SkipAudit is false; a null or empty adapter is dropped by the pipeline's
		/// filter.
		/// </summary>
		private void monitorController_ArchiveConnectRequested(object sender, ArchiveConnectRequestedEventArg e)
		{
			this.VideoFramePtzController.Stop();

			this._archiveController.AddTrack(e.Viewport, e.Archives, e.TrackParams, e.PlaySpeed);

			// Set best play speed based on selected track
			this._videoMonitorView.SetChannelsPlaySpeed
			(
				this._archiveController.ArchivePanel.PlayControl.PlaySpeed, new List<int> { e.ChannelId }
			);

			ICameraAdapter adapter = this._model.Model.GetSource(e.Viewport);
			if(!e.SkipAudit)
				this._onInjectEvent.OnNext((adapter, e.Archives));
		}

		/// <summary>
		/// Forwards the viewport, optional events time and play speed so the archive controller can
		/// reset the new track.
		/// </summary>
		private void monitorController_ArchiveConnectFinished(object sender,
			DataEventArgs<(int viewportId, DateTime? eventsTime, PlaySpeed playSpeed)> e)
		{
			this._archiveController.SetTrackToDefaultStateAsync(e.Data.viewportId, e.Data.eventsTime, e.Data.playSpeed);
		}

		/// <summary>
		/// The archive controller's selected track follows the selected viewport, and PTZ is
		/// checked again for it.
		/// </summary>
		private void monitorController_SelectedViewportChanged(object sender, DataEventArgs<int> e)
		{
			this._archiveController.SelectedTrackViewportId = e.Data;
			this.startPTZIfSupported(e.Data);
		}

		private void monitorController_SelectedViewportStateChanged(object sender,
			KeyValueDataEventArgs<int, VideoChannelStateType> e)
		{
			this.startPTZIfSupported(e.Key);
		}

		/// <summary>
		/// PTZ starts only when a channel is selected, the viewport has a camera and that camera
		/// supports telemetry. The frame and PTZ elements come from the selected channel's view. In
		/// every other case PTZ is stopped.
		/// </summary>
		private void startPTZIfSupported(int viewport)
		{
			ICameraAdapter camera = this._model.Model.GetSource(viewport);
			IVideoChannel selectedChannel = this._videoMonitorView.ChannelCollection.SelectedChannel;

			if (new object[] { selectedChannel, camera }.AllNotNull() && camera.IsTelemetrySupported)
			{
				this.VideoFramePtzController.Start
				(
					camera,
					(IVideoFrame)selectedChannel.View.VideoFrame,
					selectedChannel.View.Elements.View.VideoFramePtzPosition,
					selectedChannel.View.Elements.View.VideoFramePtzControlsSwitcher
				);
			}
			else
			{
				this.VideoFramePtzController.Stop();
			}
		}

		/// <summary>
		/// Replaces the archives on the track for the viewport given as the key.
		/// </summary>
		private void monitorController_SelectedArchiveChanged(object sender,
			KeyValueDataEventArgs<int, IEnumerable<IArchiveDataSource>> e)
		{
			this._archiveController.ChangeArchiveOnTrack(e.Key, e.Value);
		}

		/// <summary>
		/// Starts one journal call per archive and waits for all of them. For a camera with two
		/// archives both calls run at once, and if one fails the other still completes while the
		/// failure is logged with both names. The outer catch logs anything thrown outside the
		/// per-archive handler.
		/// </summary>
		private async Task injectEventAsync((ICameraAdapter camera, IEnumerable<IArchiveDataSource> archives) args)
		{
			try
			{
				await Task.WhenAll(
					args.archives.Select(async (IArchiveDataSource archive) =>
					{
						try
						{
							await args.camera.Root.AuditJournalService.AddArchiveViewingEventAsync(args.camera.Name, archive.Name).ConfigureAwait(false);
						}
						catch (Exception e)
						{
							Log.Error(e, $"Failed to add an archive view event for camera {args.camera.Name} and" +
								$" archive {archive.Name}");
						}
					})
				);
			}
			catch (Exception e)
			{
				Log.Error(e, $"Unexpected error while processing archive viewing events for camera {args.camera.Name}");
			}
		}
		#endregion Private
	}
}
