/*
 * Shows a list of cameras as video thumbnails in a scroll panel, with a button above it, and
 * raises camera-level events for the presenter. InitCameraThumbnails stores every camera as a key
 * in a sorted dictionary whose value stays null until a thumbnail is built. Thumbnails are built
 * in batches: 15 at first, then 3 more whenever the last built one becomes visible. Thumbnail
 * clicks, checks, drags and viewport changes are re-raised with the thumbnail's ICameraInfo.
 * Global left, right and select hotkeys move a keyboard focus that is tracked by camera rather
 * than by control.
 */
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility.CustomUIA;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Utility;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Linq;
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.System.Video.Controls.CameraSelector
{
    public class CameraSelectorView : Widget, ICameraSelectorView
    {
        #region Constants

        public const string THUMBNAIL_PANEL_SKIN_ID = "{7CCC74D3-FFA7-479c-B3A7-3BA11A498959}";
        public const string TO_OBJECTTREE_BUTTON_SKIN_ID = "{CB23DE8B-7EF2-4CAE-9CD3-C9CB8A39222A}";

        private const int UNDEFINED_SELECTED_CAMERA_ID = -1;

        #endregion

        #region Static fields

        #region Normal fields

        /// <summary>
        /// Keys are ordered by CameraInfoComparer, and that order is the display order. A null
        /// value means the camera is known but its thumbnail has not been built yet, so lookups
        /// must check for null as well as for a missing key.
        /// </summary>
        private readonly IDictionary<ICameraInfo, ICameraThumbnail> _cameraThumbnailDictionary;
        private readonly IUIControlsFactory _controlsFactory;
		private readonly IScrollPanel _scrollPanel;
        private ISimpleButton _toObjectTreeButton;
        private readonly SpringLayout _springLayout;
        private Size _dragSize;
        private Point _mouseDownPosition;
        /// <summary>
        /// Caps the scroll panel height at this many thumbnail rows; applied in
        /// scrollPanel_SkinApplied.
        /// </summary>
        private int MAX_THUMBNAIL_ROWS = 4;
        /// <summary>
        /// Focus is stored as a camera key rather than a control, so it can be carried over when
        /// InitCameraThumbnails rebuilds the thumbnails.
        /// </summary>
        private ICameraInfo _focusedCameraInfo;
        private int INITIAL_THUNBNAIL_COUNT = 15;
        private int NEXT_THUNBNAIL_COUNT = 3;
        /// <summary>
        /// Checked state given to every thumbnail, including those built lazily after
        /// InitCameraThumbnails returns.
        /// </summary>
        private bool _check;
        #endregion

        #endregion

        #region Constructors

        public CameraSelectorView(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer)
			: base(skinId, renderer, controlsFactory.LayerFactory)
		{
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
            _cameraThumbnailDictionary = new SortedDictionary<ICameraInfo, ICameraThumbnail>(new CameraInfoComparer());

			_scrollPanel = controlsFactory.CreateScrollPanelWithBar(THUMBNAIL_PANEL_SKIN_ID);
			_scrollPanel.AutoSize = true;
			_scrollPanel.SkinApplied += scrollPanel_SkinApplied;
            _scrollPanel.ControlVisibilityChanged += scrollPanel_ControlVisibilityChanged;
			Controls.Add(_scrollPanel);

			_springLayout = new SpringLayout();
			Layout = _springLayout;

            IsFocusable = false;
            Layer = controlsFactory.LayerFactory.GetTopLayer();

            // System drag threshold; the pointer must move at least this far on one axis before a
            // drag starts.
            _dragSize = SystemInformation.DragSize;

			_toObjectTreeButton = controlsFactory.CreateCompositeBackgroundButton(TO_OBJECTTREE_BUTTON_SKIN_ID);

            _toObjectTreeButton.Layer = controlsFactory.LayerFactory.GetTopLayer();
			_toObjectTreeButton.Click += toObjectTreeButton_Click;

            Controls.Add(_toObjectTreeButton);

            // Lays out the scroll panel below the button, so both controls must be created and
            // added before this call.
            setConstraints();
            //hotkeys
            subscribeToGlobalEvents();
        }

		private void toObjectTreeButton_Click(object sender, EventArgs e)
		{
			CallHelper.Call(this, ObjectTreeButtonClicked);
		}
		#endregion

        #region Implimentation of ICameraSelectorView

        public bool NoFolderSelected { get; set; }

        public event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;
        public event DataEventHandler<ICameraInfo> CameraSelected;
        public event DataEventHandler<ValueTuple<ICameraInfo, bool, CancelEventArgs>> CameraCheckedChanging;
        public event DataEventHandler<ICameraInfo> CameraCheckedChanged;
        public event DataEventHandler<ICameraInfo> FavoriteButtonClicked;
        public event EventHandler ObjectTreeButtonClicked;
        public event EventHandler ExpandedRequest;
        public event DataEventHandler<ICameraInfo> CameraDragStarted;
        public event EventHandler ThumbnailCollectionChanged;
        public event KeyValueDataEventHandler<ICameraInfo, bool> CameraThumbnailVisibilityChanged;


        /// <summary>
        /// Stores the data on the camera even when its thumbnail is not built yet, so
        /// createThumbnail later picks it up from info.Data. Cameras that are not keys are ignored.
        /// </summary>
        public void UpdateThumbnailVideoData(ICameraInfo camera, IVideoData videoData)
        {
            ICameraThumbnail cameraThumbnail;
            if (!_cameraThumbnailDictionary.TryGetValue(camera, out cameraThumbnail))
                return;

            camera.Data = videoData;
            if (cameraThumbnail != null)
                cameraThumbnail.VideoData = camera.Data;
        }

        public void InitCameraThumbnails(IEnumerable<ICameraInfo> cameras, bool check)
        {
            Guard.ArgumentNotNull(cameras, "cameras");
            _check = check;
            // Must be read before cleanup, because cleanupThumbnails clears _focusedCameraInfo and
            // disposes the thumbnails.
            var oldFocusedThumbnail = getFocusedThumbnail();
            cleanupThumbnails();

            foreach (var cameraInfo in cameras)
            {
                // Registers each camera with no thumbnail yet; a duplicate camera, as judged by
                // the comparer, overwrites the earlier entry.
                _cameraThumbnailDictionary[cameraInfo] = null;
            }

            addNextThumbnails(INITIAL_THUNBNAIL_COUNT);

            // Focus is restored only when the old camera is still in the new list and its
            // thumbnail was among the first batch built. Otherwise focus stays cleared. For
            // example, a focused camera that now sorts 20th has no thumbnail yet.
            if (oldFocusedThumbnail != null &&
                _cameraThumbnailDictionary.TryGetValue(oldFocusedThumbnail.CameraInfo, out oldFocusedThumbnail) &&
                oldFocusedThumbnail != null)
            {
                _focusedCameraInfo = oldFocusedThumbnail.CameraInfo;
                setThumbnailFocus(true);
            }

            adjustViewSize();

            this.InvalidateLayout();
            // Changed to let to get notified when the collection is updated as in InvalidateLayout seems not to be reflected when calling GetDisplayedCamerasCount
            // but should not be done
            CallHelper.Call(ThumbnailCollectionChanged, this);
        }

        /// <summary>
        /// Counts the thumbnails built and added to the scroll panel, visible or not, not the
        /// number of cameras passed in.
        /// </summary>
        public int GetDisplayedCamerasCount
        {
            get { return _scrollPanel.Count; }
        }

        /// <summary>
        /// Unlike GetDisplayedCamerasCount, this returns only the thumbnails that are currently
        /// visible, in scroll panel order.
        /// </summary>
        public IEnumerable<ICameraInfo> GetDisplayedCameraInfo
        {
            get
            {
                var result = new List<ICameraInfo>();
                foreach (var thumbnail in _scrollPanel.ScrollableControls.OfType<ICameraThumbnail>())
                {
                    if (thumbnail.IsVisible)
                    {
                        result.Add(thumbnail.CameraInfo);
                    }
                }
                return result;
            }
        }

        public void SetConnectionBrokenState(ICameraInfo cameraInfo, bool isConnectionBroken)
        {
            ICameraThumbnail cameraThumbnail;
            // Does nothing for an unknown camera or one whose thumbnail is not built yet.
            if (_cameraThumbnailDictionary.TryGetValue(cameraInfo, out cameraThumbnail) && cameraThumbnail != null)
            {
                cameraThumbnail.SetConnectionBrokenState(isConnectionBroken);
            }
        }

        public void ProcessContentUpdate(IEnumerable<int> viewportIds)
        {
            // Skipped while the widget is hidden, because hiding disposes every thumbnail.
            if (!IsVisible || !_scrollPanel.ScrollableControls.Any())
                return;

            var thumbnails = _scrollPanel.ScrollableControls.OfType<ICameraThumbnail>().ToArray();

            // For each viewport id, only the first built thumbnail with a matching ViewportId is
            // updated; ids with no match are ignored.
            foreach (var viewportId in viewportIds)
            {
                foreach (var thumbnail in thumbnails)
                {
                    if (thumbnail.CameraInfo.ViewportId == viewportId)
                    {             
                        thumbnail.ProcessContentUpdate();
                        break;
                    }
                }
            }
        }

        public Size GetViewportSize(ICameraInfo cameraInfo)
        {
            ICameraThumbnail cameraThumbnail;
            if (_cameraThumbnailDictionary.TryGetValue(cameraInfo, out cameraThumbnail) && cameraThumbnail != null)
            {
                return cameraThumbnail.ViewportSize;
            }

            // Size.Empty also covers cameras whose thumbnail is not built yet.
            return Size.Empty;
        }

        public void SetFirstThumbnailFocused()
        {
            if (GetDisplayedCamerasCount == 0)
                return;
            // The old focus is released before it moves, so at most one thumbnail ever has
            // IsFocused set.
            setThumbnailFocus(false);
            var firstThumbnail = _scrollPanel.GetControlAt(0).As<ICameraThumbnail>();
            _focusedCameraInfo = firstThumbnail.CameraInfo;
            setThumbnailFocus(true);
        }
        #endregion

        #region Additional implimentation of WidgetBase

        /// <summary>
        /// Hiding the widget disposes all thumbnails and raises visibility-false for each one, so
        /// they must be built again through InitCameraThumbnails.
        /// </summary>
        protected override void OnVisibleChanged()
        {
            base.OnVisibleChanged();
            if (!IsVisible)
            {
                cleanupThumbnails();
            }
        }

        #endregion

        #region Normal methods

        private void cleanupThumbnails()
        {
            setThumbnailFocus(false);
            _focusedCameraInfo = null;
            // Clearing the focus before disposing lets the old focused thumbnail release focus
            // while it still exists.
            clearThumbnailsList();
        }

        private void setConstraints()
        {
            _springLayout.SetConstraint(Edge.Right, _scrollPanel, 0, Edge.Right, this);
            _springLayout.SetConstraint(Edge.Bottom, _scrollPanel, 0, Edge.Bottom, this);
            _springLayout.SetConstraint(Edge.Left, _scrollPanel, 0, Edge.Left, this);

            // The top edge of the scroll panel is tied to the bottom edge of the button.
            _springLayout.SetConstraint(Edge.Top, _scrollPanel, 0, Edge.Bottom, _toObjectTreeButton);

            _springLayout.SetConstraint(Edge.Right, _toObjectTreeButton, 0, Edge.Right, this);
            // The button sits at the top right, 2 pixels below the widget's top edge; the scroll
            // panel fills the left, right and bottom edges beneath it.
            _springLayout.SetConstraint(Edge.Top, _toObjectTreeButton, 2, Edge.Top, this);
        }

        private void adjustViewSize()
        {
            // The widget's height adds its vertical padding and the button height to the scroll
            // panel's preferred height, which is capped by MaximumSize.
            _scrollPanel.Size = _scrollPanel.PreferredSize;
            Size = new Size(_scrollPanel.Width + Padding.Horizontal,
                _scrollPanel.Height + Padding.Vertical + _toObjectTreeButton.Height);
        }

        private ICameraThumbnail createThumbnail(ICameraInfo info, bool check)
        {
            // Only users with the privacy-video feature on the main domain get
            // PrivacyVideoShowing.Show; everyone else gets Hide.
            var cameraFrame = _controlsFactory.CreateVideoFrame("{ABC6BB22-963F-4eb4-BFA0-2D81FFDD73F0}", info.Data);
			// Only users who may see privacy video see it in full.
			cameraFrame.AllowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.FeatureAccessAllowShowPrivacyVideoInArchive)
				? PrivacyVideoShowing.Show
				: PrivacyVideoShowing.Hide;

			var thumbnail = new CameraThumbnail(string.Empty, _controlsFactory, cameraFrame, info, _controlsFactory.CreateImageButtonRenderer(), info.Caption, check, info.Favorite);
            thumbnail.ToolTipInfo.Title = StringResources.CameraSelectorView_Thumbnail_ToolTipTitle;
            thumbnail.ToolTipInfo.Text = info.Caption;
			thumbnail.Layer = LayerFactory.GetTopLayer();
		    // New thumbnails start hidden; visibility changes reported by the scroll panel drive
		    // both lazy loading and CameraThumbnailVisibilityChanged.
		    thumbnail.IsVisible = false;
            thumbnail.IsFocusable = true;

			// Every handler attached here is detached in clearThumbnailsList; add and remove any
			// new subscription in both places.
			thumbnail.Click += thumbnail_Click;
			thumbnail.MouseDoubleClick += thumbnail_MouseDoubleClick;
			thumbnail.MouseDown += thumbnail_MouseDown;
			thumbnail.MouseUp += thumbnail_MouseUp;
			thumbnail.ViewportSizeChanged += thumbnail_ViewportSizeChanged;
			thumbnail.CheckedChanging += thumbnail_CheckedChanging;
            thumbnail.CheckedChanged += thumbnail_CheckedChanged;
            thumbnail.FavoriteButtonClicked += thumbnail_FavoriteButtonClicked;

			return thumbnail;
		}

        private void thumbnail_FavoriteButtonClicked(object sender, EventArgs e)
        {
            ICameraThumbnail thumbnail = sender as ICameraThumbnail;

            if (thumbnail != null)
            {
                CallHelper.Call(FavoriteButtonClicked, this, thumbnail.CameraInfo);
            }
        }

		private void thumbnail_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			CallHelper.Call(ExpandedRequest, this);
		}

        private void thumbnail_CheckedChanging(object sender, DataEventArgs<(bool check, CancelEventArgs cancelEventArgs)> e)
		{
			ICameraThumbnail thumbnail = sender as ICameraThumbnail;

			if (thumbnail != null)
			{
				// The thumbnail's own CancelEventArgs is passed through, so a subscriber that
				// cancels it cancels the thumbnail's check change.
				CallHelper.Call(CameraCheckedChanging, this, (thumbnail.CameraInfo, e.Data.Item1, e.Data.Item2));
			}
        }

		private void thumbnail_CheckedChanged(object sender, EventArgs e)
		{
			ICameraThumbnail thumbnail = sender as ICameraThumbnail;

			if (thumbnail != null)
			{
				CallHelper.Call(CameraCheckedChanged, this, thumbnail.CameraInfo);
			}
		}

		private void thumbnail_Click(object sender, EventArgs e)
		{
			// A click, or the select hotkey, clears keyboard focus before CameraSelected is
			// raised.
			setThumbnailFocus(false);
			_focusedCameraInfo = null;

			var thumbnail = sender as ICameraThumbnail;

			if (thumbnail != null)
			{
				CallHelper.Call(CameraSelected, this, thumbnail.CameraInfo);
			}
		}

		private void thumbnail_MouseDown(object sender, ChainedMouseEventArgs chainedMouseEventArgs)
		{
			var thumbnail = sender as ICameraThumbnail;
			if (thumbnail != null)
			{
				// MouseMove is subscribed only between a press and a release or drag start, so
				// ordinary hovering costs nothing.
				thumbnail.MouseMove += thumbnail_MouseMove;
				_mouseDownPosition = chainedMouseEventArgs.Location;
			}
		}

		private void thumbnail_MouseMove(object sender, ChainedMouseEventArgs e)
		{
			int x = Math.Abs(e.Location.X - _mouseDownPosition.X);
			int y = Math.Abs(e.Location.Y - _mouseDownPosition.Y);

			// For example, with a 4x4 drag size, moving from (10,10) to (13,14) gives x=3 and y=4,
			// and y reaches the threshold. The handler then unsubscribes so CameraDragStarted
			// fires once per press.
			if ((x >= _dragSize.Width) || (y >= _dragSize.Height))
			{
				ICameraThumbnail thumbnail = sender as ICameraThumbnail;
				if (thumbnail != null)
				{
					thumbnail.MouseMove -= thumbnail_MouseMove;
					CallHelper.Call(CameraDragStarted, this, thumbnail.CameraInfo);
				}
			}
		}

		private void thumbnail_MouseUp(object sender, ChainedMouseEventArgs e)
		{
			var thumbnail = sender as ICameraThumbnail;
			if (thumbnail != null)
			{
				thumbnail.MouseMove -= thumbnail_MouseMove;
			}
		}

		private void thumbnail_ViewportSizeChanged(object sender, ViewportSizeChangedEventArgs e)
		{
            // A new args object is raised with this view as sender, carrying the same viewport id
            // and size.
            CallHelper.Call(ViewportSizeChanged, this, new ViewportSizeChangedEventArgs(e.ViewportId, e.NewSize));
		}

		private void clearThumbnailsList()
		{
			foreach (var thumbnail in _cameraThumbnailDictionary.Values.Where(v => v != null))
			{
				thumbnail.Click -= thumbnail_Click;
                thumbnail.MouseDoubleClick -= thumbnail_MouseDoubleClick;
				thumbnail.MouseDown -= thumbnail_MouseDown;
				thumbnail.MouseUp -= thumbnail_MouseUp;
				thumbnail.ViewportSizeChanged -= thumbnail_ViewportSizeChanged;
				thumbnail.CheckedChanging -= thumbnail_CheckedChanging;
                thumbnail.CheckedChanged -= thumbnail_CheckedChanged;
                thumbnail.FavoriteButtonClicked -= thumbnail_FavoriteButtonClicked;
                // Subscribers are told that every built thumbnail is going away, so they can stop
                // work tied to cameras that are no longer shown.
                onCameraThumbnailVisibilityChanged(thumbnail.CameraInfo, false);
                thumbnail.Dispose();
			}
            _scrollPanel.RemoveAndDisposeAll();
            // Clearing the keys as well means a later addNextThumbnails has nothing to build until
            // InitCameraThumbnails fills the dictionary again.
            _cameraThumbnailDictionary.Clear();
        }

        private void scrollPanel_ControlVisibilityChanged(object sender, DataEventArgs<IEnumerable<IGraphicControl>> e)
        {
            e.Data.OfType<ICameraThumbnail>().ForEach(thumbnail =>
            {
                // Lazy initialization.
                if (thumbnail.IsVisible && _scrollPanel.ScrollableControls.IndexOf(thumbnail) == _scrollPanel.Count - 1)
                {
                    addNextThumbnails(NEXT_THUNBNAIL_COUNT);
                }
                onCameraThumbnailVisibilityChanged(thumbnail.CameraInfo, thumbnail.IsVisible);
            });
        }

        private void onCameraThumbnailVisibilityChanged(ICameraInfo cameraInfo, bool isVisible)
        {
            CallHelper.Call(CameraThumbnailVisibilityChanged, this, cameraInfo, isVisible);
        }

        private void scrollPanel_SkinApplied(object sender, EventArgs e)
        {
            // For example, a ControlSize height of 100 and a vertical padding of 10 give a maximum
            // height of 4 * 100 + 10 = 410. The width is left unbounded.
            var height = _scrollPanel.ControlSize.Height * MAX_THUMBNAIL_ROWS + _scrollPanel.Padding.Vertical;
            _scrollPanel.MaximumSize = new Size(int.MaxValue, height);
        }

        private ICameraThumbnail getFocusedThumbnail()
        {
            if (_focusedCameraInfo == null)
                return null;
            var oldFocusedThumbnail = _cameraThumbnailDictionary[_focusedCameraInfo];
            return oldFocusedThumbnail;
        }

        private void setThumbnailFocus(bool isFocused)
        {
            // Does nothing when no camera is focused or its thumbnail is not built.
            if (_focusedCameraInfo == null)
                return;
            ICameraThumbnail oldFocusedThumbnail;
            if (_cameraThumbnailDictionary.TryGetValue(_focusedCameraInfo, out oldFocusedThumbnail) &&
                oldFocusedThumbnail != null)
            {
                if (isFocused)
                {
                    oldFocusedThumbnail.RequestFocus();
                    // Gaining focus also scrolls the thumbnail into view.
                    _scrollPanel.ScrollToElement(oldFocusedThumbnail, true);
                }
                else
                    oldFocusedThumbnail.ReleaseFocus();
                oldFocusedThumbnail.IsFocused = isFocused;
            }
        }

        #endregion

        #region Global hotkeys
        private void subscribeToGlobalEvents()
        {
            var hotkeys = ServiceLocator.GetInstance<IHotKeysInputManager>();
            hotkeys.CommandExecuteRequest += hotkeys_CommandExecuteRequest;
        }

        private void hotkeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Hotkeys are ignored while the thumbnail panel is hidden or empty.
            if (!_scrollPanel.IsVisible || GetDisplayedCamerasCount == 0)
                return;

            if (dataEventArgs.Command is NavigateLeft)
                processNavigateLeft();
            else if (dataEventArgs.Command is NavigateRight)
                processNavigateRight();
            else if (dataEventArgs.Command is SelectGlobal)
                processSelectGlobal();
		}

        private void processSelectGlobal()
        {
            if (_focusedCameraInfo == null)
                return;

            var thumbnail = getFocusedThumbnail();
            if (thumbnail == null)
                return;
            // Uses the same path as a mouse click, so focus is cleared and CameraSelected is
            // raised. The event args are null because the handler does not read them.
            thumbnail_Click(thumbnail, null);
        }

        private void processNavigateRight()
        {
            if (_focusedCameraInfo == null)
            {
                SetFirstThumbnailFocused();
                return;
            }
            // Moving right from the last built thumbnail wraps round to the first one.
            var last = (_scrollPanel.ScrollableControls.Last().As<ICameraThumbnail>()).CameraInfo;
            if (last.Equals(_focusedCameraInfo))
            {
                SetFirstThumbnailFocused();
                return;
            }

            setThumbnailFocus(false);
            var thumbnail = getFocusedThumbnail();
            var thumbnailIndex = _scrollPanel.ScrollableControls.IndexOf(thumbnail);
            var next = _scrollPanel.GetControlAt(thumbnailIndex + 1).As<ICameraThumbnail>();
            if (next != null)
                _focusedCameraInfo = next.CameraInfo;
            setThumbnailFocus(true);
        }

        private void addNextThumbnails(int count)
        {
            // Stops when every camera already has a thumbnail in the scroll panel.
            if (_cameraThumbnailDictionary.Count == GetDisplayedCamerasCount)
                return;

            IList<IGraphicControl> addList = new List<IGraphicControl>();
            // Relies on the scroll panel holding exactly the first Count cameras in key order, so
            // Skip gives the first camera not yet built. The keys are copied with ToList so the
            // dictionary is not written to while its keys are being enumerated.
            foreach (var info in _cameraThumbnailDictionary.Keys.Skip(_scrollPanel.Count).Take(count).ToList())
            {
                var thumbnail = createThumbnail(info, _check);
                _cameraThumbnailDictionary[info] = thumbnail;
                addList.Add(thumbnail);
            }
            _scrollPanel.AddRange(addList);
            // The layout is refreshed because the new thumbnails change the scroll panel's
            // content.
            this.InvalidateLayout();
        }

        private void processNavigateLeft()
        {
            if (GetDisplayedCamerasCount == 0)
                return;

            var thumbnail = getFocusedThumbnail();

            if (thumbnail == null)
            {
                SetFirstThumbnailFocused();
                return;
            }

            var first = (_scrollPanel.GetControlAt(0).As<ICameraThumbnail>()).CameraInfo;

            // Unlike moving right, moving left stops at the first thumbnail instead of wrapping
            // round.
            if (first.Equals(thumbnail.CameraInfo))
                return;

            setThumbnailFocus(false);

            var thumbnailIndex = _scrollPanel.ScrollableControls.IndexOf(thumbnail);
            var previous = _scrollPanel.GetControlAt(thumbnailIndex-1).As<ICameraThumbnail>();
            if (previous != null)
                _focusedCameraInfo = previous.CameraInfo;
            setThumbnailFocus(true);
        }
        #endregion
    }
}
