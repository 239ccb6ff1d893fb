/*
 * Contract for a video frame that combines digital zoom and border support and exposes a touch
 * presenter.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Utility;
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface ITouchedVideoFrame : IDigitalZoomVideoFrame, IBorderedVideoFrame
    {
        ITouchedPresenter TouchedPresenter { get; }
    }
}
