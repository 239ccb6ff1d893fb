namespace DRAREREX.Application.Common.Controllers
{
    using DRAREREX.Framework.UI.Contracts.Factories;
    using DRAREREX.Framework.UI.Contracts.TopPanel;
    using DRAREREX.System.Video.Contracts.Controls.Monitor;

    /// <summary>
    /// The older call shape (the root-level TopPanelExtender): the panel over the video monitor view, with the
    /// layer factory, animation time and hide delay of the older controller. This one draws on the panel's own
    /// layer and slides at its own pace, so only the view and the animation flag are taken.
    /// </summary>
    public sealed partial class TopPanelController
    {
        public TopPanelController(IVideoMonitorView videoMonitorView, IGraphicControlLayerFactory layerFactory, ITopPanel topPanel,
            bool enableAnimation, int animationTime, int hideDelay)
            : this(videoMonitorView, topPanel, enableAnimation)
        {
        }
    }
}
