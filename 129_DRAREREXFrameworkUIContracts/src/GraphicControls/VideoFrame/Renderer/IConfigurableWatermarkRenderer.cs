/*
 * Watermark renderer that also takes render parameters and a display text through two setters.
 */
using Norvivio.Bl.Watermarks;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    public interface IConfigurableWatermarkRenderer : IWatermarkRenderer
    {
        void SetRenderParams(WatermarkRenderParams renderParams);

        void SetDisplayText(string text);
    }
}
