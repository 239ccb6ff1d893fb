/*
 * Watermark renderer whose parameters and display text are set from outside. Each setter clears
 * the base texture cache when its change matters. Draw passes the stored parameters, so the legacy
 * layout is used until parameters have been set.
 */
using System.Drawing;
using Norvivio.Bl.Watermarks;
using DRAREREX.BusinessLayer.Utility.Watermarks;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class ConfigurableWatermarkRenderer : BaseWatermarkRenderer, IConfigurableWatermarkRenderer
    {
        private WatermarkRenderParams _renderParams;
        private string _displayTextOverride;

        public void SetRenderParams(WatermarkRenderParams renderParams)
        {
            WatermarkRenderParams resolvedParams = WatermarkRenderParamsHelper.Resolve(renderParams);

            // The check runs against the resolved form, so two inputs that resolve alike do not
            // clear the textures.
            if (WatermarkRenderParamsHelper.AffectsTextures(_renderParams, resolvedParams)
                || WatermarkRenderParamsHelper.AffectsDraw(_renderParams, resolvedParams))
            {
                InvalidateTextures();
            }

            _renderParams = resolvedParams;
        }

        public void SetDisplayText(string text)
        {
            string resolved = text ?? string.Empty;
            if (_displayTextOverride == resolved)
                return;

            _displayTextOverride = resolved;
            InvalidateTextures();
        }

        public override void Draw(Rectangle drawingArea, string text)
        {
            // A non-empty override replaces the caller's text; SetDisplayText(null) stores an
            // empty string, which hands control back to the caller's text.
            string t = !_displayTextOverride.IsNullOrEmpty() ? _displayTextOverride : text;
            Draw(drawingArea, t, _renderParams);
        }
    }
}
