/*
 * Handles global hot-key commands and the monitor actions behind them: switching channels between
 * live, archive and alert, arming, opening search, bookmark and browser panels, moving focus
 * between cells, and picking layouts and cameras. Hot-key commands arrive through the event hooked
 * by subscribeToGlobalEvents and are sent to a process method only when this monitor's form is the
 * active form. Switching to archive goes through the archive controller, which connects the
 * viewports first and then runs a callback that connects each channel. The partial class also
 * keeps watermark repaints tied to security-policy changes, saves and restores the audio owner's
 * volume, and tracks a nesting counter for updates.
 */
using Norvivio.Bl.Events;
using Norvivio.Bl.Security;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.LayoutCommands;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Camera;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Controls.Monitor;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Monitor
{
	public partial class MonitorController : LayoutMonitorController, IMonitorController
	{
		#region Implementation of IMonitorController

		public async Task SwitchAllCamerasToArchiveAsync(DateTime? archivePosition = null)
		{
			// Any visible bookmark list is hidden before the layout or channel states change.
			hideBookmarkListViewIfVisible();

			// While the search layout is shown, the previous layout is reopened at the archive
			// controller's current position instead of switching the channels.
			if (_layoutManager.IsSearchLayoutActive)
			{
				await LayoutSwitcher.OpenPreviousLayoutAsync(_archiveController.CurrentPosition).ConfigureAwait(false);
				return;
			}

			// Only live channels with an archive source are switched; channels already in archive
			// or alert, or without an archive, are left alone.
			var channels = View.ChannelCollection.Channels
				.Where(
					channel => channel is not null
						&& channel.IsArchiveDataSourceAvailable
						&& channel.State == VideoChannelStateType.Live
				)
				.ToList();

			await switchAllCamerasToArchiveAsync(channels, archivePosition).ConfigureAwait(false);
		}

		private async Task switchAllCamerasToArchiveAsync(IList<IVideoChannel> channels, DateTime? archivePosition = null)
		{
			// Listeners hear the request before any connection work starts.
			CallHelper.Call(this, SwitchAllCamerasToArchiveRequested);

			// The archive controller works with inner viewport ids, not channel ids, so each
			// channel id is mapped first.
			var viewPortIds = channels.Select(channel => GetInnerViewportId(channel.ChannelId)).ToList();

			// When _resetArchivePosition is set, the requested position is ignored and playback
			// starts from the current time.
			DateTime? pos = _resetArchivePosition ? DateTime.Now : archivePosition;

			await _archiveController.ConnectAsync(viewPortIds, pos, () =>
			{
				// The flag stays true while the callback connects the channels one by one, and the
				// finally block clears it even if one ConnectToArchive call throws.
				_isInProgressOfAllCamerasToArchive = true;
				try
				{
					channels.ForEach(channel => channel.ConnectToArchive(TrackParams.TrackParamsCommonState()));
				}
				finally
				{
					_isInProgressOfAllCamerasToArchive = false;
				}
			}
			).ConfigureAwait(false);
		}

		/// <summary>
		/// The flags are set first, then the view switches, and EditingModeChanged fires last, so
		/// handlers see the new state; applyChanges is passed on to them.
		/// </summary>
		private void setLayoutEditingState(bool isEditingOn, bool applyChanges = false, bool isNewLayoutCreating = false)
		{
			IsNewLayoutCreating = isNewLayoutCreating;

			IsLayoutEditing = _layoutManager.IsEditingMode = isEditingOn;

			View.SwitchEditing(isEditingOn);

			CallHelper.Call(this, EditingModeChanged, applyChanges);
		}

		#endregion Implementation of IMonitorController

		/// <summary>
		/// Stores the channel id and volume of the channel that owns audio playback, but only if it
		/// has an owner (id 0 or more) and is not muted; otherwise any earlier saved state is kept.
		/// </summary>
		private void saveAudioState()
		{
			if (_audioSwitcher.AudioPlaybackOwnershipChannelId >= 0)
			{
				var channel = View.ChannelCollection.GetVideoChannel(_audioSwitcher.AudioPlaybackOwnershipChannelId);

				if (!channel.SoundController.IsAudioMuted)
				{
					_audioPlayState = new(channel.ChannelId, channel.SoundController.AudioVolume);
				}
			}
		}

		/// <summary>
		/// Unmutes the saved channel and restores its volume, if that channel still exists and has
		/// at least one microphone. The saved state is cleared in every case, so each save is
		/// restored at most once.
		/// </summary>
		private void resumeAudioState()
		{
			if (_audioPlayState is not null)
			{
				var channel = View.ChannelCollection.GetVideoChannel(_audioPlayState.Value.Item1);

				if (channel is not null && channel.SoundController.AvailableMicrophoneList.Any())
				{
					channel.SoundController.IsAudioMuted = false;
					channel.SoundController.AudioVolume = _audioPlayState.Value.Item2;
				}
			}

			_audioPlayState = null;
		}

		private void subscribeToWatermarkSettingsChanges()
		{
			// A second call while subscribed does nothing, so only one subscription exists.
			if (_watermarkSettingsSubscription is not null)
			{
				return;
			}

			var observeSecurityPolicyChanges = BusinessLayerProvider?.MainSecurityManager?.SecurityPolicy;

			// With no business layer, security manager or policy, no subscription is made, and a
			// later call can try again.
			if (observeSecurityPolicyChanges is null)
			{
				return;
			}

			// Policy changes are handled on the main thread, because invalidate repaints controls.
			_watermarkSettingsSubscription = observeSecurityPolicyChanges
				.ObserveOnMain()
				.Subscribe(invalidate);
		}

		/// <summary>
		/// Disposing and clearing the field lets subscribeToWatermarkSettingsChanges subscribe
		/// again later.
		/// </summary>
		private void unsubscribeFromWatermarkSettingsChanges()
		{
			_watermarkSettingsSubscription?.Dispose();
			_watermarkSettingsSubscription = null;
		}

		private void invalidate(ISecurityPolicySettings policy)
		{
			// Repaints each channel's video frame and, for a VideoMonitorView, the video elements
			// layer, so frames are redrawn under the new policy; a null policy or one with Striped
			// set causes no repaint.
			if (policy is not null && !policy.Striped && _view?.ChannelCollection?.Channels is not null)
			{
				foreach (var chan in _view.ChannelCollection.Channels)
				{
					chan.View?.VideoFrame?.Invalidate();
				}

				if (_view is VideoMonitorView videoMonitorView)
				{
					videoMonitorView.LayerFactory.GetVideoElementsLayer().Invalidate();
				}
			}
		}

		private void subscribeToGlobalEvents()
		{
			// Must be paired with unsubscribeFromGlobalEvents, or the manager keeps calling this
			// controller.
			ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
		}

		private void unsubscribeFromGlobalEvents()
		{
			IHotKeysInputManager hotKeys = ServiceLocator.GetInstance<IHotKeysInputManager>();

			if (hotKeys is not null)
			{
				hotKeys.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
			}
		}

		private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
		{
			// With several monitor windows open, only the one whose form is active reacts, so one
			// key press does not act on every monitor.
			if (View.GetRootPane() is null || View.GetRootPane().PeerContainer.FindForm() != Form.ActiveForm)
			{
				return;
			}

			// Commands not listed here are ignored.
			switch (dataEventArgs.Command)
			{
				case OpenBrowserPanel:
					processOpenBrowserPanel();
					break;
				case SwitchToArchiveMode:
					// The returned task is not awaited, so the handler returns before the switch
					// finishes.
					processSwitchToArchiveModeAsync();
					break;

				case OpenArchiveSearch:
					processOpenArchiveSearch();
					break;

				case ArmVideoChannel:
					processArmVideoChannel();
					break;

				case DisarmVideoChannel:
					processDisarmVideoChannel();
					break;

				case SwitchToAlertMode:
					processSwitchToAlertMode();
					break;

				case NavigateCamRight:
					processNavigateCamRight();
					break;

				case NavigateCamLeft:
					processNavigateCamLeft();
					break;

				case NavigateCamUp:
					processNavigateCamUp();
					break;

				case NavigateCamDown:
					processNavigateCamDown();
					break;

				case OpenBookmarkPanel:
					processOpenBookmarkPanel();
					break;
			}
		}

		private void processNavigateCamRight()
		{
			// An index of -1 (no selection) skips the loop, so focus stays where it is.
			int curIndex = _view.ChannelContainer.GetSelectedControlIndex();

			ISelectableControl newSelectedControl = null;

			// Steps forward and wraps to the start, skipping invisible or missing controls; with 4
			// controls and index 3 selected, the index goes to 4, wraps to 0, and control 0 is
			// focused if visible.
			while (curIndex != -1 && curIndex < _view.ChannelContainer.SelectableControls.Count() && newSelectedControl == null)
			{
				curIndex++;

				if (curIndex == _view.ChannelContainer.SelectableControls.Count())
				{
					curIndex = 0;
				}

				newSelectedControl = _view.ChannelContainer.GetControlBy(curIndex);

				if (newSelectedControl is not null && !newSelectedControl.IsVisible)
				{
					newSelectedControl = null;
				}
			}

			if (newSelectedControl is not null)
			{
				newSelectedControl.RequestFocus();
			}
		}

		private void processNavigateCamLeft()
		{
			int curIndex = _view.ChannelContainer.GetSelectedControlIndex();

			ISelectableControl newSelectedControl = null;

			// Steps backward and wraps from index 0 to the last control, skipping invisible or
			// missing controls.
			while (curIndex != -1 && curIndex >= 0 && newSelectedControl == null)
			{
				curIndex--;

				if (curIndex < 0)
				{
					curIndex = _view.ChannelContainer.SelectableControls.Count() - 1;
				}

				newSelectedControl = _view.ChannelContainer.GetControlBy(curIndex);

				if (newSelectedControl is not null && !newSelectedControl.IsVisible)
				{
					newSelectedControl = null;
				}
			}

			if (newSelectedControl is not null)
			{
				newSelectedControl.RequestFocus();
			}
		}

		private void processNavigateCamUp()
		{
			int curIndex = _view.ChannelContainer.GetSelectedControlIndex();

			ISelectableControl newSelectedControl = null;

			// Follows each layout cell's top neighbour until a visible control is found; if a
			// position has no cell, the search stops and focus does not change.
			while (curIndex != -1 && newSelectedControl == null)
			{
				if (CurrentLayout.TryGetCellAtPosition(curIndex, out ICell cell))
				{
					curIndex = cell.TopSiblingPosition;
					newSelectedControl = _view.ChannelContainer.GetControlBy(curIndex);
					if (newSelectedControl is not null && !newSelectedControl.IsVisible)
					{
						newSelectedControl = null;
					}
				}
				else
				{
					curIndex = -1;
				}
			}

			if (newSelectedControl is not null)
			{
				newSelectedControl.RequestFocus();
			}
		}

		private void processNavigateCamDown()
		{
			int curIndex = _view.ChannelContainer.GetSelectedControlIndex();

			ISelectableControl newSelectedControl = null;

			// Same as upward navigation, but it follows each cell's bottom neighbour.
			while (curIndex != -1 && newSelectedControl == null)
			{
				if (CurrentLayout.TryGetCellAtPosition(curIndex, out ICell cell))
				{
					curIndex = cell.BottomSiblingPosition;

					newSelectedControl = _view.ChannelContainer.GetControlBy(curIndex);

					if (newSelectedControl is not null && !newSelectedControl.IsVisible)
					{
						newSelectedControl = null;
					}
				}
				else
				{
					curIndex = -1;
				}
			}

			if (newSelectedControl is not null)
			{
				newSelectedControl.RequestFocus();
			}
		}

		public void SelectLayoutByNumber(int number)
		{
			// The number is 1-based, so 1 picks the first layout; out-of-range numbers, empty
			// slots and layout editing are all ignored.
			int index = number - 1;
			var layouts = BusinessLayerProvider.LayoutManager.Layouts;
			if (index < 0 || index >= layouts.Length || _view.MonitoringMode.IsLayoutEditing)
			{
				return;
			}

			var layout = layouts[index];
			if (layout is null)
			{
				return;
			}

			BusinessLayerProvider.LayoutManager.ApplyLayout(layout.LayoutGuid);
		}

		public void SelectLayoutById(int id)
		{
			if (_view.MonitoringMode.IsLayoutEditing)
			{
				return;
			}

			foreach (var layout in BusinessLayerProvider.LayoutManager.Layouts)
			{
				// Display ids are strings, so the number is compared as text, and the first layout
				// that matches is applied.
				if (layout.DisplayId == id.ToString())
				{
					BusinessLayerProvider.LayoutManager.ApplyLayout(layout.LayoutGuid);
					break;
				}
			}
		}

		public void SwitchCamera(int number)
		{
			if (_view.MonitoringMode.IsLayoutEditing)
			{
				return;
			}

			var currentCamera = View.ChannelCollection.SelectedChannel?.Camera;
			if (currentCamera is null)
			{
				return;
			}

			// Adapters are sorted with CameraAdapterComparer, so stepping follows that order; a
			// current camera not in the list cancels the switch.
			var cameraAdapters = BusinessLayerProvider.GetAvailableCameraAdapters().ToArray();
			Array.Sort(cameraAdapters, new CameraAdapterComparer());
			int currentCameraIndex = Array.FindIndex(cameraAdapters, a => a.DisplayId == currentCamera.DisplayId);
			if (-1 == currentCameraIndex)
			{
				return;
			}

			// Going past either end wraps to the other end instead of taking the remainder: with 5
			// adapters, index 4 plus 1 gives 0 and index 0 minus 1 gives 4, but index 3 plus 3
			// also gives 0.
			currentCameraIndex += number;

			if (currentCameraIndex >= cameraAdapters.Length)
			{
				currentCameraIndex = 0;
			}

			if (currentCameraIndex < 0)
			{
				currentCameraIndex = cameraAdapters.Length - 1;
			}

			var newCamera = cameraAdapters[currentCameraIndex];

			int selectedCellPosition = getSelectedCellPosition();
			// The new camera goes into the selected cell, replacing the camera shown there.
			AssignCameraAdapterToPosition(
				newCamera,
				selectedCellPosition,
				null,
				true,
				default(PlaySpeed),
				true,
				null
			);
		}

		public async Task SelectCameraByDisplayIdAsync(
			bool replace,
			DisplayId displayId,
			IFolder currentFolder,
			CancellationToken token = default
		)
		{
			// Only a folder that is not the root limits the search; otherwise no folder ids are
			// passed.
			var folderIds = currentFolder is not null && !currentFolder.IsRoot
				? new[] { currentFolder.Id }
				: Enumerable.Empty<string>();

			var root = currentFolder is not null
				? BusinessLayerProvider.RootCollection.GetRoot(currentFolder.Domain)
				: null;

			// A null folder also ends here, because no root can be found without it.
			if (root is null)
			{
				Log.Error("Camera search failed: Root container not found.");
				return;
			}

			var camera = (ICameraAdapter)BusinessLayerProvider
				.GetAvailableCameraAdapters()
				.FirstOrDefault(a => a.DisplayId == displayId);

			// When the camera is not among the available adapters, a search is run with the
			// display id followed by a dot as the filter, and the result is then matched by exact
			// display id.
			if (camera is null)
			{
				var displayIdFilter = $"{displayId.Value}.";
				camera = (await BusinessLayerProvider.SearchForCameraAdaptersAsync(
						folderIds, displayIdFilter, false, true, root, token)).FirstOrDefault(a => a.DisplayId == displayId);
			}

			if (camera is null)
			{
				return;
			}

			var channel = _view.ChannelCollection.GetChannelBy(camera);

			// If the camera is already on screen, that channel is focused; otherwise a layout
			// change is needed, which is not allowed during layout editing.
			if (channel is null)
			{
				if (_view.MonitoringMode.IsLayoutEditing)
				{
					return;
				}

				if (replace)
				{
					// The current layout is cloned, the camera is put into the selected cell of
					// the clone, and the clone is set as current. The channel variable stays null
					// on this path, so nothing is focused here.
					var layout = _layoutManager.CurrentLayout.Clone();
					var cell = layout.Cells.FirstOrDefault(c => c.Position == getSelectedCellPosition());
					if (cell is not null)
					{
						cell.CameraAdapter = camera;
						cell.CameraAdapterNameForResolve = camera.Name;
					}

					_layoutManager.CurrentLayout = layout;
				}
				else
				{
					// Opens the layout that the layout manager gives for this camera, then looks
					// the channel up again so it can be focused.
					var layout = _layoutManager.GetLayoutFor(camera);
					OpenLayoutWithSelectedVideoChannelForCamera(layout, camera);
					channel = _view.ChannelCollection.GetChannelBy(camera);
				}
			}

			if (channel is not null)
			{
				channel.View.RequestFocus();
			}
		}

		/// <summary>
		/// An async void method has no task to carry errors, so every exception is caught and
		/// logged here.
		/// </summary>
		private async void processSwitchToAlertMode()
		{
			if (AlertController is null)
			{
				Log.Error("SetAlertResolution: _monitorController.AlertController = null");
				return;
			}

			try
			{
				var channel = _view.ChannelCollection.SelectedChannel;
				var camera = channel?.Camera;

				// Alerts need a selected channel whose camera has an activated archive.
				if (camera is null || !camera.HasActivatedArchive)
				{
					return;
				}

				await AlertController.RaiseAlertAsync(channel);

				// The channel moves to the alert state only if rollback is enabled; otherwise only
				// the alert is raised.
				if (channel.IsRollbackEnabled())
				{
					channel.SetState(VideoChannelStateType.Alert);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "ProcessSwitchToAlertMode");
			}
		}

		private void processDisarmVideoChannel()
		{
			var channel = View.ChannelCollection.SelectedChannel;

			// Only a change of state is sent: an armed channel is never armed again, nor a
			// disarmed one disarmed again.
			if (channel is not null && channel.IsArmed)
			{
				channel.SwitchArmedState(CameraArmStateEvent.Types.ECameraArmState.Disarmed);
			}
		}

		private void processArmVideoChannel()
		{
			var channel = View.ChannelCollection.SelectedChannel;

			if (channel is not null && !channel.IsArmed)
			{
				channel.SwitchArmedState(CameraArmStateEvent.Types.ECameraArmState.Armed);
			}
		}

		private void processOpenArchiveSearch()
		{
			IVideoChannel selectedChannel = View.ChannelCollection.SelectedChannel;

			// Search needs a selected camera with an activated archive, and it is not opened a
			// second time while the search layout is already active.
			if (selectedChannel?.Camera is null || !selectedChannel.Camera.HasActivatedArchive)
			{
				return;
			}

			if (ServiceLocator.GetInstance<ILayoutManager>().IsSearchLayoutActive)
			{
				return;
			}

			openSearch(new[] { (selectedChannel.Camera, selectedChannel.EquipmentMonitorController.GetEquipmentInfo()) });
		}

		private void openSearch(
			IEnumerable<(ICameraAdapter, EquipmentInfo)> camerasInfo,
			ArchiveSearchPeriod searchPeriod = ArchiveSearchPeriod.None
		)
		{
			// The form that owns this monitor's root pane is passed as the IMonitorForm that hosts
			// the search.
			LayoutSwitcher.OpenSearch(
				View.GetRootPane().PeerContainer.FindForm().As<IMonitorForm>(),
				null,
				camerasInfo,
				null,
				TimeRange.Empty,
				null,
				false,
				true,
				searchPeriod);
		}

		private void processOpenBookmarkPanel()
		{
			// Without read access to bookmarks, the key does nothing.
			if (!SecurityPermissionChecker.CheckBookmarkAccess(EBookmarkAccess.Read))
			{
				return;
			}

			View.ChannelCollection.SelectedChannel?.BookmarkController?.ShowBookmarkDialog();
		}

		private void processOpenBrowserPanel()
		{
			// The key toggles the left panel: it hides the panel when visible, and otherwise shows
			// the browser panel.
			if (View.MonitorZoomController.SideToolbarManager.IsLeftPanelVisible)
			{
				View.MonitorZoomController.SideToolbarManager.HideLeft();
			}
			else
			{
				// Показать панель браузера можно только в первом зуме.
				if (View.MonitorZoomController.Step == ZoomStep.BigCam)
				{
					// From the BigCam step, zoom goes to HalfSize before the panel is shown.
					View.MonitorZoomController.ZoomRequest(ZoomStep.HalfSize);
				}

				View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.Browser);
			}
		}

		private async Task processSwitchToArchiveModeAsync(DateTime? archivePosition = null)
		{
			var selectedChannel = View.ChannelCollection.SelectedChannel;

			if (selectedChannel is not null)
			{
				// The selected channel toggles: archive or alert goes back to live, and live with
				// an archive source connects to the archive at the given position. Other states
				// are left as they are.
				if (selectedChannel.State == VideoChannelStateType.Archive || selectedChannel.State == VideoChannelStateType.Alert)
				{
					selectedChannel.SetState(VideoChannelStateType.Live);
				}
				else if (selectedChannel.State == VideoChannelStateType.Live && selectedChannel.IsArchiveDataSourceAvailable)
				{
					selectedChannel.ConnectToArchive(TrackParams.TrackParamsCommonState(), archivePosition);
				}
			}

			if (selectedChannel is null)
			{
				// With no channel selected, everything goes to archive if every channel is live,
				// and otherwise everything goes back to live. An empty channel list counts as all
				// live.
				if (View.ChannelCollection.Channels.All(chan => chan.State == VideoChannelStateType.Live))
				{
					await SwitchAllCamerasToArchiveAsync(archivePosition).ConfigureAwait(false);
				}
				else
				{
					SwitchAllCamerasToLive();
				}
			}
		}

		private IVideoChannel[] getArchiveChannels()
		{
			// Only channels that have a camera and are in the archive state are returned.
			return View.ChannelCollection.Channels.Where(
				channel => channel.Camera is not null
					&& channel.State == VideoChannelStateType.Archive
			).ToArray();
		}

		#region Utility sync

		/// <summary>
		/// A count lets updates nest: the controller is updating until every beginUpdate has been
		/// matched by an endUpdate.
		/// </summary>
		private bool isUpdating => _updateCount > 0;

		private void beginUpdate()
		{
			// Interlocked keeps the count correct when calls come from several threads.
			Interlocked.Increment(ref _updateCount);
		}

		private void endUpdate()
		{
			// Each call must match one earlier beginUpdate, or isUpdating stays wrong.
			Interlocked.Decrement(ref _updateCount);
		}

		#endregion Utility sync
	}
}
