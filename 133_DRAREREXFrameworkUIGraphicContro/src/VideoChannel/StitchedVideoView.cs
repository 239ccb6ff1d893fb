/*
 * Displays the stitched video. The widget keeps the IVideoStitching it was built with and sits on
 * the video layer from the layer factory. It hands drawing to its renderer only once the stitching
 * reports that it is initialized.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Factories;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
    public class StitchedVideoView : Widget.Widget, IStitchedVideoView
    {
        private readonly IStitchedVideoViewRenderer _renderer;

        public StitchedVideoView(IVideoStitching videoStitching, IStitchedVideoViewRenderer renderer, IGraphicControlsFactory factory)
            : base(renderer, factory.LayerFactory)
        {
            _renderer = renderer;
            VideoStitching = videoStitching;
            Layer = LayerFactory.GetVideoLayer();
        }

        public IVideoStitching VideoStitching
        {
            get;
            // Set once in the constructor; the crop widget reads it through the view.
            private set;
        }

        protected override void OnDraw(IGraphics graphics, ILayerSelector selector)
        {
            if (VideoStitching.IsInitialized)
            {
                _renderer.Draw(this);
            }
        }
    }
}
