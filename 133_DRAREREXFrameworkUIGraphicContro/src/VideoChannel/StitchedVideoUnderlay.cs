/*
 * Hosts a stitched video view and centres it in the client area at the stitching model's aspect
 * ratio. While the model is being edited and is valid, it lays a crop overlay over the view. The
 * constructor creates the `VideoStitching` model first, then the view that is built from it, and
 * finally subscribes to its events. Status changes add, replace or remove the crop. Completed
 * initialization sets the border width and raises `ContentReceivedChanged`. Layout initializes an
 * invalidated model on demand, and the border is drawn in the non-client pass only once the model
 * is initialized.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    using global::System;
    using global::System.Drawing;
    using global::System.Linq;
    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
    using DRAREREX.Framework.UI.Contracts.LayoutManager;
    using DRAREREX.Framework.UI.GraphicControls.VideoFrame;
    using DRAREREX.Framework.UI.Layouts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.Utility.CustomUIA;

    public class StitchedVideoUnderlay : Widget.Widget, IStitchedVideoUnderlay
    {
        private readonly IGraphicControlsFactory _factory;
        private readonly IStitchedVideoUnderlayRenderer _renderer;
        private readonly IStitchedVideoView _stitchedVideoView;
        private readonly SpringLayout _springLayout;
        private IStitchedVideoCrop _stitchedVideoCrop;
        /// <summary>
        /// Starts at 1 and sets the initial `Padding`. It is replaced by the first video frame's
        /// left padding when initialization completes, and `OnNcDraw` passes it to the renderer.
        /// </summary>
        private int _borderWidth = 1;

        public StitchedVideoUnderlay(IStitchedVideoUnderlayRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            this._renderer = renderer;
            _factory = factory;
            // Created before the view because `CreateStitchedVideoView` takes this instance.
            VideoStitching = new VideoStitching(this, factory);
            Layer = LayerFactory.GetVideoLayer();

            _springLayout = new SpringLayout();
            Layout = _springLayout;
            Padding = new global::System.Windows.Forms.Padding(_borderWidth);

            _stitchedVideoView = factory.CreateStitchedVideoView(VideoStitching);
            Controls.Add(_stitchedVideoView);

            VideoStitching.InitializationCompleted += videoStitching_InitializationCompleted;
            VideoStitching.StitchingStatusChanged += videoStitching_StitchingStatusChanged;
        }

        protected override void OnLocationChanged()
        {
            base.OnLocationChanged();
            // The crop exists only while editing, so it may be null here.
            _stitchedVideoCrop?.RecalculateLocationOfHotspots();
        }

        protected override void OnLayoutValidated()
        {
            base.OnLayoutValidated();
            _stitchedVideoCrop?.RecalculateLocationOfHotspots();
        }

        /// <summary>
        /// The crop overlay exists only while editing a valid model. Entering that state again
        /// replaces any earlier crop with a fresh one.
        /// </summary>
        private void videoStitching_StitchingStatusChanged(object sender, EventArgs e)
        {
            if (VideoStitching.IsEditing && !VideoStitching.IsInvalidated)
            {
                // Before the new crop is created, the old one is taken out of the spring layout's
                // constraints and the control collection, then disposed.
                if (_stitchedVideoCrop != null)
                {
                    _springLayout.RemoveLayoutControl(_stitchedVideoCrop);
                    Controls.Remove(_stitchedVideoCrop);
                    _stitchedVideoCrop.Dispose();
                }

                _stitchedVideoCrop = _factory.CreateStitchedVideoCrop(_stitchedVideoView);
                Controls.Add(_stitchedVideoCrop);
                // These four zero-offset constraints pin each crop edge to the same edge of the
                // view, so the crop always covers the view exactly.
                _springLayout.SetConstraint(Edge.Left, _stitchedVideoCrop, 0, Edge.Left, _stitchedVideoView);
                _springLayout.SetConstraint(Edge.Top, _stitchedVideoCrop, 0, Edge.Top, _stitchedVideoView);
                _springLayout.SetConstraint(Edge.Right, _stitchedVideoCrop, 0, Edge.Right, _stitchedVideoView);
                _springLayout.SetConstraint(Edge.Bottom, _stitchedVideoCrop, 0, Edge.Bottom, _stitchedVideoView);
            }
            else if (_stitchedVideoCrop != null)
            {
                _springLayout.RemoveLayoutControl(_stitchedVideoCrop);
                Controls.Remove(_stitchedVideoCrop);
                _stitchedVideoCrop.Dispose();
                _stitchedVideoCrop = null;
            }
        }

        protected override void PerformLayout()
        {
            if (VideoStitching.IsInvalidated)
            {
                VideoStitching.InitializeModel();
            }

            // `InitializeModel` can leave the model invalidated. In that case there is no aspect
            // ratio to apply, and the view fills the whole client rectangle.
            if (VideoStitching.IsInvalidated)
            {
                _stitchedVideoView.BoundsF = ClientRectangleF;
            }
            else
            {
                var padding = _stitchedVideoView.Padding.Size;
                // The view's padding is subtracted before correcting for aspect ratio and added
                // back afterwards, so the ratio applies only to the video area.
                var stitchedVideoSize = VideoHelper.CorrectVideoSize(ClientSize - padding, VideoStitching.VideoAspectRatio) + padding;
                // Centres the view. For example, a 400x300 client with a 400x227 result gives an
                // offset of (0, 36.5).
                var offset = new PointF((ClientSize.Width - stitchedVideoSize.Width) / 2f, (ClientSize.Height - stitchedVideoSize.Height) / 2f);
                _stitchedVideoView.BoundsF = new RectangleF(offset, stitchedVideoSize);
            }

            base.PerformLayout();
        }

        public Color GetBorderColor()
        {
            // The first frame supplies the colour. With no frames, `Color.Empty` is returned.
            var monitorVideoFrame = VideoStitching.VideoFrames.FirstOrDefault();
            if (monitorVideoFrame == null)
            {
                return Color.Empty;
            }

            // The frame's `BackgroundAlpha` is cast to int and becomes the alpha channel of the
            // frame's border colour.
            return Color.FromArgb((int)monitorVideoFrame.BackgroundAlpha, monitorVideoFrame.GetBorderColor());
        }

        private void videoStitching_InitializationCompleted(object sender, EventArgs e)
        {
            // `First` throws if initialization produced no frames.
            _borderWidth = VideoStitching.VideoFrames.First().Padding.Left;
            OnContentReceivedChanged();
        }

        #region Implementation of IStitchedVideoUnderlay

        public IVideoStitching VideoStitching { get; private set; }

        public IStitchedVideoView View
        {
            get
            {
                return _stitchedVideoView;
            }
        }

        public bool IsContentReceived
        {
            get
            {
                // The setter ignores assignments. Received state always mirrors whether the
                // stitching model is initialized.
                return VideoStitching.IsInitialized;
            }
            set
            {
            }
        }

        public event EventHandler ContentReceivedChanged;
        public event EventHandler ContentUpdated;

        public void ProcessContentUpdate()
        {
            this.Call(ContentUpdated);
        }

        #endregion

        public override void Dispose()
        {
            // The stitching model is disposed before the base widget is torn down.
            VideoStitching.Dispose();
            base.Dispose();
        }

        protected virtual void OnContentReceivedChanged()
        {
            this.Call(ContentReceivedChanged);
        }

        protected override void OnNcDraw(IGraphics graphics)
        {
            if (VideoStitching.IsInitialized)
            {
                // Uses the width taken from the first frame, or 1 if initialization has not set
                // it.
                _renderer.DrawBorder(this, _borderWidth);
            }
        }
    }
}
