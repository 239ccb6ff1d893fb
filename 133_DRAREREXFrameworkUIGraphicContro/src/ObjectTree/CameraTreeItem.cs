/*
 * Shows a camera entry in the object tree, optionally with a live preview thumbnail under its
 * button and a list of enabled equipment components as children. Anything that may affect the
 * thumbnail goes through updateThumbnail: a data update, a visibility change or a change of the
 * owner's thumbnail mode. updateThumbnail rebinds the camera and pushes a signal into a subject.
 * That subject is throttled to 500 ms and observed on the main thread, where onUpdateThumbnailView
 * registers or removes the preview source in the video monitor model. The thumbnail exists only
 * after InitLayout creates it, and every thumbnail method returns early while it is null.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Images;
using DRAREREX.Framework.UI.GraphicControls.Thumbnail;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
	internal class CameraTreeItem : ComponentTreeItem
	{
		/// <summary>
		/// Размеры миниатюры изображения с камеры по умолчанию
		/// </summary>
		private static readonly Size DEFAULT_THUMBNAIL_SIZE = new Size(160, 120);

		/// <summary>
		/// Both services are resolved from the service locator when the item is created;
		/// controlsFactory is later cast to IGraphicControlsFactory to build the video frame and
		/// the button renderer.
		/// </summary>
		private readonly DRAREREX.Framework.UI.Contracts.Factories.IUIControlsFactory controlsFactory = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<DRAREREX.Framework.UI.Contracts.Factories.IUIControlsFactory>();
		/// <summary>
		/// The video monitor model owns preview sources: it hands out viewport ids and streams, and
		/// answers the live-state queries that decide connect and disconnect below.
		/// </summary>
		private readonly DRAREREX.System.Video.Contracts.Model.IVideoMonitorModel model = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<DRAREREX.System.Video.Contracts.Model.IVideoMonitorModelProxy>().Model;

		/// <summary>
		/// Set only when the item description is a ComponentTreeItemDescription; otherwise it stays
		/// null and thumbnail mode reads as off.
		/// </summary>
		private readonly DRAREREX.Framework.UI.Contracts.GraphicControls.IObjectTreeView _owner;
		private DRAREREX.Framework.UI.GraphicControls.Thumbnail.CameraThumbnail _thumbnail;
		/// <summary>
		/// Holds the mode last applied by updateThumbnail, so ValidateLayout can tell that the
		/// owner's thumbnail setting has changed since then.
		/// </summary>
		private bool _isThumbnailMode;
		private readonly Subject<Unit> _onUpdateThumbnailView;

		public CameraTreeItem(DRAREREX.Framework.UI.Contracts.IItem item, bool isChild, bool checkable, string checkBoxIcon,
			string backgroundImage, bool isCheckboxAllowed) : base(item, isChild, checkable, checkBoxIcon,
			backgroundImage, isCheckboxAllowed)
		{
			if (item is ComponentTreeItemDescription description)
			{
				_owner = description.Owner;
			}
			_onUpdateThumbnailView = new Subject<Unit>();
			// Bursts of update requests collapse into one: Throttle emits only after 500 ms with
			// no new signal, and ObserveOnMain runs the handler on the main thread where the
			// thumbnail and model are touched.
			Cleanup.Add(_onUpdateThumbnailView.Throttle(TimeSpan.FromMilliseconds(500)).ObserveOnMain().Subscribe(_ => onUpdateThumbnailView()));
			Cleanup.Add(_onUpdateThumbnailView);

			// If the thumbnail has not been created yet, this returns at once and binding happens
			// on a later Update or ValidateLayout.
			updateThumbnail(item.Data);

			// unRegisterSource is queued in Cleanup so that a registered preview source is
			// released from the model along with the item's other resources.
			Cleanup.Add(Disposable.Create(unRegisterSource));
		}

		/// <summary>
		/// Stacks the item button, an optional thumbnail, then the child items in one BoxLayout;
		/// when the factory returns no video frame, no thumbnail is created and every thumbnail
		/// path sees null.
		/// </summary>
		public override void InitLayout(DRAREREX.Framework.UI.Contracts.IItem itemDescription)
		{
			base.InitLayout(itemDescription);

			BoxLayout layout = new BoxLayout();
			layout.Items.Add(ItemButton);

			IVideoFrame videoFrame =
				((DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory)controlsFactory)?.CreateVideoFrame("{ABC6BB22-963F-4eb4-BFA0-2D81FFDD73F0}", null, null);
			if (videoFrame != null)
			{
				// The thumbnail starts bound to NullCameraAdapter.Instance; updateThumbnail swaps
				// in the real camera once thumbnail mode is on.
				ObjectTreeCameraInfo cameraInfo = new ObjectTreeCameraInfo(NullCameraAdapter.Instance);
				_thumbnail = new DRAREREX.Framework.UI.GraphicControls.Thumbnail.CameraThumbnail(string.Empty, controlsFactory, videoFrame, cameraInfo, ((DRAREREX.Framework.UI.Contracts.Factories.IGraphicControlsFactory)controlsFactory).CreateImageButtonRenderer(), string.Empty);
				// Kept hidden until updateThumbnail turns thumbnail mode on for a camera.
				_thumbnail.IsVisible = false;
				_thumbnail.IsFocusable = true;
				_thumbnail.Margin = ItemButton.Margin;
				_thumbnail.SetFixedSize(DEFAULT_THUMBNAIL_SIZE);
				Cleanup.Add(Disposable.Create(unsubscribeThumbnailEvent));
				Cleanup.Add(_thumbnail);
				layout.Items.Add(_thumbnail);
			}

			layout.Items.Add(ChildItems);
			Layout = layout;
		}

		public override void ValidateLayout()
		{
			// The thumbnail and equipment children are refreshed only for a dirty, visible item
			// with a component, and then only if the component changed or the owner's setting
			// differs from the last applied mode; base validation always runs afterwards.
			if (IsLayoutDirty && Component != null && IsVisible)
			{
				if (IsComponentChanged || _isThumbnailMode != isThumbnailModeEnabled())
				{
					updateThumbnail(Data);
					updateEquipmentComponents();
				}
			}
			
			base.ValidateLayout();
		}

		/// <summary>
		/// Rebinds the thumbnail to the current Data and marks the layout dirty so the next
		/// ValidateLayout pass runs.
		/// </summary>
		public void Update()
		{
			updateThumbnail(Data);
			InvalidateLayout();
		}

		protected override void OnVisibleChanged()
		{
			base.OnVisibleChanged();
			// In thumbnail mode updateThumbnail copies the item's visibility onto the thumbnail,
			// and that visibility decides whether the stream is connected or removed.
			Update();
		}

		#region Thumbnail
		private bool isThumbnailModeEnabled() { return _owner?.IsThumbnailView ?? false; }
		private void updateThumbnail(object data)
		{
			if (_thumbnail == null)
			{
				return;
			}

			// Handlers are always detached first so that subscribeThumbnailEvent never attaches
			// them twice.
			unsubscribeThumbnailEvent();

			// Without thumbnail mode or camera data, a visible thumbnail is hidden; in every case
			// an update signal is queued for the throttled handler.
			if (isThumbnailModeEnabled() && data is ICameraAdapter newCamera)
			{
				_thumbnail.CameraInfo.Camera = newCamera;
				_thumbnail.ToolTipInfo.Title = base.Text;

				subscribeThumbnailEvent();

				_thumbnail.IsVisible = IsVisible;
				_isThumbnailMode = true;
			}
			else if (isThumbnailVisible())
			{
				_thumbnail.IsVisible = false;
				_isThumbnailMode = false;
			}

			updateThumbnailView();
		}

		/// <summary>
		/// Forwards thumbnail clicks and mouse input to the item's own handlers, so the thumbnail
		/// reacts like the item button.
		/// </summary>
		private void subscribeThumbnailEvent()
		{
			if (_thumbnail == null)
			{
				return;
			}

			_thumbnail.VisibleChanged += thumbnail_VisibleChanged;
			_thumbnail.Click += base.OnClick;
			_thumbnail.MouseDown += base.OnButtonMouseDown;
			_thumbnail.MouseMove += base.OnButtonMouseMove;
		}

		private void unsubscribeThumbnailEvent()
		{
			if (_thumbnail == null)
			{
				return;
			}

			_thumbnail.VisibleChanged -= thumbnail_VisibleChanged;
			_thumbnail.Click -= base.OnClick;
			_thumbnail.MouseDown -= base.OnButtonMouseDown;
			_thumbnail.MouseMove -= base.OnButtonMouseMove;
		}

		private void thumbnail_VisibleChanged(object sender, EventArgs e) { updateThumbnailView(); }

		private void updateThumbnailView() { _onUpdateThumbnailView.OnNext(Unit.Default); }

		/// <summary>
		/// Registration errors are logged, and the low-resolution stream connect is still attempted
		/// afterwards; mask VMDA sources are connected only when that call returns non-null.
		/// </summary>
		private void onUpdateThumbnailView()
		{
			if (_thumbnail == null)
			{
				return;
			}

			ICameraInfo cameraInfo = _thumbnail.CameraInfo;

			if (shouldConnectCamera())
			{
				try
				{
					registerSource();
					updateConnectionBrokenState();
				}
				catch (Exception ex)
				{
					Log.Error(ex, "Init camera thumbnails failed");
				}

				if (model.ConnectToPreviewStream(cameraInfo.ViewportId, _thumbnail.ViewportSize, CameraStreamResolution.Low) != null)
				{
					connectMaskVmdaSources(cameraInfo);
				}
			}

			// Checked after the connect branch; both conditions can't hold at once because they
			// require opposite thumbnail visibility.
			if (shouldDisconnectCamera())
			{
				unRegisterSource();
			}
		}

		private bool isThumbnailVisible() { return _thumbnail.IsVisible; }
		/// <summary>
		/// Example: visible with a camera and viewport not live gives connect; hidden with a camera
		/// and viewport live gives disconnect; visible and already live does nothing, so repeated
		/// signals don't register twice.
		/// </summary>
		private bool shouldConnectCamera() { return isThumbnailValid() && isThumbnailVisible() && !model.IsLiveVideo(_thumbnail.CameraInfo.ViewportId); }
		private bool shouldDisconnectCamera() { return isThumbnailValid() && !isThumbnailVisible() && model.IsLiveVideo(_thumbnail.CameraInfo.ViewportId); }
		/// <summary>
		/// A thumbnail is valid only with a camera that is non-null and not IsEmpty.
		/// </summary>
		private bool isThumbnailValid() { return _thumbnail != null && !(_thumbnail.CameraInfo.Camera?.IsEmpty ?? true); }

		private void registerSource()
		{
			if (!isThumbnailValid())
			{
				return;
			}

			// The model returns the viewport id and the video data; both are stored on CameraInfo
			// and the thumbnail, and the handlers attached here are detached in unRegisterSource.
			_thumbnail.CameraInfo.ViewportId = model.RegisterPreviewSource(_thumbnail.CameraInfo.Camera, DEFAULT_THUMBNAIL_SIZE, out IVideoData data);
			_thumbnail.CameraInfo.Data = data;
			_thumbnail.VideoData = data;
			data.Updated += videoData_Updated;
			_thumbnail.CameraInfo.Camera.IsConnectionBrokenChanged += cameraAdapter_IsConnectionBrokenChanged;
		}

		/// <summary>
		/// Undoes registerSource: detaches both handlers, removes the source from the model, resets
		/// the viewport id to -1 and clears the data.
		/// </summary>
		private void unRegisterSource()
		{
			if (!isThumbnailValid())
			{
				return;
			}

			if (_thumbnail.CameraInfo.Data != null)
			{
				_thumbnail.CameraInfo.Data.Updated -= videoData_Updated;
			}
			_thumbnail.CameraInfo.Camera.IsConnectionBrokenChanged -= cameraAdapter_IsConnectionBrokenChanged;
			model.RemoveSource(_thumbnail.CameraInfo.ViewportId, true);
			_thumbnail.CameraInfo.ViewportId = -1;
			_thumbnail.CameraInfo.Data = null;
			_thumbnail.VideoData = null;
		}

		private void videoData_Updated(object sender, DRAREREX.Framework.Utility.DataEventArgs<bool> e)
		{
			if (!isThumbnailValid())
			{
				return;
			}

			// Each frame update may resize the thumbnail before the item is invalidated for
			// repaint.
			adjustThumbnailSize();
			Invalidate();
		}

		/// <summary>
		/// Shrinks the height when the video is wider than the thumbnail's aspect. Example: a
		/// 160x120 thumbnail gives ratio 0.75 and 1920x1080 video gives 0.5625, a difference of
		/// 0.1875, so the new height is (int)(120 - 22.5) = 97. Taller video, or a difference of 1
		/// or more, leaves the size unchanged.
		/// </summary>
		private void adjustThumbnailSize()
		{
			var videoDataSize = _thumbnail.VideoData?.LastVideoSize ?? Size.Empty;

			if (videoDataSize != Size.Empty)
			{
				// Content processing runs once a non-empty texture arrives and the thumbnail has
				// not yet marked content as received.
				if (!_thumbnail.IsContentReceived && _thumbnail.VideoData?.Texture.IsEmpty == false)
				{
					_thumbnail.ProcessContentUpdate();
				}

				var preferredHeightRatio = (float)_thumbnail.Height / _thumbnail.Width;
				var videoHeightRatio = (float)videoDataSize.Height / videoDataSize.Width;
				var difference = preferredHeightRatio - videoHeightRatio;

				if (difference > 0f && difference < 1f)
				{
					var newHeight = (int)(_thumbnail.Height - _thumbnail.Height * difference);
					if (_thumbnail.Size.Height != newHeight)
					{
						_thumbnail.SetFixedSize(new Size(_thumbnail.Width, newHeight));
					}
				}
			}
		}

		private void connectMaskVmdaSources(ICameraInfo cameraInfo)
		{
			if (cameraInfo.Camera == null)
			{
				return;
			}

			// Only mask-type VMDA sources that pass FilterForConnection(false) are handed to the
			// model; nothing is connected when none remain.
			var vmaSources = cameraInfo.Camera.GetAvailableVmdaSources()
				.Where(x => x.Type == VmdaSourceType.Mask)
				.FilterForConnection(false)
				.ToArray();
			if (vmaSources.Any())
			{
				model.ConnectVmdaTracking(cameraInfo.ViewportId, vmaSources);
			}
		}

		private void updateConnectionBrokenState()
		{
			if (_thumbnail == null || (_thumbnail.CameraInfo.Camera?.IsEmpty ?? true))
			{
				return;
			}

			// The camera's connection-broken flag is mirrored onto the thumbnail after
			// registration and again on each change event.
			var isConnectionBroken = _thumbnail.CameraInfo.Camera.IsConnectionBroken;
			_thumbnail.SetConnectionBrokenState(isConnectionBroken);
		}

		private void cameraAdapter_IsConnectionBrokenChanged(object sender, EventArgs e) { updateConnectionBrokenState(); }
		#endregion

		/// <summary>
		/// Matches child items to enabled equipment by Identity.Name. Example: existing A and B
		/// with enabled B and C removes A, adds C and refreshes B with the new component object,
		/// name and icon. Duplicate names make ToDictionary throw.
		/// </summary>
		private void updateEquipmentComponents()
		{
			if (!(Data is ICameraAdapter camera))
			{
				return;
			}

			var actualEquipment = camera.Equipment.GetComponents().Cast<IBaseComponent>().Where(c => c.As<IActivatedComponent>().Enabled).ToList();
			var existingEquipment = ChildItems.OfType<ListItem>().Where(item => item.Data is IEquipmentComponent).ToList();
			var existingByName = existingEquipment.Where(item => item.Data is IBaseComponent).ToDictionary(item => (item.Data as IBaseComponent).Identity.Name, item => item);

			var componentsToAdd = actualEquipment.Where(component => !existingByName.ContainsKey(component.Identity.Name)).ToList();
			var componentsByName = actualEquipment.ToDictionary(c => c.Identity.Name);
			var itemsToRemove = existingEquipment.Where(item => item.Data is IBaseComponent t && !componentsByName.ContainsKey(t.Identity.Name)).ToList();

			itemsToRemove.ForEach(x => ChildItems.Remove(x));

			var namingService = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>();
			foreach (var component in componentsToAdd)
			{
				var name = namingService.GetDisplayName((INamedComponent)component);
				IBitmapWrapper icon = TreeObjectBuilder.GetIcon(ResourceManager, component);
				var item = new TreeItemDescription
				{
					Text = name,
					TextColor = TreeObjectBuilder.TextColor,
					Data = component,
					Icon = icon,
					IsVisible = true,
				};

				ChildItems.Add(item);
			}

			foreach (var item in existingEquipment.Except(itemsToRemove))
			{
				if (item.Data is IBaseComponent comp && componentsByName.TryGetValue(comp.Identity.Name, out var newComponent))
				{
					item.Data = newComponent;
					var name = namingService.GetDisplayName((INamedComponent)newComponent);
					IBitmapWrapper icon = TreeObjectBuilder.GetIcon(ResourceManager, newComponent);
					item.SetText(name, TreeObjectBuilder.TextColor);
					// A missing icon is shown as WidgetImageEmpty.Instance rather than left unset.
					item.SetIcon(icon == null ? (IWidgetImage)WidgetImageEmpty.Instance : new WidgetBitmap(icon, false), Alignment.LEFT);
				}
			}
		}
	}

}
