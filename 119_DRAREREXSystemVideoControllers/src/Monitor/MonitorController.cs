/*
 * Coordinates a video monitor view with its archive controller: it wires archive events to view
 * updates, applies and re-applies layouts, and opens search, bookmark and delete-interval actions
 * for the cameras shown in archive. The constructor attaches two archive-controller handlers and
 * builds the layout, linked-control and substrate helpers around the view. Layout application
 * leaves immersion mode first, applies the layout, refreshes microphones and audio, and then
 * signals a stream update. The delete-interval dialog has a strict lifecycle: it is created, shown
 * and subscribed in one handler, and unsubscribed and disposed when it closes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controls.Monitor;
using DRAREREX.System.Video.Factories.Contracts;
using WindowsFormsTimer = System.Windows.Forms.Timer;

namespace DRAREREX.System.Video.Controllers.Monitor;

/// <summary>
/// Controller fro Monitor <see cref="VideoMonitorView"/>
/// </summary>
public partial class MonitorController : LayoutMonitorController, IMonitorController
{
  /// <summary>
  /// Delay to change the camera stream.
  /// </summary>
  private const int SELECT_CAMERA_STREAM_TIMEOUT_MS = 250;
  /// <summary>
  /// We do not draw meta data if time gap between data from sources and data from archive is more that
  /// <see cref="TIME_GAP_FOR_METADATA_DRAWING"/>.
  /// </summary>
  private const double TIME_GAP_FOR_METADATA_DRAWING = 3000;
  /// <summary>
  /// Archive play speed ratio for which playback audio
  /// </summary>
  private const int ARCHIVE_PLAY_SPEED_RATIO_FOR_PLAY_BACK_AUDIO = 1;
  /// <summary>
  /// Field indicating that this controller is initialized.
  /// </summary>
  private bool _isInitialized;

  /// <summary>
  /// Cancellation token source for graceful timeout that called when preset fails.
  /// </summary>
  private CancellationTokenSource _rollbackTokenSource;

  /// <summary>
  /// ApplyLayout pushes a signal here as its last step, after the layout and audio have been
  /// updated.
  /// </summary>
  private readonly ISubject<Unit> _updateCameraStreamsWithTimeout = new Subject<Unit>();
  private readonly WindowsFormsTimer _cancelCurrentAlertProcessingTimer = new() { Interval = 500 };
  private readonly Dictionary<string, DateTime> _alarmModeVisibleSince = new();
  private readonly WindowsFormsTimer _alarmModeExpirationTimer = new() {Interval = 1000}; 
  private bool _lastArchivePanelVisible = true;
  private readonly IArchiveController _archiveController;
  private readonly IUIControlsFactory _controlsFactory;
  private IAudioSwitcher _audioSwitcher;
  private IArchiveEventsPublisher _archiveEventsPublisher;
  private readonly LayoutTransformer _layoutTransformer;
  private readonly SubstrateController _substrateController;
  private readonly ILayoutLinkedControls _layoutLinkedControls;
  private ILayout _beforeImmersionLayout;
  private ICell _beforeImmersionLayoutSelectedCell;
  private readonly IVideoMonitorView _view;
  private bool _suppressSelectedControlChangedEventWhileConnectingArchive;
  /// <summary>
  /// Created empty in the constructor and keyed by an integer; the concurrent type allows access
  /// from more than one thread.
  /// </summary>
  private readonly ConcurrentDictionary<int, ICameraAdapter> _disconnectedAdapters;
  private readonly ILayoutManager _layoutManager;
  /// <summary>
  /// Read once from the registry in the constructor, so later registry changes do not affect this
  /// instance.
  /// </summary>
  private readonly bool _resetArchivePosition;

  /// <summary>
  /// Resolved on every access rather than cached, and may be null because GetInstanceOrDefault is
  /// used.
  /// </summary>
  private ILayoutSwitcher LayoutSwitcher => ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>();

  /// <summary>
  /// Ratio for zoom.
  /// </summary>
  private readonly float _scaleRatio;
  private IDisposable _rootsSubscription;
  private IDisposable _watermarkSettingsSubscription;
  private bool _needApplyLayout;

  /// <summary>
  /// Layout zoomed.
  /// </summary>
  private bool _layoutZoomed;
  private CompositeDisposable _streamsSubscription;
  private bool _isInProgressOfAllCamerasToArchive;
  private (int, int)? _audioPlayState;
  private IArchiveDeleteIntervalDialog _deleteIntervalDialog;
  private IReplicateDialog _replicateDialog;
  private IBookmarkListDataSource _bookmarkListDataSource;
  private ICameraAdapter _cancelAlertProcessingCamera;
  private bool _zoomWasAutoChangedFromZeroToFirst;
  private int _updateCount;

  /// <summary>
  /// Guard rejects a null view, archive controller, controls factory or registered layout manager,
  /// so a missing dependency fails at construction.
  /// </summary>
  public MonitorController(IVideoMonitorModelProxy model, IArchiveController archiveController, IVideoMonitorView view,
    IUIControlsFactory controlsFactory, IBoardFactory boardFactory)
    : base(model, view, boardFactory)
  {
    _view = Guard.ArgumentNotNull(view, "view");
    _archiveController = Guard.ArgumentNotNull(archiveController, "archiveController");
    // The two archive-controller handlers are attached here, so the archive controller can call
    // into this instance from the moment it is built.
    _archiveController.ShowDetectorEventArgs += archiveController_ShowDetectorEventArgs;
    _archiveController.AllowExportChanged += archiveController_AllowExportChanged;
    _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
    view.VideoChannelAppearanceTuner = new VideoChannelAppearanceTuner();
    _layoutTransformer = new LayoutTransformer(this, view);
    // The same LayoutLinkedControls instance is kept in the field and given to the view's channel
    // container, so both work on one object.
    view.ChannelContainer.LayoutLinkedControls = _layoutLinkedControls = new LayoutLinkedControls(this, view);
    _substrateController = new SubstrateController(view);
    _disconnectedAdapters = new ConcurrentDictionary<int, ICameraAdapter>();
    _layoutManager = Guard.ArgumentNotNull(ServiceLocator.GetInstanceOrDefault<ILayoutManager>(), "LayoutManager");
    _resetArchivePosition = RegistryHelper.ResetArchivePosition();
    // The zoom ratio is read once from the UI options and converted to float; later configuration
    // changes do not reach this instance.
    _scaleRatio = Convert.ToSingle(ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions.GreenStreamScaleRatio);
  }

  private void archiveController_AllowExportChanged(object sender, EventArgs e)
  {
    // Re-runs showExportControls on every channel, so each channel's export controls follow the
    // new export permission.
    _view.ChannelCollection.Channels.ForEach(showExportControls);
  }

  public IVideoMonitorView VideoMonitorView => _view;

  public event EventHandler SaveTimelineSettingsRequest;
  public event EventHandler RestoreTimelineSettingsRequest;
  public event EventHandler SwitchAllCamerasToArchiveRequested;
  public event EventHandler BeforeLayoutChange;

  /// <summary>
  /// Gets or sets a value indicating whether [ignore channel visibility changed].
  /// </summary>
  /// <value><see langword="true" /> if [ignore channel visibility changed]; otherwise, <see langword="false" />.</value>
  public bool IgnoreChannelVisibilityChanged { get; set; }

  /// <summary>
  /// Does reapply the current layout.
  /// </summary>
  /// <remarks>
  /// It's needed for revertion the monitor to screen layout.
  /// </remarks>
  protected override void ReApplyCurrentLayout()
  {
    if (CurrentLayout == null) { return; }
    var layout = CurrentLayout;
    // With CurrentLayout cleared, the saved layout is applied from a null state, the same case
    // ApplyLayout treats as unconditional.
    CurrentLayout = null;
    if (View.IsImmersionOn) { View.ReturnFromImmersionMode(true); }

    // Because CurrentLayout was just cleared, this returns only if leaving immersion mode set a
    // layout again while layout editing is pending.
    if (CurrentLayout != null && BusinessLayerProvider.LayoutManager.BeforeLayoutEditing) { return; }
    {
      // Unlike ApplyLayout, this path uses no editing transformation and does not resume the audio
      // state.
      applyLayoutWithoutTransformation(layout);
      
      updateAvailableMicrophonesForVideoChannels();
    }
  }

  /// <summary>
  /// Applies the layout.
  /// </summary>
  /// <param name="layout">The layout.</param>
  public override void ApplyLayout(ILayout layout)
  {
    // Clears the pending-apply flag before any work, so a request that arrives during this call
    // can set it again.
    _needApplyLayout = false;
    if (View.IsImmersionOn)
    {
      View.ReturnFromImmersionMode(true);
    }

    if (View.IsLayoutOrImmersionEditingMode)
    {
      // In editing mode the layout is converted to an editing layout first; the out result is
      // discarded.
      _layoutTransformer.ChangeToEditingLayout(layout, out _);
    }

    // The layout is applied when no layout is current yet or no layout editing is about to start;
    // otherwise only the editing conversion above has run.
    if (CurrentLayout == null || !BusinessLayerProvider.LayoutManager.BeforeLayoutEditing)
    {
      applyLayoutWithoutTransformation(layout);
      updateAvailableMicrophonesForVideoChannels();
      resumeAudioState();
    }
      
    // Outside search mode, any cameras left selected for fragment search are cleared so stale
    // selections do not persist.
    if (!isSearchingOn() && SearchFragmentsController.SelectedCameras.Any())
    {
      SearchFragmentsController.SelectedCameras.Clear();
    }

    _archiveController.UpdateMonitoringMode(View.MonitoringMode);
    _updateCameraStreamsWithTimeout.OnNext(Unit.Default);
 
  }

  private void archiveController_SwitchToSearchMode(object sender, EventArgs e)
  {
    var archiveModel = _archiveController.ArchiveModel;
    if (!archiveModel.ViewportIdCollection.Any()) { return; }

    // Uses the selected viewport's camera, falling back to the first viewport when the selected id
    // is not in the collection.
    var selectedCamera =
      archiveModel.GetCameraAdapter(!archiveModel.ViewportIdCollection.Contains(archiveModel.SelectedViewportId)
        ? archiveModel.ViewportIdCollection.FirstOrDefault()
        : archiveModel.SelectedViewportId);
    if (selectedCamera == null) { return; }

    var archiveCameras = archiveModel.ViewportIdCollection.Select(viewportId => archiveModel.GetCameraAdapter(viewportId)?.Name)
      .Where(cameraName => !cameraName.IsNullOrEmpty()).ToArray();

    var layout = _layoutManager.CurrentLayout;

    // Keeps channels whose camera name is among the archive cameras. The selected camera sorts
    // first (-1), the rest follow their layout cell position, and channels without a cell go last
    // (int.MaxValue). Example: selected camera in cell 3 and others in cells 0 and 1 give the
    // order selected, 0, 1.
    var cameras = View.ChannelCollection.Channels
      .Where(channel =>
        channel.Camera != null && archiveCameras.Contains(channel.Camera.Name)).OrderBy(channel =>
      {
        if (channel.Camera == selectedCamera) return -1;

        return layout.Cells.FirstOrDefault(c => c.CameraAdapter == channel.Camera)?.Position ?? int.MaxValue;
      }).Select(channel => (Camera: channel.Camera, EquipmentInfo: channel.EquipmentMonitorController.GetEquipmentInfo())).ToArray();

    if (!cameras.Any()) { return; }

    // The search covers everything since installation unless the archive selection is non-empty,
    // finite and of non-zero length, in which case it stays within the archive.
    var period = ArchiveSearchPeriod.SinceInstallation;
    var selection = archiveModel.GetArchiveSelection();
    if (selection != TimeRange.Empty && TimeRange.IsFinite(selection) && selection.Begin != selection.End)
    {
      period = ArchiveSearchPeriod.OnlyWithinArchive;
    }
    
    openSearch(cameras, period);
  }

  private void archiveController_AddBookmarkRequest(object sender, EventArgs e)
  {
    var archiveModel = _archiveController.ArchiveModel;
    if (!archiveModel.ViewportIdCollection.Any()) { return; }

    // Same choice of camera as in search mode: the selected viewport, or the first viewport when
    // the selected id is missing.
    ICameraAdapter selectedCamera =
      archiveModel.GetCameraAdapter(!archiveModel.ViewportIdCollection.Contains(archiveModel.SelectedViewportId)
        ? archiveModel.ViewportIdCollection.FirstOrDefault()
        : archiveModel.SelectedViewportId);
    if (selectedCamera == null) { return; }

    // Without a default time selection no bookmark dialog is shown.
    var timeRange = getDefaultSelection();
    if (timeRange == TimeRange.Empty) { return; }

    // The target channel must show the selected camera by name and be in one of the two
    // active-without-sound states.
    var channel = View.ChannelCollection.Channels.FirstOrDefault(c =>
      c.Camera != null && c.Camera.Name == selectedCamera.Name && c.State
        .In(VideoChannelStateType.ActiveMotionWithoutSound, VideoChannelStateType.ActiveNoMotionWithoutSound));
    // Every channel in those two states contributes its camera name to the list offered in the
    // bookmark dialog.
    var cameras = View.ChannelCollection.Channels
      .Where(c => c.Camera != null && c.State
        .In(VideoChannelStateType.ActiveMotionWithoutSound, VideoChannelStateType.ActiveNoMotionWithoutSound))
      .Select(c => c.Camera).ToArray();

    if (channel == null) { return; }

    // BookmarkController may be null, in which case nothing is shown.
    channel.BookmarkController?.ShowBookmarkDialog(timeRange, cameras.Select(c => c.Name).ToArray());
  }

  /// <summary>
  /// Handles the RemoveRequest event of the archiveController control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="System.Drawing.Point"/> instance containing the event data.</param>
  private void archiveController_RemoveRequest(object sender, DataEventArgs<Point> e)
  {
    var channels = getArchiveChannels();
    if (!channels.Any()) { return; }

    var selection = _archiveController.CurrentSelection;
    // Rejects empty, void and eternal selections as well as zero-length or reversed ones; for
    // example Begin equal to End returns here.
    if (selection == TimeRange.Empty || selection == TimeRange.VoidRange || selection == TimeRange.Eternity || selection.Begin >= selection.End)
    {
      return;
    }

    // Any earlier dialog is disposed first, so at most one delete-interval dialog is held at a
    // time.
    disposeDeleteIntervalDialog();
    // The factory may return null, and then no dialog is shown.
    _deleteIntervalDialog = _controlsFactory.CreateArchiveDeleteIntervalDialog("{E46F87B8-AF33-4735-A442-15CF67D91618}");
    if(_deleteIntervalDialog == null) 
      return;
    // Subscribed here so that disposeDeleteIntervalDialog can unsubscribe the same handler.
    _deleteIntervalDialog.Closed += deleteIntervalDialog_Close;
    _deleteIntervalDialog.TimeRange = selection;
    _deleteIntervalDialog.Channels = channels;
    _deleteIntervalDialog.TimeRange = selection;
    // Shown over the root pane, aligned top-right at the point carried in the event data.
    _deleteIntervalDialog.Show(_view.GetRootPane(), ContentAlignment.TopRight, e.Data);
  }

  /// <summary>
  /// Disposes the delete interval dialog.
  /// </summary>
  private void disposeDeleteIntervalDialog()
  {
    // Does nothing when no dialog is held, so calling it more than once is harmless.
    if (_deleteIntervalDialog == null)
      return;
    // Unsubscribed before Dispose, so disposal cannot call back into the close handler.
    _deleteIntervalDialog.Closed -= deleteIntervalDialog_Close;
    _deleteIntervalDialog.Dispose();
    // Clearing the field makes a later Close or apply call return early.
    _deleteIntervalDialog = null;
  }

  /// <summary>
  /// Handles the Close event of the deleteIntervalDialog control.
  /// </summary>
  /// <param name="sender">The source of the event.</param>
  /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
  private void deleteIntervalDialog_Close(object sender, EventArgs e)
  {
    // Guards against a Close that arrives after the dialog has already been disposed.
    if (_deleteIntervalDialog == null)
      return;
    if (_deleteIntervalDialog.DialogResult == DialogResult.OK)
    {
      // The returned task is not awaited, but the method contains no await, so it runs to
      // completion before the dialog is disposed on the next line and reads Channels and TimeRange
      // while the dialog still exists.
      onDeleteIntervalDialogApplyAsync();
      disposeDeleteIntervalDialog();
    }
    else
      disposeDeleteIntervalDialog();
  }

  /// <summary>
  /// Handles the OnApply event of the deleteIntervalDialog control.
  /// </summary>
  private async Task onDeleteIntervalDialogApplyAsync()
  {
    if (_deleteIntervalDialog is null) { return; }

    // Keeps only channels with a camera in the ActiveNoMotionWithoutSound state, one per camera;
    // two channels showing the same camera yield a single entry.
    var channels = _deleteIntervalDialog.Channels.Where(channel => channel.Camera != null && channel.State == VideoChannelStateType.ActiveNoMotionWithoutSound)
      .DistinctBy(channel => channel.Camera).ToArray();
    // If no channel qualifies, nothing is cleared.
    if (!channels.Any()) { return; }

    // The range comes from the dialog, which was given the archive selection when it was shown.
    _archiveController.ClearInterval(channels, _deleteIntervalDialog.TimeRange);
  }
}
