/*
 * Builds one video channel cell as a widget that stacks a monitor video frame and an overlay of
 * channel elements (buttons, export area editor, equipment view, optional primitive editor), all
 * placed by a SpringLayout. Whenever the size, alignment or zoom changes, it recomputes its
 * padding and the drawing-area offset so the video sits centred or letterboxed inside the cell.
 * The constructor fixes the wiring order: options first, then video frame, then elements, then the
 * zoom controller, and only then the export area controller. Screen scaling from the hosting
 * monitor form feeds VideoSize, and a root-pane hook paints a border around the camera button over
 * the video.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls.CustomUIA;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.BusinessLayer.Utility;
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    /// <summary>
    /// Implements IVideoChannelView on top of SelectableWidget; selection and status visuals are
    /// forwarded to the video frame rather than drawn by the widget itself.
    /// </summary>
    public class VideoChannelView: SelectableWidget, IVideoChannelView
    {
        public VideoChannelView(IGraphicControlsFactory controlsFactory, IVideoChannelViewRenderer renderer, IMonitorVideoFrame videoFrame,
            IVideoChannelElementsPresenter elementsPresenter, IContextMenu contextMenu): base(renderer, controlsFactory.LayerFactory)
        {
            // Read before the video frame is set up, because setConstraintsForVideoFrame and
            // calculatePadding consult these options.
            _uiOptions = DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().MainConfigurationManager.UIOptions;
            Padding = new Padding(1, 1, 1, 1);
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
            _screenScaleSubscription = new SerialDisposable();

            _layoutManager = new SpringLayout();
            Layout = _layoutManager;

            // While this runs, ZoomController is still null, so the updatePaddings calls made here
            // return without touching Padding.
            initializeVideoFrame(videoFrame);
            initializeElements(elementsPresenter);

            // Setting Alignment updates Elements, so this must come after initializeElements; if
            // the value differs from the current one, it also recomputes constraints.
            Alignment = LinkedAlignment.None;

            ContextMenu = contextMenu;

            // Once ZoomController is assigned, later updatePaddings calls start doing real work.
            ZoomController = new ZoomController(this);

            setRenderingLayersForView();

            Elements.View.ExportAreaEditor.DrawingArea = VideoFrame.DrawingArea;
            // Needs both Elements.View and ZoomController, so it has to stay last.
            ExportAreaController = new ExportAreaController(Elements.View, ZoomController, controlsFactory);
        }

        public const int CELL_BORDER_SIZE = 2;

        private readonly SpringLayout _layoutManager;
        private readonly IGraphicControlsFactory _controlsFactory;
        private readonly IVideoChannelViewRenderer _renderer;
        private IMonitorVideoFrame _videoFrame;

        private IPrimitiveView _primitiveEditor;

        private LinkedAlignment _linkedAlignment;
        private int _topIndent;

        public bool IsAnyAround
        {
            get
            {
                // Returns false when the neighbour lists were never assigned; otherwise true if
                // any of the four directions lists at least one channel.
                if (LeftChannels == null)
                {
                    return false;
                }
                return LeftChannels.Any() || RightChannels.Any() || TopChannels.Any() || BottomChannels.Any();
            }
        }

        public LinkedAlignment Alignment
        {
            get => _linkedAlignment;
            set
            {
                // Skipping equal values avoids redundant padding and constraint recomputation.
                if (_linkedAlignment == value)
                {
                    return;
                }
                _linkedAlignment = value;
                // The presenter gets the alignment and the neighbour flag before paddings are
                // recomputed, since the default padding branch depends on Alignment.
                Elements.Alignment = value;
                Elements.IsAnyAround = IsAnyAround;
                updatePaddings();
                setConstraintsForVideoFrame();
            }
        }

        public int LinkedMessageBoard { get; set; }

        public IEnumerable<int> LeftChannels { get; set; }
        
        public IEnumerable<int> RightChannels { get; set; }
        
        public IEnumerable<int> TopChannels { get; set; }
        
        public IEnumerable<int> BottomChannels { get; set; }

        public bool IsAlarmMode { get; set; }

        public bool IsImmersion { get; set; }

        public bool IsSearching { get; set; }

        public int ChannelId { get; set; }

        public IMonitorVideoFrame VideoFrame => _videoFrame;

        /// <summary>
        /// Delegates to the video frame so the status border is drawn around the video, not the
        /// whole cell.
        /// </summary>
        public override StatusBorder StatusBorder
        {
            get => _videoFrame.StatusBorder;
            set => _videoFrame.StatusBorder = value;
        }

        public override IControlSelectionStyle SelectionStyle
        {
            get => _videoFrame.SelectionStyle;
            set => _videoFrame.SelectionStyle = value;
        }

        public Size VideoSize { get; private set; }

        public IContextMenu ContextMenu { get; }

        public IVideoChannelElementsPresenter Elements { get; private set; }

        public IVideoChannelStyle Style { get; set; }

        public IPrimitiveView PrimitiveEditor
        {
            // A non-null editor is added as a child only while the elements overlay is hidden;
            // null restores the overlay's visibility.
            set
            {
                if (!Elements.View.IsVisible && value != null)
                {
                    addPrimitiveEditor(value);
                }

                Elements.View.PrimitiveEditor = value;

                if (value == null)
                {
                    Elements.View.IsVisible = true;
                    return;
                }

                // Shares the video frame's drawing area so the editor maps coordinates the same
                // way as the video, then prompts the digital zoom presenter to report size and
                // position so the editor matches the current zoom.
                value.DrawingArea = VideoFrame.DrawingArea;
                VideoFrame.DigitalZoomPresenter.NotifyAboutSizeAndPosition();
            }
        }

        public override bool ContainsPoint(Point point)
        {
            // Passes only if the point is inside the widget and also inside the elements overlay
            // after conversion to this widget's client coordinates.
            if (base.ContainsPoint(point))
            {
                var ownerRelativePoint = ParentPointToClient(point);
                return Elements.View.Bounds.Contains(ownerRelativePoint);
            }
            return false;
        }

        public override void Dispose()
        {
            // Unsubscribing dereferences Elements.View, so it runs before Elements is disposed.
            unsubscribeFromElementsView();
            unsubscribesFromVideoFrame();
            Elements?.Dispose();
            // After this, SetRootPaneForControls sees IsDisposed and no longer subscribes.
            _screenScaleSubscription.Dispose();

            base.Dispose();
        }

        public float CurrentAspectRatio => _videoFrame.GetAspectRatio(true);

        public IZoomController ZoomController { get; }
        public IExportAreaController ExportAreaController { get; }

        public void UpdatePaddings() => updatePaddings();

        public Point ExportDialogLocation
        {
            get
            {
                // Returns the export start button's bottom-right corner, since Point(Size) is
                // (Width, Height) in the button's client space, converted to root coordinates.
                var exportButton = Elements.View.ExportStart;

                return exportButton.ClientPointToRoot(new Point(exportButton.Size));
            }
        }

        protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs e)
        {
            // Narrowing only: if the base class rejects the drop, it stays rejected; otherwise
            // only the listed data types are accepted.
            base.OnQueryDropAcceptance(e);

            if (!e.IsDropAcceptable)
            {
                return;
            }

            var data = e.Data;

            if (data is ICameraAdapter || data is ISelectableControl || data is BoardType || data is IHost || data is IRootContainer || data is IFolder || data is List<ICameraAdapter>)
            {
                e.IsDropAcceptable = true;
            }
            else
            {
                e.IsDropAcceptable = false;
            }
        }

        #region [ Event handlers ]

        protected override void OnSizeChanged()
        {
            base.OnSizeChanged();
            updatePaddings();
        }

        protected override void OnClientSizeChanged()
        {
            // Scales the client size by the monitor's screen scale, truncating; e.g. 400x300 at
            // 1.5 gives 600x450. Without a scale the client size is used as is.
            VideoSize = _screenScale is not null ? new Size((int)(ClientSize.Width * _screenScale.Value), (int)(ClientSize.Height * _screenScale.Value)) : ClientSize;
            base.OnClientSizeChanged();
        }

        protected override void SubscribeRootPane()
        {
            if (RootPane != null)
            {
                RootPane.LayerBeforeDraw += rootPane_LayerBeforeDraw;
            }
        }

        protected override void UnsubscribeRootPane()
        {
            if (RootPane != null)
            {
                RootPane.LayerBeforeDraw -= rootPane_LayerBeforeDraw;
            }
        }

        protected override void OnParentChanged(IWidget e)
        {
            base.OnParentChanged(e);
            // Only switches animation on when the widget is attached and the frame is visible; it
            // never switches it off here.
            if (Parent != null && _videoFrame.IsVisible)
            {
                _videoFrame.IsAnimationActive = true;
            }
        }

        #endregion

        public override void SetRootPaneForControls(IBaseRootPane rootPane)
        {
            base.SetRootPaneForControls(rootPane);

            // Skips after Dispose so a disposed SerialDisposable is not reassigned.
            if (rootPane == null || _screenScaleSubscription.IsDisposed)
            {
                return;
            }

            try
            {
                // If the form is not an IMonitorForm, monitor is null and the next line throws
                // into the catch below, leaving the previous scale in place.
                var monitor = rootPane.PeerContainer.FindForm() as IMonitorForm;
                _screenScale = monitor.ScreenScale;
                // Assigning to the SerialDisposable releases the previous root pane's
                // subscription. BehaviorSubject replays its current value to new subscribers, so
                // VideoSize is recomputed right after subscribing and again on each scale change.
                _screenScaleSubscription.Disposable = _screenScale.ObserveOnMain().Subscribe(_ =>
                {
                    OnClientSizeChanged();
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t get screen scaling");
            }
        }

        private void setRenderingLayersForView()
        {
            var graphicLayerFactory = _controlsFactory.LayerFactory;
            // The elements overlay draws on the video elements layer, separately from the video
            // layer given to the frame.
            Elements.View.Layer = graphicLayerFactory.GetVideoElementsLayer();
        }

        private void setConstraintsForVideoFrame()
        {
            // Reserves a 20 px strip above the video unless buttons dock on top or the cell is
            // linked on its top side; the same indent is subtracted wherever heights are
            // corrected.
            _topIndent = _uiOptions.VideoFrameButtonDock == VideoFrameButtonDockStyle.Top || (Alignment & LinkedAlignment.Top) == LinkedAlignment.Top ? 0 : 20;

            _layoutManager.SetConstraint(Edge.Top, VideoFrame, _topIndent, Edge.Top, this);
            _layoutManager.SetConstraint(Edge.Left, VideoFrame, 0, Edge.Left, this);
            _layoutManager.SetConstraint(Edge.Bottom, VideoFrame, 0, Edge.Bottom, this);
            _layoutManager.SetConstraint(Edge.Right, VideoFrame, 0, Edge.Right, this);
        }
        
        /// <summary>
        /// Height minus the top indent, clamped at 0; e.g. a height of 15 with indent 20 gives 0.
        /// </summary>
        public Size VideoFrameClientSize => correctSize(ClientSize);

        public Size VideoFrameBoundsSize => correctSize(Bounds.Size);

        private Size correctSize(Size size)
        {
            return new Size(size.Width, Math.Max(0, size.Height - _topIndent));
        }

        private void initializeVideoFrame(IMonitorVideoFrame videoFrame)
        {
            _videoFrame = Guard.ArgumentNotNull(videoFrame, nameof(videoFrame));
            _videoFrame.Layer = _controlsFactory.LayerFactory.GetVideoLayer();

            // Privacy-protected video is allowed or blocked once, at construction, based on the
            // current user's feature access.
            _videoFrame.AllowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.MessageboardViewPrivacyProtectedCamera)
                ? PrivacyVideoShowing.ShowAlways : PrivacyVideoShowing.ShowNever;
            
            subscribesToVideoFrame();
            
            setConstraintsForVideoFrame();
            Controls.Add(_videoFrame);
            updatePaddings();
        }

        private void videoFrame_VideoSourceSizeChanged(object sender, EventArgs e)
        {
            updatePaddings();
        }

        private void videoFrame_ArchiveRecordStatusChanged(object sender, EventArgs e)
        {
            // Shows the transparency frame when the archive record is missing or access to it is
            // restricted.
            Elements.View.ActivateTransparencyFrame(_videoFrame.IsArchiveRecordAbsent || _videoFrame.IsAccessToArchiveRecordRestricted);
        }

        private void setConstraintsForElements()
        {
            // Unlike the video frame, the overlay fills the whole cell, including the top indent
            // strip.
            _layoutManager.SetConstraint(Edge.Top, Elements.View, 0, Edge.Top, this);
            _layoutManager.SetConstraint(Edge.Left, Elements.View, 0, Edge.Left, this);
            _layoutManager.SetConstraint(Edge.Right, Elements.View, 0, Edge.Right, this);
            _layoutManager.SetConstraint(Edge.Bottom, Elements.View, 0, Edge.Bottom, this);
        }

        private void initializeElements(IVideoChannelElementsPresenter elementsPresenter)
        {
            Elements = elementsPresenter;
            setConstraintsForElements();
            // The equipment view uses the frame's drawing area so its overlays line up with the
            // video.
            Elements.View.EquipmentView.SetDrawingArea(VideoFrame.DrawingArea);
            Controls.Add(Elements.View);
            subscribeToElementsView();
        }

        private void subscribeToElementsView()
        {
            Elements.View.MouseDown += view_MouseDown;
            Elements.View.MouseClick += view_MouseClick;
            Elements.View.MouseDoubleClick += view_MouseDoubleClick;
            Elements.View.MouseWheel += view_MouseWheel;
        }

        private void subscribesToVideoFrame()
        {
            _videoFrame.VideoSourceSizeChanged += videoFrame_VideoSourceSizeChanged;
            _videoFrame.ArchiveRecordStatusChanged += videoFrame_ArchiveRecordStatusChanged;
        }

        private void unsubscribeFromElementsView()
        {
            Elements.View.MouseDown -= view_MouseDown;
            Elements.View.MouseClick -= view_MouseClick;
            Elements.View.MouseDoubleClick -= view_MouseDoubleClick;
            Elements.View.MouseWheel -= view_MouseWheel;
        }

        private void unsubscribesFromVideoFrame()
        {
            _videoFrame.VideoSourceSizeChanged -= videoFrame_VideoSourceSizeChanged;
            _videoFrame.ArchiveRecordStatusChanged -= videoFrame_ArchiveRecordStatusChanged;
        }

        private void updatePaddings()
        {
            // Guards calls made during construction, before ZoomController exists.
            if (ZoomController == null)
            {
                return;
            }

            // Padding is computed against the area below the top indent, matching
            // VideoFrameBoundsSize.
            var correctedBounds = new Size(Bounds.Width, Math.Max(0, Bounds.Height - _topIndent));
            Padding = calculatePadding(Padding, correctedBounds, ZoomController.ZoomedVideoSize);
        }

        private Padding calculatePadding(Padding oldPadding, Size source, Size digitalZoom)
        {
            // An empty source or zoomed size keeps the current padding and leaves offsets
            // untouched.
            if (source == Size.Empty || digitalZoom == Size.Empty)
            {
                return oldPadding;
            }

            Padding resultPadding;

            // Letterbox mode: the free space is split evenly on each axis, at least 1 px per side.
            // E.g. source 800x600, zoomed 800x450 gives compression 0 and 150, so padding (1, 75,
            // 1, 75). Offsets are reset to zero, and calculateVideoOffset is not called on this
            // path.
            if (_uiOptions.AdjustVideoFrameBorder && VideoFrame.DrawingArea.KeepAspectRatio && Alignment == LinkedAlignment.None)
            {
                var compressionWidth = (digitalZoom.Width < source.Width) ? source.Width - digitalZoom.Width : 0;
                var compressionHeight = (digitalZoom.Height < source.Height) ? source.Height - digitalZoom.Height : 0;
                VideoFrame.DrawingArea.SetOffset(0, 0);
                VideoFrame.OverlayTextDrawingArea.SetOffset(0, 0);

                return new Padding(
                    Math.Max((int) Math.Round((double) compressionWidth / 2), 1),
                    Math.Max((int) Math.Round((double) compressionHeight / 2), 1),
                    Math.Max((int) Math.Round((double) compressionWidth / 2), 1),
                    Math.Max((int) Math.Round((double) compressionHeight / 2), 1)
                    );
            }
            
            if (IsSearching)
            {
                // Search keeps left/top and pushes the video to the top-left: e.g. source 800x600,
                // zoomed 640x480 gives right 160+2=162 and bottom 120.
                resultPadding = new Padding(oldPadding.Left, oldPadding.Top, Math.Max(0, source.Width - digitalZoom.Width) + 2, Math.Max(0, source.Height - digitalZoom.Height));
            }
            else if (IsImmersion)
            {
                if (IsVisible && VideoFrame.Panomorph.IsPanomorphModeActive)
                {
                    // Panomorph immersion uses the same even split as letterbox mode, again with a
                    // 1 px minimum.
                    var compressionWidth = (digitalZoom.Width < source.Width) ? source.Width - digitalZoom.Width : 0;
                    var compressionHeight = (digitalZoom.Height < source.Height) ? source.Height - digitalZoom.Height : 0;

                    resultPadding = new Padding(
                        Math.Max((int)Math.Round((double)compressionWidth / 2), 1),
                        Math.Max((int)Math.Round((double)compressionHeight / 2), 1),
                        Math.Max((int)Math.Round((double)compressionWidth / 2), 1),
                        Math.Max((int)Math.Round((double)compressionHeight / 2), 1)
                        );
                }
                else
                {
                    // Unzoomed width centred horizontally plus 2; e.g. source 800, zoomed 1200 at
                    // zoom value 2 gives 600, then (800-600)/2+2 = 102 on both sides.
                    var width = centerAxis(source.Width, (int)(digitalZoom.Width / ZoomController.CurrentZoomValue)) + 2;
                    resultPadding = new Padding(width, oldPadding.Top, width, oldPadding.Bottom);
                }
            }
            else
            {
                // Default: a 1 px border on each side not linked to a neighbouring channel, 0 on
                // linked sides so adjacent cells meet.
                resultPadding = new Padding(
                    (Alignment & LinkedAlignment.Left) != LinkedAlignment.Left ? 1 : 0,
                    (Alignment & LinkedAlignment.Top) != LinkedAlignment.Top ? 1 : 0,
                    (Alignment & LinkedAlignment.Right) != LinkedAlignment.Right ? 1 : 0,
                    (Alignment & LinkedAlignment.Bottom) != LinkedAlignment.Bottom ? 1 : 0
                );
            }

            calculateVideoOffset(source, digitalZoom);

            return resultPadding;
        }

        private void calculateVideoOffset(Size source, Size digitalZoom)
        {
            int horizontalOffset, verticalOffset;
            // Search and immersion leave positioning to the padding, so the drawing areas get no
            // offset.
            if (IsSearching || IsImmersion)
            {
                horizontalOffset = 0;
                verticalOffset = 0;
            }
            else if (digitalZoom.Width > source.Width || digitalZoom.Height > source.Height)
            {
                // When the zoomed video overflows on either axis, only axes where it still fits
                // are centred; e.g. source 800x600, zoomed 1000x500 gives offset (0, 50).
                horizontalOffset = source.Width > digitalZoom.Width ? centerAxis(source.Width, digitalZoom.Width) : 0;
                verticalOffset = source.Height > digitalZoom.Height ? centerAxis(source.Height, digitalZoom.Height) : 0;
            }
            else
            {
                // Both axes fit, so both are centred; e.g. source 800x600, zoomed 640x480 gives
                // (80, 60).
                horizontalOffset = centerAxis(source.Width, digitalZoom.Width);
                verticalOffset = centerAxis(source.Height, digitalZoom.Height);
            }

            VideoFrame.DrawingArea.SetOffset(horizontalOffset, verticalOffset);
            VideoFrame.OverlayTextDrawingArea.SetOffset(horizontalOffset, verticalOffset);

            // Keeps the export area editor aligned with the frame's current bounds after every
            // offset update.
            Elements.View.ExportAreaEditor.SetBounds(VideoFrame.Location.X, VideoFrame.Location.Y, VideoFrame.Width, VideoFrame.Height);
        }

        private int centerAxis(int higher, int lower)
        {
            // Integer division truncates, so an odd gap loses half a pixel: (801-640)/2 = 80.
            return (higher - lower) / 2;
        }

        private void view_MouseClick(object sender, ChainedMouseEventArgs e)
        {
            // Overlay mouse events are re-raised as this widget's own, so handlers on the channel
            // view see clicks on the overlay.
            OnMouseClick(e);
        }

        private void view_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            OnMouseDown(e);
        }

        private void view_MouseDoubleClick(object sender, ChainedMouseEventArgs e)
        {
            OnMouseDoubleClick(e);
        }

        private void view_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            // The wheel only pulls focus to this channel; the event itself is not re-raised.
            if (!ContainsFocus)
            {
                RequestFocus();
            }
        }

        private void rootPane_LayerBeforeDraw(object sender, DataEventArgs<GraphicLayerType> e)
        {
            // This draws only during the pass over the video (VideoElementsLayer), so the border around the camera
            // button is painted on top of the video.
            if (e.Data != GraphicLayerType.VideoElementsLayer || !IsVisible || _videoFrame == null)
            {
                return;
            }

            // The border is only needed when the buttons are docked on top of the video.
            if (Elements?.View?.ButtonDockStyle != VideoFrameButtonDockStyle.Top)
            {
                return;
            }

            var color = _videoFrame.GetBorderColor();
            var width = _videoFrame.BorderedStyle.BorderWidth;

            // Nothing is drawn when the frame reports no border color or a width below 1.
            if (color.IsEmpty || width < 1)
            {
                return;
            }

            var cameraButton = Elements?.View?.CameraButton;
            // A hovered button is skipped, leaving its own hover appearance undrawn over.
            if (cameraButton == null || !cameraButton.IsVisible || cameraButton.IsHovered)
            {
                return;
            }

            // Converts the button's location from its parent's client space to root-pane
            // coordinates, which the renderer draws in.
            var leftTop = cameraButton.Parent.ClientPointToAnsector(cameraButton.Location, GetRootPane());
            leftTop = new Point(leftTop.X, leftTop.Y);
            var rightBottom = new Point(leftTop.X + cameraButton.Width, leftTop.Y + cameraButton.Height);

            _renderer.DrawRectangleBorder(width, leftTop, rightBottom, color);
        }

        private void addPrimitiveEditor(IPrimitiveView primitiveEditor)
        {
            // Adding the same editor again would duplicate it in Controls, so a second call is
            // ignored.
            if (Controls.Contains(primitiveEditor))
            {
                return;
            }

            // The editor draws on this widget's layer, not the video or elements layer.
            primitiveEditor.Layer = Layer;
            Controls.Add(primitiveEditor);
            _primitiveEditor = primitiveEditor;

            setPrimitiveEditorConstraints();
        }

        private void setPrimitiveEditorConstraints()
        {
            // Clears any earlier constraints before the editor is stretched over the whole cell.
            _layoutManager.RemoveLayoutControl(_primitiveEditor);
            _layoutManager.SetConstraint(Edge.Right, _primitiveEditor, 0, Edge.Right, this);
            _layoutManager.SetConstraint(Edge.Top, _primitiveEditor, 0, Edge.Top, this);
            _layoutManager.SetConstraint(Edge.Bottom, _primitiveEditor, 0, Edge.Bottom, this);
            _layoutManager.SetConstraint(Edge.Left, _primitiveEditor, 0, Edge.Left, this);
        }

        protected override FragmentProvider UIAProviderFabric()
        {
            return new VideoChannelView_UIAProvider(this);
        }

        /// <summary>
        /// Screen readers announce the channel by the camera display name from the presenter.
        /// </summary>
        public override string UIAName => Elements.CameraDisplayNameText;

        public override bool CanFocus
        {
            get
            {
                // The grandparent is checked for a monitor view; while that monitor's zoom is
                // active, no channel inside it can take focus.
                var parent = Parent?.Parent as IVideoMonitorView;

                return parent == null ? base.CanFocus : (base.CanFocus && !parent.MonitorZoomController.ZoomActive);
            }
        }

        private readonly IUIOptions _uiOptions;

        /// <summary>
        /// Stays null until a monitor form supplies its scale; OnClientSizeChanged then falls back
        /// to the unscaled client size.
        /// </summary>
        private BehaviorSubject<double> _screenScale;
        /// <summary>
        /// Holds at most one scale subscription at a time, replaced whenever a new root pane is
        /// set.
        /// </summary>
        private SerialDisposable _screenScaleSubscription;
    }
}
