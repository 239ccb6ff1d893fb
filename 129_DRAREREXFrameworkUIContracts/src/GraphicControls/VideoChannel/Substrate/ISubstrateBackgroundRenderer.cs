namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    /// <summary>
    /// Interface for component that is updating and drawing the substrarte background.
    /// </summary>
    public interface ISubstrateBackgroundRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Draws the background: border and etc.
        /// </summary>
        /// <param name="control">The control to be drawn.</param>
        /// <param name="graphics">The graphics interface that can respond to system drawing calls.</param>
        void DrawBackground(ISubstrateBackground control, IGraphics graphics);
    }
}
