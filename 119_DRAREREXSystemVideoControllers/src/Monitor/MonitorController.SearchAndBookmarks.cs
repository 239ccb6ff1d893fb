/*
 * Moves the monitor's camera channels between live, archive and search states, opens layouts for
 * archive viewing and bookmarks, and shows or hides the bookmark list and side panels. Most
 * actions start from the selected channel in View.ChannelCollection.
 * SearchFragmentsController.SelectedCameras is the shared camera set: the search methods and the
 * bookmark list fill or sync it, and the bookmark list data source re-reads it on every
 * CollectionChanged. The bookmark list view's handlers are attached on show and detached on hide.
 * Both "switch all" methods close the bookmark list first.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Norvivio.Bl.Bookmarks;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.NblServices.Bookmarks;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Monitor
{
	public partial class MonitorController : LayoutMonitorController, IMonitorController
	{
		/// <summary>
		/// Null sources count as empty. Names are sorted before comparing, so order does not
		/// matter: existing {B, A} against new {A, B} gives false, while {A} against {A, C} gives
		/// true. Duplicate names count, so {A, A} differs from {A}.
		/// </summary>
		private bool shouldUpdateVmdaTracking(IVideoData videoData,
			IEnumerable<IVmdaSource> newVmdaSources)
		{
			if (videoData == null)
			{
				return false;
			}

			var existingVmdaTracking = videoData.VmdaTrackingData;
			// The sources are materialized once so the several Any() checks below do not enumerate
			// the caller's sequence again.
			var vmdaSources = newVmdaSources?.ToList() ?? new List<IVmdaSource>();

			if (existingVmdaTracking == null && !vmdaSources.Any())
			{
				// Both empty - no update needed
				return false;
			}

			if (existingVmdaTracking == null && vmdaSources.Any())
			{
				// New sources to add
				return true;
			}

			if (existingVmdaTracking != null && !vmdaSources.Any())
			{
				// Clear existing tracking
				return true;
			}

			// Compare sources
			var existingSourceNames = existingVmdaTracking.VmdaTrackingObjects.Keys
				.Select(source => source.Name)
				.OrderBy(name => name)
				.ToList();

			var newSourceNames = vmdaSources
				.Select(source => source.Name)
				.OrderBy(name => name)
				.ToList();

			return !existingSourceNames.SequenceEqual(newSourceNames);
		}

		/// <summary>
		/// With no selected channel nothing happens. Otherwise the channel connects to archive and
		/// viewport 0 is asked to move to the given position, or to the archive controller's
		/// current position when the argument is null.
		/// </summary>
		public void SetSelectedChannelArchiveStateWithPosition(DateTime? position)
		{
			var channel = View.ChannelCollection.SelectedChannel;

			if (channel != null)
			{
				channel.ConnectToArchive(TrackParams.TrackParamsCommonState());
				// The position request is only a request through the events publisher. If no
				// publisher is set, setArchivePosition drops it without notice.
				setArchivePosition(0, position ?? _archiveController.CurrentPosition);
			}
		}

		/// <summary>
		/// Acts only on a selected channel whose camera has an activated archive and which is in
		/// Live or Search state.
		/// </summary>
		public void SetSelectedChannelArchiveSearchMode(string selectedQuery)
		{
			var channel = View.ChannelCollection.SelectedChannel;

			if (channel?.Camera?.HasActivatedArchive != true)
			{
				return;
			}

			if (channel.State != VideoChannelStateType.Live && channel.State != VideoChannelStateType.Search)
			{
				return;
			}

			// Search mode is cleared on every channel first, so only the selected channel ends up
			// in search mode.
			View.ChannelCollection.Channels.ForEach(e => e.SetSearchMode(false));

			channel.Camera.QueryManager.SelectQueryByName(channel.Camera, selectedQuery);

			// A named query is run at once. A null name only connects the channel to the archive.
			if (selectedQuery != null)
			{
				channel.Camera.QueryManager.ExecuteCurrentQuery();
			}
			else
			{
				channel.ConnectToArchive(TrackParams.TrackParamsCommonState());
			}

			channel.SetSearchMode(true);
		}

		/// <summary>
		/// The controller's range is changed first, then the model's range, and then the model's
		/// position moves to the end of the new range.
		/// </summary>
		public void ChangeArchiveRange(TimeRange range)
		{
			_archiveController.ChangeArchiveRange(range);
			_archiveController.ArchiveModel.ChangeArchiveRange(range);
			_archiveController.ArchiveModel.ChangeArchivePosition(range.End, true, false);
		}

		/// <summary>
		/// Sets the selected query when one is given. If the channel is live and has an archive
		/// source, it connects to archive at the current position. The camera selection is then
		/// rebuilt or merged, the period is set and search mode is entered. The search starts only
		/// when a query is given and performSearch is true.
		/// </summary>
		public void SetSelectedChannelArchiveSearchMode(IQuery reqQuery,
			IEnumerable<ICameraAdapter> cameras, bool performSearch, ArchiveSearchPeriod searchPeriod = ArchiveSearchPeriod.Today)
		{
			var channel = View.ChannelCollection.SelectedChannel;

			View.ChannelCollection.Channels.ForEach(ch => ch.SetSearchMode(false));

			if (reqQuery != null)
			{
				channel.Camera.QueryManager.SelectedQuery = new KeyValuePair<ICameraAdapter, IQuery>(channel.Camera, reqQuery);
			}

			// The flag is raised only around the ConnectToArchive call and lowered right after it.
			_isInProgressOfAllCamerasToArchive = true;

			if (channel.IsArchiveDataSourceAvailable && channel.State == VideoChannelStateType.Live)
			{
				channel.ConnectToArchive(TrackParams.TrackParamsCommonState(), _archiveController.CurrentPosition);
			}

			_isInProgressOfAllCamerasToArchive = false;

			// With performSearch the old camera selection is dropped, so the search covers only
			// the given cameras. Otherwise the given cameras are merged into it, skipping any
			// already present.
			if (performSearch)
			{
				SearchFragmentsController.SelectedCameras.Clear();
			}

			if (cameras != null)
			{
				foreach (var camera in cameras)
				{
					if (!SearchFragmentsController.SelectedCameras.Contains(camera))
					{
						SearchFragmentsController.SelectedCameras.Add(camera);
					}
				}
			}

			SearchFragmentsController.SetSearchPeriod(searchPeriod);

			channel.SetSearchMode(true);

			if (reqQuery != null && performSearch)
			{
				SearchFragmentsController.PerformSearchWhenReady(true, false);
			}
		}

		private void setArchivePosition(int viewPort, DateTime position)
		{
			if (_archiveEventsPublisher != null)
			{
				_archiveEventsPublisher.SetRequestForChangingArchivePosition(viewPort, position);
			}
		}

		/// <summary>
		/// Opens a new layout made of the cameras of all channels in Search state, at the current
		/// archive position. Exceptions are logged because none can leave an async void handler.
		/// </summary>
		private async void toArchiveMaxButton_onClick(object sender, EventArgs e)
		{
			try
			{
				await LayoutSwitcher.OpenLayoutAsync(_layoutManager.CreateLayout(
					View.ChannelCollection.Channels.Where(o => o.State == VideoChannelStateType.Search).Select(oo => oo.Camera)),
					null, _archiveController.CurrentPosition).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Log.Error(ex, @"Can`t open layout");
			}
		}

		private void toObjectTreeButton_onClick(object sender, EventArgs e)
		{
			if (View.MonitorZoomController.SideToolbarManager.IsLeftPanelVisible)
			{
				View.MonitorZoomController.SideToolbarManager.HideLeft();
			}
			else
			{
				View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.LeftPanel);
			}
		}

		/// <summary>
		/// Toggles the right archive panel and stores the choice in _lastArchivePanelVisible, which
		/// hideBookmarkListViewIfVisible uses later. When the panel opens and no channel is in
		/// Search, the selected live channel with a camera is switched to archive. Otherwise only
		/// the panel is shown.
		/// </summary>
		private async void toArchiveButton_onClick(object sender, EventArgs e)
		{
			try
			{
				if (View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.RightArchivePanel))
				{
					_lastArchivePanelVisible = false;

					View.MonitorZoomController.SideToolbarManager.HideRight();
				}
				else
				{
					_lastArchivePanelVisible = true;

					View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.RightArchivePanel);

					if (!View.ChannelCollection.Channels.Any(channel => channel.State == VideoChannelStateType.Search))
					{
						var channel = View.ChannelCollection.SelectedChannel;

						if (channel?.Camera == null || channel.State != VideoChannelStateType.Live)
						{
							return;
						}

						await switchAllCamerasToArchiveAsync(new[] { channel }, null).ConfigureAwait(false);
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, @"Can`t change channel to archive");
			}
		}

		/// <summary>
		/// Does something only when the selected channel is in Search: it goes back to Live and the
		/// PTZ panel opens.
		/// </summary>
		private void toPTZButton_onClick(object sender, EventArgs e)
		{
			if (View.ChannelCollection.SelectedChannel?.State == VideoChannelStateType.Search)
			{
				View.ChannelCollection.SelectedChannel.SetState(VideoChannelStateType.Live, "");
				View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.RightPTZPanel);
			}
		}

		public void ShowBookmarkListView(bool restoreLayout = true)
		{
			// A second call while the list is visible does nothing, so handlers are not attached
			// twice.
			if (View.BookmarkListVisible.Value)
			{
				return;
			}

			View.DeselectVideoChannel();

			if (View.MonitorZoomController.SideToolbarManager.IsRightPanelVisible(SidePanelsType.RightArchivePanel))
			{
				View.MonitorZoomController.SideToolbarManager.HideRight();
			}

			// The first show creates the view and subscribes its events. Those handlers are
			// removed in hideBookmarkListViewIfVisible, so a repeat show after hiding reuses the
			// view and subscribes them again.
			if (View.BookmarkListView == null)
			{
				_bookmarkListDataSource ??= createBookmarkListDataSource();
				setSelectedCamerasForCurrentLayout();

				var bookmarkListView = View.ShowBookmarkListView();

				bookmarkListView.Bind(_bookmarkListDataSource);
			}
			else
			{
				// On a repeat show the previous layout is reopened by default before the camera
				// selection is synced.
				if (restoreLayout)
				{
					LayoutSwitcher.OpenPreviousLayout();
				}

				setSelectedCamerasForCurrentLayout();
				View.ShowBookmarkListView();
			}

			// Each handler is removed before it is added, so it stays attached exactly once
			// whether or not a hide ran before.
			View.BookmarkListView.ShowArchive -= bookmarkListView_ShowArchive;
			View.BookmarkListView.SwitchObjectTreePanelVisibility -= bookmarkListView_SwitchObjectTreePanelVisibility;
			View.BookmarkListView.Close -= bookmarkListView_Close;
			View.BookmarkListView.ShowArchive += bookmarkListView_ShowArchive;
			View.BookmarkListView.SwitchObjectTreePanelVisibility += bookmarkListView_SwitchObjectTreePanelVisibility;
			View.BookmarkListView.Close += bookmarkListView_Close;

			View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.LeftPanel);
		}

		private void bookmarkListView_SwitchObjectTreePanelVisibility(object sender, EventArgs e)
		{
			if (View.MonitorZoomController.SideToolbarManager.IsLeftPanelVisible)
			{
				View.MonitorZoomController.SideToolbarManager.HideLeft();
			}
			else
			{
				View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.LeftPanel);
			}
		}

		private void bookmarkListView_Close(object sender, EventArgs e)
		{
			hideBookmarkListViewIfVisible();
		}

		/// <summary>
		/// Does nothing if the view was never created or is not visible. After hiding, the archive
		/// panel comes back only if it was last left open and some channel is in Search or
		/// TemporarySearch.
		/// </summary>
		private void hideBookmarkListViewIfVisible()
		{
			if (View.BookmarkListView == null || !View.BookmarkListVisible.Value)
			{
				return;
			}

			View.BookmarkListView.ShowArchive -= bookmarkListView_ShowArchive;
			View.BookmarkListView.SwitchObjectTreePanelVisibility -= bookmarkListView_SwitchObjectTreePanelVisibility;
			View.BookmarkListView.Close -= bookmarkListView_Close;

			View.HideBookmarkListView(false);

			if (_lastArchivePanelVisible)
			{
				if (View.ChannelCollection.Channels.Any(o => o != null && (o.State == VideoChannelStateType.Search || o.State == VideoChannelStateType.TemporarySearch)))
				{
					View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.RightArchivePanel);
				}
			}
		}

		/// <summary>
		/// Syncs SelectedCameras with the cameras of channels that have an activated archive. It
		/// removes only the extras and adds only the missing ones, and cameras in both sets stay as
		/// they are. For example, selected {A, B} and channels {B, C} give remove A, add C.
		/// </summary>
		private void setSelectedCamerasForCurrentLayout()
		{
			var channelCameras = View.ChannelCollection.Channels
				.Where(channel => channel.Camera?.HasActivatedArchive ?? false)
				.Select(channel => channel.Camera)
				.ToArray();

			var camerasToRemove = SearchFragmentsController.SelectedCameras
				.Except(channelCameras)
				.ToList();

			var camerasToAdd = channelCameras.Except(SearchFragmentsController.SelectedCameras).ToList();

			SearchFragmentsController.SelectedCameras.Remove(camerasToRemove);
			SearchFragmentsController.SelectedCameras.Add(camerasToAdd);
		}

		private async void bookmarkListView_ShowArchive(object sender, DataEventArgs<Bookmark> e)
		{
			try
			{
				// Cameras come from the root of the bookmark's domain and from at most its first
				// 64 access points. The layout opens at the start of the bookmark's local time
				// range.
				View.HideBookmarkListView(true);

				var bookmark = e.Data;

				var accessPoints = bookmark.CameraDescriptions.Descriptions
					.Select(d => d.CameraAccessPoint);

				var root = BusinessLayerProvider.RootCollection.GetRoot(bookmark.Domain);

				var cameras = await BusinessLayerProvider.GetCameraAdaptersAsync(accessPoints.Take(64), root);

				await LayoutSwitcher
					.OpenLayoutForBookmarkAsync(e.Data, cameras, null, bookmark.LocalTimeRange.Begin)
					.ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		/// <summary>
		/// Each CollectionChanged of SelectedCameras sends a new list snapshot. FromEventPattern
		/// does not replay, so nothing is sent until the first change after subscription.
		/// </summary>
		private BookmarkListDataSource createBookmarkListDataSource()
		{
			return new BookmarkListDataSource(
				Observable
					.FromEventPattern<NotifyCollectionChangedEventArgs>(SearchFragmentsController.SelectedCameras, nameof(SearchFragmentsController.SelectedCameras.CollectionChanged))
					.Select(_ => SearchFragmentsController.SelectedCameras.ToList())
			);
		}

		public void SwitchAllCamerasToSearch()
		{
			hideBookmarkListViewIfVisible();

			// Already in the search layout, so the method returns with nothing to do.
			if (_layoutManager.IsSearchLayoutActive)
			{
				return;
			}

			var layout = _layoutManager.CurrentLayout;
			var selectedChannel = View.ChannelCollection.SelectedChannel;

			// The selected channel sorts first (-1), then the others by layout cell position, and
			// channels with no cell go last (int.MaxValue). For example, selected in cell 3 and
			// others in cells 5 and 0 give the order selected, 0, 5.
			var camsEq = View.ChannelCollection.Channels
				.Where(channel => channel.Camera?.HasActivatedArchive ?? false)
				.OrderBy(channel => channel == selectedChannel
					? -1
					: layout.Cells.FirstOrDefault(c => c.CameraAdapter == channel.Camera)?.Position ?? int.MaxValue)
				.Select(channel => (Camera: channel.Camera, Equip: channel.EquipmentMonitorController.GetEquipmentInfo()))
				.ToArray();

			// With no archive-capable camera, no search opens and the left panel is not shown.
			if (camsEq.Length <= 0)
			{
				return;
			}

			openSearch(camsEq, ArchiveSearchPeriod.Today);
			View.MonitorZoomController.SideToolbarManager.Show(SidePanelsType.LeftPanel);
		}

		public void SwitchAllCamerasToLive()
		{
			hideBookmarkListViewIfVisible();

			// In the search layout the selection is cleared and a single camera is opened: the
			// selected channel's, or else the first channel's that has a camera.
			if (_layoutManager.IsSearchLayoutActive)
			{
				SearchFragmentsController.SelectedCameras.Clear();

				var liveChannel = View.ChannelCollection.SelectedChannel
					?? View.ChannelCollection.Channels.FirstOrDefault(c => c?.Camera != null);

				if (liveChannel != null)
				{
					LayoutSwitcher.OpenCamera(
						liveChannel.Camera,
						null);
				}
				return;
			}

			// Outside the search layout, every non-null channel that is not Live is set to Live in
			// place.
			View.ChannelCollection.Channels
				.Where(c => c != null && c.State != VideoChannelStateType.Live)
				.ForEach(c => c.SetState(VideoChannelStateType.Live, ""));
		}
	}
}
