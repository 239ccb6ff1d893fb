/*
 * Manages how the monitor's layout changes between normal monitoring, layout editing and immersion
 * (one camera filling the monitor), binds cameras to channel tiles, sets export and archive-record
 * flags on channels, and wires up or tears down subscriptions when the controller starts and
 * stops. During immersion, _beforeImmersionLayout holds the layout that was in effect before it,
 * CurrentLayout is the one-cell immersion layout, and GetLastAppliedLayout returns the saved
 * layout. _beforeImmersionLayoutSelectedCell points into that saved layout and gets the immersion
 * cell's video parameters back on each save. Editing keeps LastSavedLayout for cancelling and
 * works on a clone. Its transformer index maps re-point the saved cell and the selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.Controllers.Monitor
{
	public partial class MonitorController : LayoutMonitorController, IMonitorController, ILayoutMonitorController, IDisposable
	{
		/// <summary>
		/// Releases whatever the channel held first, then registers the camera with the video model
		/// to get a fresh viewport id and frame buffer. It maps that id to the channel and hands
		/// the buffer to the view. Selection logic runs only when this channel is the selected one.
		/// </summary>
		private void assignCameraAdapterToPosition(ICameraAdapter channelCamera, IVideoChannel channel)
		{
			removeCameraAdapterFromPosition(channel);
			int viewportId = VideoModel.Model.RegisterSource(channelCamera, channel.ViewportSize, out var buffer);
			AddOrUpdateViewportMapping(viewportId, channel.ChannelId);
			View.UpdateChannel(channel.ChannelId, channelCamera, buffer);
			selectCameraStream(viewportId, channel);
			// Detector metadata is filled only for cameras whose zone has rollback state enabled,
			// the same test ProcessChannel uses.
			if (channelCamera.Zone != null && channelCamera.Zone.IsRollbackStateEnabled())
			{
				AlertController.FillVideoDataWithDetectorMetadataIfAvailable(viewportId, channelCamera);
			}
			if (View.ChannelCollection.SelectedChannelId == channel.ChannelId)
			{
				onSelectedViewportChanged(viewportId);
			}
		}

		/// <summary>
		/// Audio ownership is revoked only if this channel holds it. Cleanup passes false to keep
		/// the channel id for reuse, unlike RemoveChannelData, and goes through the override that
		/// also disconnects archives.
		/// </summary>
		private void removeCameraAdapterFromPosition(IVideoChannel channel)
		{
			_audioSwitcher.RevokeAudioPlaybackOwnershipIfChannelMatch(channel.ChannelId);
			CleanUpChannelData(channel.ChannelId, false, GetInnerViewportId(channel.ChannelId));
		}

		public void OpenLayoutWithSelectedVideoChannelForCamera(ILayout layout, ICameraAdapter cameraAdapter)
		{
			// Does nothing before Start, without a layout or layout manager, or while the view is
			// in search mode.
			if (!IsStarted || layout == null || BusinessLayerProvider.LayoutManager == null || View.MonitoringMode.IsSearching)
			{
				return;
			}
			// The manager's layout is assigned only when it differs, so reopening the current
			// layout does not re-apply it.
			if (!layout.Equals(BusinessLayerProvider.LayoutManager.CurrentLayout))
			{
				BusinessLayerProvider.LayoutManager.CurrentLayout = layout;
			}
			// A null camera means zoom out to the whole layout rather than selecting a channel.
			if (cameraAdapter == null)
			{
				View.MonitorZoomController.ZoomOutRequest();
			}
			else
			{
				SetSelectedChannelFor(cameraAdapter);
			}
		}

		public void SetArchiveEventsPublisher(IArchiveEventsPublisher archiveEventsPublisher)
		{
			_archiveEventsPublisher = archiveEventsPublisher;
		}

		/// <summary>
		/// Export is offered only when the caller allows it and the configured output folder
		/// exists. The folder check is false when there is no provider. For example, isAvailable
		/// true with a missing folder gives false. Every channel mapped to the viewport id is
		/// updated, not just the first.
		/// </summary>
		public void TryToSetSnapshotExportAvailabilityToChannel(int viewportId, bool isAvailable)
		{
			bool outputFolderExists = false;
			if (BusinessLayerProvider != null)
			{
				outputFolderExists = Directory.Exists(BusinessLayerProvider.ArchiveExportSettings.OutputPath);
			}
			foreach (IVideoChannel channel in View.ChannelCollection.Channels)
			{
				if (GetInnerViewportId(channel.ChannelId) == viewportId)
				{
					channel.IsExportToSnapshotAvailable = outputFolderExists & isAvailable;
				}
			}
		}

		/// <summary>
		/// Same rule as snapshot export, applied to the AVI flag. The folder is checked once per
		/// call and the result is shared by all matching channels.
		/// </summary>
		public void TryToSetAviExportAvailabilityToChannel(int viewportId, bool isAvailable)
		{
			bool outputFolderExists = false;
			if (BusinessLayerProvider != null)
			{
				outputFolderExists = Directory.Exists(BusinessLayerProvider.ArchiveExportSettings.OutputPath);
			}
			foreach (IVideoChannel channel in View.ChannelCollection.Channels)
			{
				if (GetInnerViewportId(channel.ChannelId) == viewportId)
				{
					channel.IsExportToAviAvailable = outputFolderExists & isAvailable;
				}
			}
		}

		/// <summary>
		/// Each status is matched against every channel in the Fatal or Enabled state by inner
		/// viewport id. Channels in other states keep their previous record flags.
		/// </summary>
		public void UpdateArchiveRecordStatus(IEnumerable<ArchiveRecordStatus> statuses)
		{
			statuses.ForEach(delegate(ArchiveRecordStatus status)
			{
				View.ChannelCollection.Channels.Where((IVideoChannel videoChannel) => videoChannel.State.In(VideoChannelStateType.Fatal, VideoChannelStateType.Enabled)).ForEach(delegate(IVideoChannel videoChannel)
				{
					if (GetInnerViewportId(videoChannel.ChannelId) == status.ViewportId)
					{
						videoChannel.UpdateArchiveRecordStatus(status.IsAbsent, status.IsAccessRestricted);
					}
				});
			});
		}

		public void RemoveChannelData(int channelId)
		{
			// Passing true lets the channel id go back for reuse, unlike reassignment, which keeps
			// it.
			CleanUpChannelData(channelId, true, GetInnerViewportId(channelId));
		}

		/// <summary>
		/// Takes the channels off the monitor: each one's source is released as when its tile is
		/// reassigned, then its view is removed.
		/// </summary>
		public void RemoveVideoChannels(IEnumerable<IVideoChannel> channels)
		{
			// The list is copied first so that removing from the view cannot disturb the
			// enumeration when the argument is the view's own collection.
			foreach (IVideoChannel channel in channels.ToList())
			{
				removeCameraAdapterFromPosition(channel);
				View.RemoveChannel(channel);
			}
		}

		/// <summary>
		/// The monitor keeps no current layout, as ReApplyCurrentLayout clears it: the next layout
		/// applied starts from none (046's ManagementApi adds cameras to the current layout's).
		/// </summary>
		public void StopMonitoring()
		{
			CurrentLayout = null;
		}

		/// <summary>
		/// Outside editing mode this is a no-op. Applying saves the channel state into the edited
		/// layout and converts the last applied layout back to a monitoring layout. The old-to-new
		/// index map then re-points the saved immersion cell. Cancelling puts the untouched
		/// LastSavedLayout back in the before-immersion slot during immersion, otherwise into
		/// CurrentLayout.
		/// </summary>
		public void SwitchOffEditingMode(bool apply)
		{
			if (!IsLayoutEditing)
			{
				return;
			}
			if (apply)
			{
				LastSavedLayout = null;
				SaveCellParametersToCurrentLayout();
				_layoutTransformer.ChangeToMonitoringLayout(GetLastAppliedLayout(), out IDictionary<int, int> oldNewIndexesMap);
				initBeforeImmersionLayoutCell(oldNewIndexesMap);
			}
			else if (_beforeImmersionLayout != null)
			{
				_beforeImmersionLayout = LastSavedLayout;
			}
			else
			{
				CurrentLayout = LastSavedLayout;
			}
			LastSavedLayout = null;
			setLayoutEditingState(false, apply, false);
			// During immersion CurrentLayout is still the one-cell layout, so this redraws it
			// rather than the restored layout.
			applyLayoutWithoutTransformation(CurrentLayout);
			// Channels made anew here (a camera that no edited cell still showed) get their streams as after ApplyLayout.
			_updateCameraStreamsWithTimeout.OnNext(Unit.Default);
		}

		/// <summary>
		/// Ignored when already editing. The original layout is kept as LastSavedLayout for
		/// cancelling, and a clone is edited. During immersion the clone replaces the
		/// before-immersion layout and CurrentLayout stays the immersion layout.
		/// </summary>
		public void SwitchOnEditingModeIfNeed(ILayout lastSavedLayout, bool newLayout, bool isEditingOn, bool copyVideoParams)
		{
			if (IsLayoutEditing)
			{
				return;
			}
			View.MonitorZoomController.SideToolbarManager.HideRight();
			IVideoChannel selectedChannel = View.ChannelCollection.SelectedChannel;
			if (selectedChannel != null && selectedChannel.IsSearchMode)
			{
				View.ChannelCollection.SelectedChannel.SetSearchMode(false);
			}
			LastSavedLayout = lastSavedLayout;
			if (_beforeImmersionLayout != null)
			{
				_beforeImmersionLayout = lastSavedLayout.Clone();
			}
			else
			{
				CurrentLayout = lastSavedLayout.Clone();
			}
			// For dynamic layouts the live state and play speed of each channel become its
			// defaults before the parameters are saved.
			if (CurrentLayout.IsDynamic)
			{
				View.ChannelCollection.Channels.ForEach(delegate(IVideoChannel c)
				{
					c.DefaultState = c.State;
					c.DefaultPlaySpeed = c.CurrentPlaySpeed;
				});
			}
			saveChannelsParametersTo(CurrentLayout, copyVideoParams);
			_layoutTransformer.ChangeToEditingLayout(GetLastAppliedLayout(), out IDictionary<int, int> oldNewIndexesMap);
			initBeforeImmersionLayoutCell(oldNewIndexesMap);
			setLayoutEditingState(isEditingOn, false, newLayout);
			// The selected index is taken before the layout is rebuilt. The finally block
			// reselects its mapped position even if applying throws.
			int selectedControlIndex = View.ChannelContainer.GetSelectedControlIndex();
			try
			{
				applyLayoutWithoutTransformation(CurrentLayout);
			}
			finally
			{
				trySelectLastSelectedControl(selectedControlIndex, oldNewIndexesMap);
			}
		}

		/// <summary>
		/// The view leaves immersion before the saved layout is restored and applied.
		/// </summary>
		public void SwitchOffImmersion()
		{
			View.SwitchImmersion(false);
			restoreBeforeImmersionModeLayout();
		}

		/// <summary>
		/// The layout must be switched first because that records the before-immersion layout and
		/// fills the single cell. Index 0 is then selected because the immersion layout's first
		/// cell is the one that gets the camera, and its stream is connected.
		/// </summary>
		public void SwitchOnImmersion(string selectedCameraName)
		{
			switchLayoutToImmersionMode(selectedCameraName);
			View.SwitchImmersion(true);
			applyLayoutWithoutTransformation(CurrentLayout);
			resetAutoTrackingAvailableForChannelsInImmersionMode();
			trySelectLastSelectedControl(0);
			connectToVideoStream(View.ChannelCollection.SelectedChannelId);
		}

		public override ILayout GetLastAppliedLayout()
		{
			return _beforeImmersionLayout ?? CurrentLayout;
		}

		private void resetAutoTrackingAvailableForChannelsInImmersionMode()
		{
			foreach (IVideoChannel channel in View.ChannelCollection.Channels)
			{
				channel.IsAutoTrackingAvailable = false;
			}
		}

		/// <summary>
		/// Outside immersion, when a map is given, the old index is translated through it. An index
		/// missing from the map selects nothing. For example, with map {3→1}, old index 3 selects
		/// control 1 and old index 5 selects nothing. In immersion, or without a map, the index is
		/// used as is.
		/// </summary>
		private void trySelectLastSelectedControl(int oldSelectedControlIndex, IDictionary<int, int> indexes = null)
		{
			int oldIndex = oldSelectedControlIndex;
			if (!View.IsImmersionOn && indexes != null && !indexes.TryGetValue(oldSelectedControlIndex, out oldIndex))
			{
				return;
			}
			ISelectableControl control = View.ChannelContainer.GetControlBy(oldIndex);
			if (control != null)
			{
				View.ChannelContainer.SelectControl(control);
			}
		}

		private void switchLayoutToImmersionMode(string selectedCameraName)
		{
			SaveCellParametersToCurrentLayout();
			CurrentLayout = getImmersionLayout(selectedCameraName);
			updateParametersOfImmersionLayoutCell(selectedCameraName, CurrentLayout);
		}

		/// <summary>
		/// If immersion is already on, the current immersion layout is reused and the saved cell
		/// becomes the first one showing the named camera. Otherwise the current layout is saved
		/// and a transformed clone becomes the immersion layout. The saved cell is then found by
		/// the position of the selected channel when it shows that camera, else by the first
		/// channel with that name. If none is found, the cell stays null.
		/// </summary>
		private ILayout getImmersionLayout(string selectedCameraName)
		{
			_beforeImmersionLayoutSelectedCell = null;
			ILayout immersionLayout;
			if (_beforeImmersionLayout != null)
			{
				immersionLayout = CurrentLayout;
				_beforeImmersionLayoutSelectedCell = _beforeImmersionLayout.Cells.FirstOrDefault((ICell cell) => cell.CameraAdapter.Name == selectedCameraName);
				return immersionLayout;
			}
			_beforeImmersionLayout = CurrentLayout;
			immersionLayout = CurrentLayout.Clone();
			_layoutTransformer.ChangeToImmersionLayout(immersionLayout);
			IVideoChannel videoChannel = View.ChannelCollection.SelectedChannel;
			if (videoChannel == null || videoChannel.Camera.Camera == null || videoChannel.Camera.Name != selectedCameraName)
			{
				videoChannel = View.ChannelCollection.GetVideoChannelsByCameraName(selectedCameraName).FirstOrDefault();
			}
			if (videoChannel != null)
			{
				_beforeImmersionLayout.TryGetCellAtPosition(View.GetChannelPosition(videoChannel.ChannelId), out _beforeImmersionLayoutSelectedCell);
			}
			return immersionLayout;
		}

		/// <summary>
		/// The first cell of the immersion layout takes the camera and video parameters of the
		/// saved cell. Without one, the camera is looked up by name; if it is missing, the failure
		/// is logged and asserted, and a camera-less adapter with empty parameters is used.
		/// </summary>
		private void updateParametersOfImmersionLayoutCell(string selectedCameraName, ILayout immersionLayout)
		{
			ICell cell = immersionLayout.Cells.First();
			if (_beforeImmersionLayoutSelectedCell != null)
			{
				cell.CameraAdapter = _beforeImmersionLayoutSelectedCell.CameraAdapter;
				cell.VideoParameters = _beforeImmersionLayoutSelectedCell.VideoParameters;
				return;
			}
			ICameraAdapter cameraAdapter = BusinessLayerProvider.GetCameraAdapter(selectedCameraName);
			Guard.LogAndAssert(cameraAdapter != null, "An attempt of immersion while selected camera is not available.");
			cell.CameraAdapter = cameraAdapter ?? BusinessLayerProvider.CreateCameraAdapterWithoutCamera();
			cell.VideoParameters = CellVideoParameters.Empty;
		}

		/// <summary>
		/// Only acts during immersion. Saving first pushes the immersion cell's parameters into the
		/// saved cell. The immersion fields are cleared before the saved layout is applied, so
		/// GetLastAppliedLayout no longer returns it as a before-immersion layout.
		/// </summary>
		private void restoreBeforeImmersionModeLayout()
		{
			if (_beforeImmersionLayout != null)
			{
				SaveCellParametersToCurrentLayout();
				ILayout beforeImmersionLayout = _beforeImmersionLayout;
				_beforeImmersionLayout = null;
				_beforeImmersionLayoutSelectedCell = null;
				CurrentLayout = null;
				applyLayoutWithoutTransformation(beforeImmersionLayout);
			}
		}

		/// <summary>
		/// After the transformer renumbers positions, the cell is fetched again at its new
		/// position. The map must contain the cell's old position, or the dictionary indexer
		/// throws.
		/// </summary>
		private void initBeforeImmersionLayoutCell(IDictionary<int, int> indexes)
		{
			if (_beforeImmersionLayout != null && _beforeImmersionLayoutSelectedCell != null)
			{
				_beforeImmersionLayoutSelectedCell = _beforeImmersionLayout.GetCellAtPosition(indexes[_beforeImmersionLayoutSelectedCell.Position]);
			}
		}

		/// <summary>
		/// Works on a clone so the live layout keeps its editing or immersion form. The index map
		/// is not needed here and is dropped.
		/// </summary>
		public ILayout ConvertLastAppliedLayoutToMonitoringLayout()
		{
			ILayout cloneLayout = GetLastAppliedLayout().Clone();
			saveChannelsParametersTo(cloneLayout, copyVideoParams: true);
			_layoutTransformer.ChangeToMonitoringLayout(cloneLayout, out IDictionary<int, int> oldNewIndexesMap);
			return cloneLayout;
		}

		/// <summary>
		/// Every cleanup through the base path also disconnects the channel from the archives.
		/// </summary>
		protected override void CleanUpChannelData(int channelId, bool returnChannelId, int internalViewportId)
		{
			cleanUpChannelData(channelId, returnChannelId, internalViewportId, disconnectChannel: true);
		}

		private void cleanUpChannelData(int channelId, bool returnChannelId, int internalViewportId, bool disconnectChannel)
		{
			if (disconnectChannel)
			{
				disconnectChannelIdFromArchives(channelId, internalViewportId);
			}
			base.CleanUpChannelData(channelId, returnChannelId, internalViewportId);
		}

		/// <summary>
		/// Runs once until stopped. Archive handlers are attached before base.Start. The throttle
		/// collapses bursts of stream-update requests into one selectCameraStreamsForChannels call
		/// on the main thread after SELECT_CAMERA_STREAM_TIMEOUT_MS without a new request.
		/// </summary>
		public override void Start(IBusinessLayerProvider businessLayerProvider)
		{
			if (!IsStarted)
			{
				subscribeToGlobalEvents();
				_archiveController.SwitchToSearchMode += archiveController_SwitchToSearchMode;
				_archiveController.AddBookmarkRequest += archiveController_AddBookmarkRequest;
				_archiveController.RemoveRequest += archiveController_RemoveRequest;
				_archiveController.ReplicateRequest += archiveController_ReplicateRequest;
				base.Start(businessLayerProvider);
				_streamsSubscription = new CompositeDisposable
				{
					_updateCameraStreamsWithTimeout.Throttle(TimeSpan.FromMilliseconds(SELECT_CAMERA_STREAM_TIMEOUT_MS)).ObserveOnMain().Subscribe(delegate
					{
						selectCameraStreamsForChannels();
					})
				};
				_alarmModeExpirationTimer.Tick += alarmModeExpirationTimer_Tick;
				_alarmModeExpirationTimer.Start();
				subscribeOnCameraAdapterCollection();
				subscribeToWatermarkSettingsChanges();
			}
		}

		public override async void Stop()
		{
			// Enabled, non-empty cameras are collected before teardown so their alert reviews can
			// still be cancelled afterwards.
			List<ICameraAdapter> enabledCameras = (from channel in View.ChannelCollection.Channels
				where channel.Camera != null && !channel.Camera.IsEmpty && channel.State == VideoChannelStateType.Enabled
				select channel).Select((IVideoChannel channel) => channel.Camera).ToList();
			base.Stop();
			_alarmModeExpirationTimer.Stop();
			_alarmModeExpirationTimer.Tick -= alarmModeExpirationTimer_Tick;
			_alarmModeVisibleSince.Clear();
			_archiveController.ShowDetectorEventArgs -= archiveController_ShowDetectorEventArgs;
			_archiveController.AllowExportChanged -= archiveController_AllowExportChanged;
			_archiveController.SwitchToSearchMode -= archiveController_SwitchToSearchMode;
			_archiveController.AddBookmarkRequest -= archiveController_AddBookmarkRequest;
			_archiveController.RemoveRequest -= archiveController_RemoveRequest;
			_archiveController.ReplicateRequest -= archiveController_ReplicateRequest;
			unsubscribeFromGlobalEvents();
			_substrateController.Dispose();
			_streamsSubscription.Dispose();
			disposeDeleteIntervalDialog();
			disposeReplicateDialog();
			unsubscribeFromCameraAdapterCollection();
			unsubscribeFromWatermarkSettingsChanges();
			try
			{
				// All cancellations run together. Because the method is async void, failures are
				// caught and logged as a warning instead of escaping. The continuation may run off
				// the UI thread.
				await Task.WhenAll(from camera in enabledCameras
					select cancelAlertReviewAsync(camera)).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch (Exception ex)
			{
				Log.Warn(ex, "Can't cancel alert review");
			}
		}

		public void SetSideToolbarManager(ISideToolbarManager sideToolbarManager)
		{
			_view.MonitorZoomController.SideToolbarManager = sideToolbarManager;
		}

		public void GotoCurrentAlertRequested(int channelId)
		{
			// Without an active alert the request is logged as an error and the archive position
			// is left unchanged.
			IAlert activeAlert = getActiveAlert(channelId);
			if (activeAlert == null)
			{
				Log.Error("Moving to current alert requested without active alert.");
				return;
			}
			_archiveController.ChangeArchivePosition(activeAlert.RaisedAt, null);
		}

		public void SaveCellParametersToCurrentLayout()
		{
			saveChannelsParametersTo(CurrentLayout, copyVideoParams: true);
			// In immersion the single cell's parameters are also copied back to the matching cell
			// of the saved layout, so restoring immersion keeps changes made there.
			if (_beforeImmersionLayoutSelectedCell != null)
			{
				_beforeImmersionLayoutSelectedCell.VideoParameters = CurrentLayout.Cells.First().VideoParameters;
			}
		}

		protected override void ProcessChannel(int viewportId, ICameraAdapter cameraAdapter)
		{
			if (cameraAdapter.Zone != null && cameraAdapter.Zone.IsRollbackStateEnabled())
			{
				AlertController.FillVideoDataWithDetectorMetadataIfAvailable(viewportId, cameraAdapter);
			}
		}

		protected override void SubscribeOnConfigurationManager()
		{
			base.SubscribeOnConfigurationManager();
			// SubscribeMany keeps one camera subscription per root and disposes it when that root
			// leaves the collection. The outer subscription only logs errors.
			_rootsSubscription = BusinessLayerProvider.RootCollection.Roots.Connect().ObserveOnMain().SubscribeMany(delegate(IRootContainer root)
			{
				return root.DomainComponentCollections.Cameras.Connect().ObserveOnMain().Subscribe(onCameraChanged, delegate(Exception ex)
				{
					Log.Error(ex);
				});
			})
				.Subscribe(delegate
				{
				}, delegate(Exception ex)
				{
					Log.Error(ex);
				});
		}
	}
}
