/*
 * Runs a time-compressor playback on the selected archive channel of the video monitor. When the
 * tab opens it pauses the archive, swaps the archive's saved range and selection for the
 * compressor's own, builds a compressor over the chosen range or the track ids from _mqProcessor,
 * and shows its video in place of the channel's own data. Creation goes through
 * createTimeCompressor, which publishes the new compressor on a Subject observed via
 * ObserveOnMain; onTimeCompressorCreated then connects it to a newly registered source and
 * attaches it to the channel. Play and pause requests from the play control, the archive panel and
 * hot keys all go through changePlayState, and the pause flag lives in the play control itself.
 * Channel changes, video source changes, leaving archive state or switching search on call stop,
 * which releases the compressor, restores the archive settings and resumes the archive controller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.TimeCompressor;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate.ArchiveToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.Controllers.Archive.TimeCompressor;

public class TimeCompressorController : ITimeCompressorController, IViewportUpdateIntervalWatcher
{
    #region Fields

    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<TimeCompressorController>();

    /// <summary>
    /// Serves both as MaxDelayForNextViewportUpdate and as the head start that play gives
    /// LastUpdateViewportTime.
    /// </summary>
    private const double MAX_TIME_BETWEEN_TWO_FRAME = 20000; //20 секунд

    private readonly IVideoMonitorView _videoMonitorView;
    private readonly IArchiveToolbar _archiveToolbar;
    private readonly IArchiveController _archiveController;
    private readonly IVideoMonitorModelProxy _videoMonitorModel;

    /// <summary>
    /// Id returned by RegisterSource in connectTimeCompressorIfNeeded. It filters ViewportUpdated
    /// events and is used to disconnect and remove the source in removeTimeCompressor.
    /// </summary>
    private int _internalSourceId;
    /// <summary>
    /// Channel the compressor works on. checkExistingChannel sets it and subscribes its events, and
    /// removeSelectedChannel clears it.
    /// </summary>
    private IVideoChannel _selectedChannel;
    private ITimeCompressor _timeCompressor;
    /// <summary>
    /// Video data filled by RegisterSource for the compressor's source. When the channel's
    /// VideoData equals it, the compressor counts as attached.
    /// </summary>
    private IVideoData _currentData;
    /// <summary>
    /// The channel's own video data and content-received flag, saved by attachCompressorToChanel
    /// and written back by detachCompressorFromChannel.
    /// </summary>
    private IVideoData _oldData;
    private bool _oldIsContentReceived;
    /// <summary>
    /// Range the compressor covers when no track ids are given. It comes from currentArchiveRange,
    /// and its Begin moves to a clicked object's timestamp.
    /// </summary>
    private TimeRange _range;
    /// <summary>
    /// Archive position when the tab last opened. If it differs at the next opening, the old
    /// compressor is stopped and rebuilt.
    /// </summary>
    private DateTime _savedPosition;
    private readonly ITimeCompressorView _timeCompressorView;
    private bool _isDisposed;
    private readonly IArchivePanelControllerForTimeCompressor _archivePanelController;
    private readonly IMomentQuestAsyncProcessor _mqProcessor;

    #endregion Fields

    /// <summary>
    /// Track ids that bound the compressor's range and are passed to it. They are null when the tab
    /// was opened with useMomentQuest false.
    /// </summary>
    private TrackId[] _trackIds;
    /// <summary>
    /// Decides whether initialization ends by calling play. It is true for a freshly created or
    /// restarted compressor and false when an existing one is reused, so the reused one keeps its
    /// paused state.
    /// </summary>
    private bool _isPlayNeeded;
    /// <summary>
    /// Channel a creation was started for. If the selected channel differs when the compressor is
    /// delivered, the result is dropped and start runs again.
    /// </summary>
    private IVideoChannel _attachTimeCompressorChannel;
    /// <summary>
    /// Set while a creation is under way, so that another createTimeCompressor or reset is ignored.
    /// It is cleared by timeCompressorAfterCreateInitialization and by stop.
    /// </summary>
    private volatile bool _isTCCreatingInProgress;
    /// <summary>
    /// Set when a delivered compressor has not yet been connected to a registered source.
    /// </summary>
    private volatile bool _isTCConnectNeeded;
    private readonly IVideoChannelCollection _channelCollection;
    /// <summary>
    /// Range and selection snapshots. _storedArchiveSettings holds the archive's own state while
    /// the compressor tab is shown, and _storedTCSettings holds the tab's state while it is hidden;
    /// each is restored by reference when switching back.
    /// </summary>
    private StoredSettings _storedArchiveSettings;
    private StoredSettings _storedTCSettings;
    /// <summary>
    /// Set when the compressor must be rebuilt before it plays again, for example after the object
    /// count changed while paused or the viewport stalled. play consumes it.
    /// </summary>
    private bool _needRestart;
    /// <summary>
    /// Set after a tracking object is clicked, so the next compressor starts at the stored archive
    /// position. It is cleared when used or when a non-final archive position update arrives.
    /// </summary>
    private bool _continueFromCursor;
    /// <summary>
    /// Hands a created compressor to onTimeCompressorCreated. It is recreated on each start and
    /// disposed together with _cleanup.
    /// </summary>
    private Subject<ITimeCompressor> _onTimeCompressorCreated;
    /// <summary>
    /// Holds a created compressor until onTimeCompressorCreated takes it over.
    /// </summary>
    private ITimeCompressor _pendingTimeCompressor;
    /// <summary>
    /// Owns the current start's subscription and Subject. Disposing it drops any delivery that has
    /// not happened yet.
    /// </summary>
    private CompositeDisposable _cleanup;

    /// <summary>
    /// Part of IViewportUpdateIntervalWatcher. It is updated on each matching ViewportUpdated event
    /// and set ahead of now in play.
    /// </summary>
    public DateTime LastUpdateViewportTime { get; private set; }

    public double MaxDelayForNextViewportUpdate
    {
        get { return MAX_TIME_BETWEEN_TWO_FRAME; }
    }

    /// <summary>
    /// Validates every dependency and takes the initial range from the archive selection. It wraps
    /// the archive panel for the compressor and subscribes to panel, channel collection, hot key
    /// and archive position events, all of which Dispose removes.
    /// </summary>
    public TimeCompressorController
        (
        ITimeCompressorView timeCompressorPlayControlView,
        IVideoMonitorView videoMonitorView,
        IArchiveController archiveController,
        IVideoMonitorModelProxy videoMonitorModel,
        IArchiveToolbar archiveToolbar,
        IMomentQuestAsyncProcessor mqProcessor)
    {
        _timeCompressorView = timeCompressorPlayControlView.ArgumentNotNull(nameof(timeCompressorPlayControlView));
        _videoMonitorView = videoMonitorView.ArgumentNotNull(nameof(videoMonitorView));
        _archiveController = archiveController.ArgumentNotNull(nameof(archiveController));
        _videoMonitorModel = videoMonitorModel.ArgumentNotNull(nameof(videoMonitorModel));
        _archiveToolbar = archiveToolbar.ArgumentNotNull(nameof(archiveToolbar));
        _mqProcessor = mqProcessor.ArgumentNotNull(nameof(mqProcessor));
        _range = currentArchiveRange();
        _archivePanelController = new ArchivePanelControllerForTimeCompressor(_archiveController.ArchivePanel);
        _archivePanelController.AdvanceFrameRequested += archivePanelController_AdvanceFrameRequested;
        _archivePanelController.PlayStateChanged += archivePanelController_PlayStateChanged;
        _channelCollection = _videoMonitorView.ChannelCollection;
        _channelCollection.SelectedChannelChanging += channelCollection_SelectedChannelChanging;
        subscribeToGlobalEvents();
        _archiveController.ArchiveModel.ArchivePositionUpdated += onArchivePositionUpdated;
    }

    /// <summary>
    /// Any non-final position update cancels continuing from a clicked object, so the next
    /// compressor starts at its range begin.
    /// </summary>
    private void onArchivePositionUpdated(object sender, DataEventArgs<ArchivePositionUpdate> e)
    {
        if (!e.Data.IsFinal)
        {
            _continueFromCursor = false;
        }
    }

    public event DataEventHandler<DateTime> ObjectSelected;

    #region IDisposeable

    /// <summary>
    /// Repeated calls return at once. stop runs only when a compressor exists, and it releases the
    /// compressor and restores archive settings before the view is disposed.
    /// </summary>
    public void Dispose()
    {
        Log.Debug("Beginning of the method Dispose()");

        if (_isDisposed)
        {
            return;
        }

        _archiveController.ArchiveModel.ArchivePositionUpdated -= onArchivePositionUpdated;
        unsubscribeFromGlobalEvents();
        _archivePanelController.AdvanceFrameRequested -= archivePanelController_AdvanceFrameRequested;
        _archivePanelController.PlayStateChanged -= archivePanelController_PlayStateChanged;
        _channelCollection.SelectedChannelChanging -= channelCollection_SelectedChannelChanging;

        if (_timeCompressor != null)
        {
            stop();
        }

        _timeCompressorView?.Dispose();
        _isDisposed = true;

        Log.Debug("The end of the method Dispose()");
    }

    #endregion IDisposeable

    /// <summary>
    /// Opening stops the old compressor if the channel, the archive position or the track ids
    /// changed, then starts. Without that stop, start reuses the existing compressor.
    /// </summary>
    public void ProcessTimeCompressorTabOpening(bool useMomentQuest)
    {
        var newTrackIds = useMomentQuest ? _mqProcessor.TrackIds : null;

        // Arrays are compared by reference, so a fresh array from _mqProcessor counts as a change
        // even with equal ids, while null to null does not.
        var needRestart = newTrackIds != _trackIds;

        if (needRestart)
        {
            _trackIds = newTrackIds;
        }

        if (_selectedChannel != null)
        {
            if (!ReferenceEquals(_selectedChannel, _channelCollection.SelectedChannel)
                || (_savedPosition != _archiveController.CurrentPosition)
                || needRestart)
            {
                stop();
            }
        }

        start();
    }

    /// <summary>
    /// Closing the tab keeps the compressor object and the channel binding but detaches and pauses
    /// it, so reopening can reuse it.
    /// </summary>
    public void ProcessTimeCompressorTabClosing()
    {
        if (_selectedChannel != null)
        {
            suspend();
        }
    }

    /// <summary>
    /// Watcher callback. It pauses and sets _needRestart, so the next play rebuilds the compressor
    /// before resuming.
    /// </summary>
    public void ViewportNotUpdatedTooLong()
    {
        Log.Debug("ViewportNotUpdatedTooLong - TimeCompressor will be paused.");
        _selectedChannel.UpdateArchiveRecordStatus(true, false);
        _needRestart = true;
        pause();
    }

    /// <summary>
    /// Any change of the selected channel drops the compressor and restores the archive state.
    /// </summary>
    private void channelCollection_SelectedChannelChanging(object sender, DataEventArgs<int> e)
    {
        stop();
    }

    #region Main Methods

    /// <summary>
    /// Pauses and suspends the archive, restores the tab's saved range and selection, binds to the
    /// selected channel and checks availability. It then either builds a new compressor or
    /// reinitializes the existing one. The Subject is subscribed before createTimeCompressor
    /// publishes into it.
    /// </summary>
    private void start()
    {
        Log.Debug("Beginning of the method start()");

        _archiveController.PauseArchivePlaying();
        _archiveController.Suspend(); // suppress the any layout processing

        // The archive's own state is saved before the tab's state is restored, so
        // removeTimeCompressorAppearance can put it back.
        _storedArchiveSettings = _archiveController.SaveRangeAndSelection(); // save archive setting
        _range = currentArchiveRange();
        _savedPosition = _storedArchiveSettings.StoredPosition;

        _archiveController.RestoreRangeAndSelection(ref _storedTCSettings, false); // restore time compressor setting

        checkExistingChannel();

        if (!isTimeCompressorAvailable())
        {
            stop();
            return;
        }

        _isPlayNeeded = _timeCompressor == null;
        _archivePanelController.Start(_selectedChannel);
        _timeCompressorView.SetPlayControlAvailable(true);
        // The play control stays disabled until timeCompressorAfterCreateInitialization finishes.
        _timeCompressorView.PlayControl.IsEnabled = false;

        // Drops the previous start's subscription, so an earlier Subject cannot deliver into this
        // run.
        _cleanup?.Dispose();
        _cleanup = new CompositeDisposable();

        _onTimeCompressorCreated = new Subject<ITimeCompressor>();
        // The Subject itself is also added to _cleanup, so one Dispose ends both the subscription
        // and the Subject.
        _cleanup.Add(_onTimeCompressorCreated.ObserveOnMain().Subscribe(onTimeCompressorCreated));
        _cleanup.Add(_onTimeCompressorCreated);

        if (_timeCompressor == null)
        {
            createTimeCompressor();
        }
        else
        {
            timeCompressorAfterCreateInitialization();
        }

        Log.Debug("The end of the method start()");
    }

    /// <summary>
    /// Saves the tab's range and selection, restores the archive's, detaches the compressor's video
    /// and pauses it. The compressor and channel stay bound for reuse.
    /// </summary>
    private void suspend()
    {
        Log.Debug("Beginning of the method suspend()");

        _storedTCSettings = _archiveController.SaveRangeAndSelection(); // save time compressor setting

        removeTimeCompressorAppearance(); // load archive setting

        if (_selectedChannel != null)
        {
            _selectedChannel.UpdateArchiveRecordStatus(false, false);
        }

        pause();

        _archiveController.Resume();

        Log.Debug("The end of the method suspend()");
    }

    /// <summary>
    /// Full teardown. It drops any pending delivery, clears creation state and the tab's saved
    /// settings, and restores archive appearance while the compressor still exists. It then
    /// disposes the compressor, unbinds the channel and resumes the archive. Its steps are
    /// null-guarded, so it can run when nothing is active.
    /// </summary>
    private void stop()
    {
        Log.Debug("Beginning of the method stop()");

        _cleanup?.Dispose();
        // A compressor created but not yet delivered is released here, since its delivery is dropped.
        _pendingTimeCompressor?.Dispose();
        _pendingTimeCompressor = null;
        _isTCCreatingInProgress = false;
        // Cleared so the next start has no tab state from this run to restore.
        _storedTCSettings = null;
        _timeCompressorView.SetPlayControlAvailable(false);
        removeTimeCompressorAppearance(); // load archive setting
        removeTimeCompressor();

        if (_selectedChannel != null)
        {
            _selectedChannel.UpdateArchiveRecordStatus(false, false);
            removeSelectedChannel();
        }

        _archiveController.Resume();

        Log.Debug("The end of the method stop()");
    }

    #endregion MainMethods

    /// <summary>
    /// Stops the panel wrapper and restores the archive range and selection saved in start. It
    /// shows unselected tracks again unless search is on, and detaches the compressor's video only
    /// if the channel is currently showing it.
    /// </summary>
    private void removeTimeCompressorAppearance()
    {
        _archivePanelController.Stop();
        _archiveController.RestoreRangeAndSelection(ref _storedArchiveSettings, false);

        if (_channelCollection.SelectedChannelId != -1)
        {
            _archiveController.SetUnselectedTrackVisibility(!_videoMonitorView.IsSearchingOn);
        }

        if (_selectedChannel == null)
        {
            return;
        }

        _selectedChannel.VideoChannelControlAccessChanged -= selectedChannel_VideoChannelControlAccessChanged;

        // Detaching only while attached keeps the cleared _oldData from being written back into
        // the channel.
        if (_selectedChannel.VideoData == _currentData)
        {
            detachCompressorFromChannel();
        }
    }

    /// <summary>
    /// Rebuilds first if a restart is pending, then resumes the compressor, marks the control as
    /// playing and registers this object as watcher for the compressor's video port.
    /// </summary>
    private void play()
    {
        Log.Debug($"Beginning of the method play(). Current object count = {objectCount}, IsPause = {paused}");

        if (_needRestart)
        {
            _needRestart = false;
            restart();
        }

        // If the rebuilt compressor has not been delivered yet, this returns; initialization plays
        // it later because restart set _isPlayNeeded.
        if (_timeCompressor == null)
        {
            return;
        }

        _selectedChannel.UpdateArchiveRecordStatus(false, false);

        // Pausing playing archive in single channel mode, because controlling two players of the videochannel.
        if (_archiveController.IsArchivePlaying())
        {
            _archiveController.Resume();
            _archiveController.PauseArchivePlaying();
        }

        // Set MAX_TIME_BETWEEN_TWO_FRAME ms ahead, for example now plus 20000 ms, so the watched
        // interval starts from that later moment.
        LastUpdateViewportTime = DateTime.Now.AddMilliseconds(MAX_TIME_BETWEEN_TWO_FRAME);
        _timeCompressor.Resume();
        paused = false;
        _archivePanelController.SetPlaySpeed(false);
        _videoMonitorModel.Model.RegistryViewportUpdateIntervalWatcher(
            _timeCompressor.VideoPort, this);

        Log.Debug("The end of the method play()");
    }

    /// <summary>
    /// Unregisters the watcher before pausing, so a paused compressor is not reported as not
    /// updating. It then pauses and shows paused in the control and the panel, and does nothing
    /// without a compressor.
    /// </summary>
    private void pause()
    {
        Log.Debug("Beginning of the method pause()");

        if (_timeCompressor == null)
        {
            return;
        }

        _videoMonitorModel.Model.UnregistryViewportUpdateIntervalWatcher(_timeCompressor.VideoPort);
        _timeCompressor.Pause();
        paused = true;
        _archivePanelController.SetPlaySpeed(true);

        Log.Debug("The end of the method pause()");
    }

    /// <summary>
    /// Reports whether a creation is still running. Create and reset use it to ignore overlapping
    /// requests.
    /// </summary>
    private bool checkTCCreating()
    {
        if (_isTCCreatingInProgress)
        {
            Log.Debug("CreateTimeCompressorAsync - TimeCompressor is already creating.");
        }

        return _isTCCreatingInProgress;
    }

    /// <summary>
    /// Builds a compressor for the selected channel, reading the object count from the play control
    /// at this moment. The result is kept as pending and published on the Subject, and ownership
    /// passes to onTimeCompressorCreated.
    /// </summary>
    private void createTimeCompressor()
    {
        if (checkTCCreating())
        {
            // the previous time compressor is creating
            return;
        }

        _isTCCreatingInProgress = true;

        // Records which channel this creation belongs to; the delivery checks it.
        _attachTimeCompressorChannel = _selectedChannel;
        ICameraAdapter cameraAdapter = _selectedChannel.Camera;
        uint tmpObjectCount = objectCount;
        // The first non-null selected archive, or null when there is none.
        IArchiveDataSource archiveDataSource = _selectedChannel.SelectedArchives.FirstOrDefault
            (
                o => o != null
            );
        IVmdaSource vmdaSource = cameraAdapter.GetVmdaSourceForAnalytics();
        vmdaSource.ArgumentNotNull(nameof(vmdaSource));
        // With track ids the range runs from the first id's Begin to the last id's End, as they
        // are. For example, ids spanning 10:00–10:05 and 10:20–10:30 give 10:00 to 10:30. Without
        // track ids, _range is converted with ToUniversalTime.
        var begin = _trackIds != null && _trackIds.Any() ? _trackIds[0].Range.Begin : _range.Begin.ToUniversalTime();
        var end = _trackIds != null && _trackIds.Any() ? _trackIds[_trackIds.Length - 1].Range.End : _range.End.ToUniversalTime();
        // Continuing from a clicked object overrides only the begin, and the flag is consumed
        // here.
        if (_continueFromCursor && _storedArchiveSettings != null)
        {
            begin = _storedArchiveSettings.StoredPosition.ToUniversalTime();
            _continueFromCursor = false;
        }
        ITimeCompressor timeCompressor = _videoMonitorModel.Model
            .CreateTimeCompressor(
                cameraAdapter.Camera,
                begin,
                end,
                tmpObjectCount,
                archiveDataSource,
                vmdaSource,
                _trackIds);
        _pendingTimeCompressor = timeCompressor;
        _onTimeCompressorCreated.OnNext(timeCompressor);
    }

    /// <summary>
    /// Takes over the delivered compressor and marks it as needing connection. If initialization
    /// throws, it logs, forgets the compressor and stops.
    /// </summary>
    private void onTimeCompressorCreated(ITimeCompressor compressor)
    {
        try
        {
            _pendingTimeCompressor = null;
            _timeCompressor = compressor;
            _isTCConnectNeeded = true;
            timeCompressorAfterCreateInitialization();
        }

        catch (Exception ex)
        {
            _isTCConnectNeeded = false;
            Log.Error(ex, "Can not create ngp time compressor controller");
            _timeCompressor = null;
            stop();
        }
    }

    /// <summary>
    /// Shared by new and reused compressors. It ends creation and stops when no compressor exists.
    /// It restarts when the channel changed during creation, and leaves the compressor unattached
    /// if the toolbar no longer has it active. Otherwise it connects, attaches, hides unselected
    /// tracks, plays if needed and enables the control.
    /// </summary>
    private void timeCompressorAfterCreateInitialization()
    {
        _isTCCreatingInProgress = false;

        Log.Debug("TimeCompressorAfterStartInitialization - initialization started.");

        if (_timeCompressor == null)
        {
            Log.Debug("TimeCompressorAfterStartInitialization - TimeCompressor is not created.");
            stop();
            return;
        }

        // The field is cleared below after a passing check, so on reuse it is normally null and
        // this check is skipped.
        if (_attachTimeCompressorChannel != null && _selectedChannel != _attachTimeCompressorChannel)
        {
            Log.Debug("TimeCompressorAfterStartInitialization - TimeCompressor attached channel is not current.");
            stop();

            if (_archiveToolbar.IsTimeCompressorActive)
            {
                start();
            }

            return;
        }

        _attachTimeCompressorChannel = null;

        // The connection stays pending in _isTCConnectNeeded until a later start reuses the
        // compressor.
        if (!_archiveToolbar.IsTimeCompressorActive)
        {
            Log.Debug("TimeCompressorAfterStartInitialization - while TimeCompressor have been created user suspended it.");
            return;
        }

        connectTimeCompressorIfNeeded();

        if (_selectedChannel.VideoData != _currentData)
        {
            attachCompressorToChanel();
            _archiveController.SetUnselectedTrackVisibility(false);
        }

        if (_isPlayNeeded)
        {
            play();
        }

        // The argument is a pause flag: a fresh compressor shows as playing, and a reused one
        // shows the panel as paused.
        _archivePanelController.SetPlaySpeed(!_isPlayNeeded);
        _timeCompressorView.PlayControl.IsEnabled = true;

        Log.Debug("TimeCompressorAfterStartInitialization - initialization finished.");
    }

    /// <summary>
    /// Registers a new source for the channel's camera at the viewport size, which fills
    /// _currentData, and lets the model connect the compressor to it. The returned compressor
    /// replaces the stored one, and the id is stored only after both calls return.
    /// </summary>
    private void connectTimeCompressorIfNeeded()
    {
        if (!_isTCConnectNeeded)
        {
            return;
        }

        IVideoMonitorModel videoMonitorModel = _videoMonitorModel.Model;

        int newInternalSourceId = videoMonitorModel.
            RegisterSource(
                _selectedChannel.Camera,
                _selectedChannel.ViewportSize,
                out _currentData,
                true);

        _timeCompressor = videoMonitorModel.
            ConnectTimeCompressor(
                _timeCompressor,
                newInternalSourceId,
                _selectedChannel.ViewportSize);

        _internalSourceId = newInternalSourceId;
        _isTCConnectNeeded = false;
    }

    /// <summary>
    /// Detaches and disposes the current compressor, then starts a new creation flagged to play on
    /// delivery. The channel binding is kept.
    /// </summary>
    private void restart()
    {
        _isPlayNeeded = true;
        detachCompressorFromChannel();
        removeTimeCompressor();
        createTimeCompressor();
    }

    #region Checking conditions

    /// <summary>
    /// Checks the camera of the archive controller's selected track viewport, not _selectedChannel.
    /// It needs an archive and a Recorder VMDA source; otherwise the view shows the no-record
    /// notification.
    /// </summary>
    private bool isTimeCompressorAvailable()
    {
        ICameraAdapter cameraAdapter = _archiveController.GetCameraAdapter(_archiveController.SelectedTrackViewportId);
        bool isAvailable = cameraAdapter.HasArchive &&
                           cameraAdapter.Camera.HasVmdaSourcesOfTypes(new VmdaSourceType[] { VmdaSourceType.Recorder });

        if (!isAvailable)
        {
            _timeCompressorView.Notification = StringResources.TimeCompressorControlPanel_NotificationMessageNoTrackRecord;
        }

        return isAvailable;
    }

    #endregion Checking conditions

    /// <summary>
    /// Removes every handler that checkExistingChannel added, then forgets the channel.
    /// </summary>
    private void removeSelectedChannel()
    {
        if (_selectedChannel != null)
        {
            _selectedChannel.VideoChannelControlAccessChanged -= selectedChannel_VideoChannelControlAccessChanged;
            _selectedChannel.VideoSourceChanged -= selectedChannel_VideoSourceChanged;
            _selectedChannel.StateController.StateChanged -= selectedChannel_StateChanged;
            _selectedChannel.SearchModeChangeRequested -= selectedChannel_SearchModeChanged;
        }

        _selectedChannel = null;
    }

    /// <summary>
    /// Rebinds to the currently selected channel. With none selected, it logs and leaves
    /// _selectedChannel null.
    /// </summary>
    private void checkExistingChannel()
    {
        removeSelectedChannel();

        _selectedChannel = _videoMonitorView.ChannelCollection.SelectedChannel;

        if (_selectedChannel == null)
        {
            Log.Error("Selected channel is null while to start time compressor controller.");
            return;
        }

        _selectedChannel.VideoChannelControlAccessChanged += selectedChannel_VideoChannelControlAccessChanged;
        _selectedChannel.VideoSourceChanged += selectedChannel_VideoSourceChanged;
        _selectedChannel.StateController.StateChanged += selectedChannel_StateChanged;
        _selectedChannel.SearchModeChangeRequested += selectedChannel_SearchModeChanged;
    }

    private void selectedChannel_VideoSourceChanged(object sender, EventArgs e)
    {
        stop();
    }

    /// <summary>
    /// Leaving archive state ends the compressor.
    /// </summary>
    private void selectedChannel_StateChanged(object sender, EventArgs e)
    {
        if (!inArchive)
        {
            stop();
        }
    }

    /// <summary>
    /// Switching search on ends the compressor; switching it off is ignored.
    /// </summary>
    private void selectedChannel_SearchModeChanged(object sender, DataEventArgs<bool> e)
    {
        if (e.Data)
        {
            stop();
        }
    }

    /// <summary>
    /// Marks the control as paused even without a compressor. Otherwise it unregisters the watcher
    /// while a channel is bound, disconnects and removes the source, disposes the compressor and
    /// shows the panel as paused.
    /// </summary>
    private void removeTimeCompressor()
    {
        paused = true;

        if (_timeCompressor == null)
        {
            return;
        }

        Log.Debug("Dispose timeCompressor");

        if (_selectedChannel != null)
        {
            _videoMonitorModel.Model.UnregistryViewportUpdateIntervalWatcher(_timeCompressor.VideoPort);
        }

        _videoMonitorModel.Model.DisconnectViewport(_internalSourceId, true);
        _videoMonitorModel.Model.RemoveSource(_internalSourceId, true);
        _timeCompressor.Dispose();
        _timeCompressor = null;

        Log.Debug("TimeCompressor disposed");
        _archivePanelController.SetPlaySpeed(true);
    }

    /// <summary>
    /// Saves the channel's own data and content flag and shows the compressor's data instead. It
    /// subscribes to viewport, size, click and play control events, which
    /// detachCompressorFromChannel removes again.
    /// </summary>
    private void attachCompressorToChanel()
    {
        Log.Debug("Beginning of the method attachCompressorToChanel()");

        _oldData = _selectedChannel.VideoData;
        _oldIsContentReceived = _selectedChannel.View.VideoFrame.IsContentReceived;
        _selectedChannel.VideoData = _currentData;
        // Content counts as received once the compressor's data has a last rendered frame time
        // other than DateTime.MinValue.
        _selectedChannel.View.VideoFrame.IsContentReceived = _currentData.LastRenderedFrameTime != DateTime.MinValue;
        _videoMonitorModel.Model.ViewportUpdated += videoMonitorModel_OnViewportUpdated;
        _selectedChannel.ViewportSizeChanged += selectedChannel_OnViewportSizeChanged;
        _selectedChannel.TrackingObjectClicked += selectedChannel_OnTrackingObjectClicked;
        _timeCompressorView.PlayControl.ObjectCountChanged += timeCompressorView_ObjectCountChanged;
        _timeCompressorView.PlayControl.PlayStateChanged += timeCompressorView_PlayStateChanged;
        _timeCompressorView.PlayControl.ResetRequested += timeCompressorView_ResetRequested;
        _videoMonitorView.Invalidate();

        Log.Debug("The end of the method attachCompressorToChanel()");
    }

    /// <summary>
    /// Reverses attachCompressorToChanel, writing back the saved data and flag, then clears
    /// _oldData.
    /// </summary>
    private void detachCompressorFromChannel()
    {
        Log.Debug("Beginning of the method detachCompressorFromChannel()");

        _videoMonitorModel.Model.ViewportUpdated -= videoMonitorModel_OnViewportUpdated;
        _selectedChannel.ViewportSizeChanged -= selectedChannel_OnViewportSizeChanged;
        _selectedChannel.TrackingObjectClicked -= selectedChannel_OnTrackingObjectClicked;
        _selectedChannel.VideoData = _oldData;
        _selectedChannel.View.VideoFrame.IsContentReceived = _oldIsContentReceived;
        _timeCompressorView.PlayControl.ObjectCountChanged -= timeCompressorView_ObjectCountChanged;
        _timeCompressorView.PlayControl.PlayStateChanged -= timeCompressorView_PlayStateChanged;
        _timeCompressorView.PlayControl.ResetRequested -= timeCompressorView_ResetRequested;
        _videoMonitorView.Invalidate();
        _oldData = null;

        Log.Debug("The end of the method detachCompressorFromChannel()");
    }

    /// <summary>
    /// Clamps width and height to short.MaxValue before narrowing, so a width of 40000 becomes
    /// 32767, and passes the channel's current texture id.
    /// </summary>
    private void selectedChannel_OnViewportSizeChanged(object sender, DataEventArgs<Size> dataEventArgs)
    {
        _timeCompressor?.SetRenderingParams(
            (short)Math.Min(dataEventArgs.Data.Width, short.MaxValue),
            (short)Math.Min(dataEventArgs.Data.Height, short.MaxValue),
            (int)_selectedChannel.VideoData.Texture.Id);
    }

    /// <summary>
    /// Moves the range start and saved position to the clicked object's time, raises
    /// ObjectSelected, moves the archive there and flags continuing from the cursor.
    /// </summary>
    private void selectedChannel_OnTrackingObjectClicked(object sender, DataEventArgs<IDetectorTrackingObject> trackingObject)
    {
        _range.Begin = trackingObject.Data.CurrentTimestamp;
        _savedPosition = trackingObject.Data.CurrentTimestamp;
        ObjectSelected.Call(this, trackingObject.Data.CurrentTimestamp);
        _archiveController.ChangeArchivePosition(trackingObject.Data.CurrentTimestamp);
        // Set after ChangeArchivePosition, so a non-final position update raised during that call
        // cannot clear it.
        _continueFromCursor = true;
    }

    /// <summary>
    /// Ignored after Dispose. It restarts the compressor when it is still available and active in
    /// the toolbar, and stops it when unavailable.
    /// </summary>
    private void selectedChannel_VideoChannelControlAccessChanged(object sender, EventArgs e)
    {
        if (_isDisposed)
        {
            return;
        }

        if (isTimeCompressorAvailable())
        {
            if (_archiveToolbar.IsTimeCompressorActive)
            {
                stop();
                start();
            }
        }
        else
        {
            stop();
        }
    }

    /// <summary>
    /// Reacts only when the updated ports include this source id. It then records the time, passes
    /// the last rendered frame time to the channel and refreshes the panel selection.
    /// </summary>
    private void videoMonitorModel_OnViewportUpdated(object sender, DataEventArgs<IEnumerable<int>> e)
    {
        if (e.Data.FirstOrDefault(port => port == _internalSourceId) != _internalSourceId)
        {
            return;
        }

        LastUpdateViewportTime = DateTime.Now;
        DateTime lastFrameTime = _videoMonitorModel.Model.GetLastRenderedFrameTimeForViewport(_internalSourceId);
        _selectedChannel.ProcessContentUpdate(lastFrameTime);
        _selectedChannel.UpdateArchiveRecordStatus(false, false);
        _archivePanelController.UpdateSelection();
    }

    /// <summary>
    /// A new object count needs a new compressor: it is rebuilt now while playing, or on the next
    /// play while paused.
    /// </summary>
    private void timeCompressorView_ObjectCountChanged(object sender, EventArgs e)
    {
        Log.Debug("Object count changed");

        if (!paused)
        {
            restart();
        }
        else
        {
            _needRestart = true;
        }
    }

    private void timeCompressorView_ResetRequested(object sender, EventArgs e)
    {
        reset();
    }

    /// <summary>
    /// Ignored while a creation is running. Otherwise it clears the channel's video content and
    /// rebuilds.
    /// </summary>
    private void reset()
    {
        if (checkTCCreating())
        {
            return;
        }

        _selectedChannel.ResetVideoContent();
        restart();
    }

    /// <summary>
    /// Applies the control's current IsPause value as the wanted state.
    /// </summary>
    private void timeCompressorView_PlayStateChanged(object sender, EventArgs e)
    {
        changePlayState(paused);
    }

    /// <summary>
    /// Acts only when the panel's pause state differs from the control's, avoiding a redundant play
    /// or pause.
    /// </summary>
    private void archivePanelController_PlayStateChanged(object sender, DataEventArgs<PlaySpeed> e)
    {
        if (e.Data.IsPause != paused)
        {
            changePlayState(e.Data.IsPause);
        }
    }

    private void changePlayState(bool isPause)
    {
        if (isPause)
        {
            pause();
        }
        else
        {
            play();
        }
    }

    /// <summary>
    /// Uses the archive selection when it has a length. With an empty selection the range runs from
    /// the current position to DateTime.MaxValue.
    /// </summary>
    private TimeRange currentArchiveRange()
    {
        return _archiveController.CurrentSelection.Span != TimeSpan.Zero
            ? _archiveController.CurrentSelection
            : new TimeRange(_archiveController.CurrentPosition, DateTime.MaxValue);
    }

    /// <summary>
    /// Frame stepping works only on an existing, paused compressor.
    /// </summary>
    private void archivePanelController_AdvanceFrameRequested(object sender, EventArgs e)
    {
        if (_timeCompressor != null && paused)
        {
            _timeCompressor.AdvanceFrame();
        }
    }

    #region Handling global events

    private void subscribeToGlobalEvents()
    {
        ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
    }

    private void unsubscribeFromGlobalEvents()
    {
        IHotKeysInputManager hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();

        if (hotKeysInputManager != null)
        {
            hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
        }
    }

    /// <summary>
    /// Hot keys apply only when the play control's form is the active form and the control is
    /// visible. Unlisted commands are ignored.
    /// </summary>
    private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
    {
        if (_timeCompressorView.PlayControl.GetRootPane() != null &&
            _timeCompressorView.PlayControl.GetRootPane().PeerContainer.FindForm() == Form.ActiveForm &&
            _timeCompressorView.PlayControl.IsVisible)
        {
            IHotKeyCommand command = dataEventArgs.Command;

            switch (command)
            {
                case Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.ChangeTimeCompressorPlayback:
                    processChangeTimeCompressorPlayback();
                    break;

                case Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.DecreaseTimeCompressorObjectsNumber:
                    processDecreaseTimeCompressorObjectsNumber();
                    break;

                case Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.IncreaseTimeCompressorObjectsNumber:
                    processIncreaseTimeCompressorObjectsNumber();
                    break;

                case Framework.Joystick.HotKeyComands.TimeCompressorCommands.Common.MoveTimeCompressorObjectsHome:
                    processMoveTimeCompressorObjectsHome();
                    break;
            }
        }
    }

    /// <summary>
    /// Each hot key action requires the selected channel to be in archive state.
    /// </summary>
    private void processChangeTimeCompressorPlayback()
    {
        if (inArchive)
        {
            changePlayState(!paused);
        }
    }

    private void processDecreaseTimeCompressorObjectsNumber()
    {
        if (inArchive)
        {
            _timeCompressorView.PlayControl.DecreasePlaySpeed();
        }
    }

    private void processIncreaseTimeCompressorObjectsNumber()
    {
        if (inArchive)
        {
            _timeCompressorView.PlayControl.IncreasePlaySpeed();
        }
    }

    private void processMoveTimeCompressorObjectsHome()
    {
        if (inArchive)
        {
            reset();
        }
    }

    #endregion Handling global events

    #region Customized Properties

    /// <summary>
    /// Reads the channel collection's current selection rather than _selectedChannel.
    /// </summary>
    private bool inArchive
    {
        get
        {
            IVideoChannel selected = _channelCollection.SelectedChannel;
            return selected != null && selected.State == VideoChannelStateType.Archive;
        }
    }

    /// <summary>
    /// There is no separate field: the play control's IsPause is the single pause state.
    /// </summary>
    private bool paused
    {
        get
        {
            return _timeCompressorView.PlayControl.IsPause;
        }

        set
        {
            _timeCompressorView.PlayControl.IsPause = value;
        }
    }

    /// <summary>
    /// Read when a compressor is created, so a count change takes effect only through a rebuild.
    /// </summary>
    private uint objectCount
    {
        get
        {
            return _timeCompressorView.PlayControl.ObjectCount;
        }
    }

    #endregion Customized Properties
}
