using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies;

namespace DRAREREX.Framework.UI.GraphicControls.VideoFrame
{
    /// <summary>
    /// Represents digital zoom video frame.
    /// </summary>
    public class DigitalZoomVideoFrame : BorderedVideoFrame, IDigitalZoomVideoFrame
    {
        #region Private Fields

        /// <summary>
        /// Animation zoom strategy.
        /// </summary>
        private readonly AnimationZoomStrategy _animationZoomStrategy;

        /// <summary>
        /// Panomorph zoom strategy.
        /// </summary>
        private readonly IZoomFrameStrategy _panomorphZoomStrategy;

        /// <summary>
        /// Digital zoom strategy.
        /// </summary>
        private readonly IZoomFrameStrategy _digitalZoomStrategy;

        /// <summary>
        /// Digital zoom presenter.
        /// </summary>
        private readonly IVideoFrameDigitalZoomPresenter _digitalZoomPresenter = new VideoFrameDigitalZoomPresenter();
        #endregion

        #region Construct

        /// <summary>
        /// Initializes a new instance of the <see cref="DigitalZoomVideoFrame"/> class.
        /// </summary>
        /// <param name="skinId">ID of the skin for this control.</param>
        /// <param name="controlsFactory">Control factory.</param>
        /// <param name="renderer">The renderer which will be used to draw this control.</param>
        /// <param name="videoData">Video data.</param>
        public DigitalZoomVideoFrame(string skinId, IGraphicControlsFactory controlsFactory,
            IBorderedVideoFrameRenderer renderer, IVideoData videoData)
            : base(skinId, controlsFactory, renderer, videoData)
        {
            ClippingState = true;
            // The presenter is bound to this frame before the strategies that use it are built.
            _digitalZoomPresenter.Initialize(this);
            _animationZoomStrategy = new AnimationZoomStrategy(this);
            _digitalZoomStrategy = new DigitalZoomStrategy(_digitalZoomPresenter, _animationZoomStrategy);
            // The animation strategy is shared by the digital and panomorph strategies. The cast
            // holds because the field was just assigned a DigitalZoomStrategy.
            _panomorphZoomStrategy = new PanomorphZoomStrategy(Panomorph.PanomorphWrapper, _animationZoomStrategy, (DigitalZoomStrategy) _digitalZoomStrategy);
            ZoomStrategy = new UniversalZoomVideoFrameStrategy(_panomorphZoomStrategy, _digitalZoomStrategy, _animationZoomStrategy);
            // The initial strategy follows the panomorph state as it is now. The handler below
            // reacts only to later changes.
            ZoomStrategy.SetCurrentZoomStrategy(Panomorph.PanomorphWrapper.IsStarted);
            // The wrapper's event keeps a reference to this frame until Dispose removes the
            // handler.
            Panomorph.PanomorphWrapper.IsStartedChanged += panomorphWrapper_IsStartedChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the universal zoom strategy.
        /// </summary>
        public IUniversalZoomStrategy ZoomStrategy { get; private set; }

        #endregion

        /// <summary>
        /// Gets digital zoom presenter.
        /// </summary>
        public IVideoFrameDigitalZoomPresenter DigitalZoomPresenter
        {
            get { return _digitalZoomPresenter; }
        }
        /// <summary>
        /// Clears stuff.
        /// </summary>
        public override void Dispose()
        {
            // The handler is removed first, so no strategy switch can run against the strategies
            // being disposed.
            Panomorph.PanomorphWrapper.IsStartedChanged -= panomorphWrapper_IsStartedChanged;
            _animationZoomStrategy.Dispose();
            _digitalZoomPresenter.Dispose();
            base.Dispose();
        }

        /// <summary>
        /// Create the default drawing area.
        /// </summary>
        public override IVideoFrameDrawingArea CreateDefaultDrawingArea()
        {
            // The drawing area shares the frame's own presenter rather than a new one.
            var drawingArea = new DigitalZoomVideoFrameDrawingArea(this, DigitalZoomPresenter);
            return drawingArea;
        }

        private void panomorphWrapper_IsStartedChanged(object sender, global::System.EventArgs e)
        {
            ZoomStrategy.SetCurrentZoomStrategy(Panomorph.PanomorphWrapper.IsStarted);
        }
    }
}
