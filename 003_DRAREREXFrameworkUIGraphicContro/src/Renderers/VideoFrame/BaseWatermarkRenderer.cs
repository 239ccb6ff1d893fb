/*
 * Draws watermark text tiled over a drawing area, rotated about the area's centre and blended at a
 * set opacity through a small ARB fragment program. Two textures of the same text, one white and
 * one black, are built through the texture manager and cached together with the text, layout mode
 * and render parameters. Draw rebuilds them only when shouldRebuildTextures asks for it. A
 * non-null WatermarkRenderParams selects the preset layout; null selects the legacy layout of -30
 * degrees, 0.2 opacity and text followed by line breaks. Subclasses clear the cache through
 * InvalidateTextures.
 */
using System;
using System.Drawing;
using Norvivio.Bl.Watermarks;
using DRAREREX.BusinessLayer.Utility.Watermarks;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility.DependencyInjector;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    /// <summary>
    /// Base watermark renderer with OpenGL drawing logic and texture caching.
    /// <para>Thread safety: NOT thread-safe. Must be called from render thread within GL context.</para>
    /// </summary>
    public class BaseWatermarkRenderer : IWatermarkRenderer
    {
        /// <summary>
        /// Legacy-layout factors: tile padding counted in texture sizes, text height as a multiple
        /// of the header font size, and the area size and side ratio that set how many line breaks
        /// follow the text.
        /// </summary>
        private const int LEGACY_TILE_WIDTH_PADDING_MULTIPLIER = 10;
        private const int LEGACY_TILE_HEIGHT_PADDING_MULTIPLIER = 4;
        private const int LEGACY_TEXT_HEIGHT_FONT_SIZE_MULTIPLIER = 2;
        private const int LEGACY_MULTILINE_MAX_HEIGHT_MULTIPLIER = 10;
        private const int LEGACY_MIN_LINE_BREAKS = 1;
        private const int LEGACY_LINE_BREAKS_RATIO_MULTIPLIER = 2;
        /// <summary>
        /// Fragment program that samples texture unit 0 and multiplies the texel alpha by the x
        /// component of local parameter 0, which enableShader sets to the opacity.
        /// </summary>
        private const string WATERMARK_SHADER =
            @"!!ARBfp1.0
            TEMP texColor, alpha;
            MOV alpha, program.local[0];
            TEX texColor, fragment.texcoord[0], texture[0], 2D;
            MUL texColor.w, texColor.w, alpha.x;
            MOV result.color, texColor;
            END";

        private readonly Color _mainColor = Color.White;
        private readonly Color _alternativeColor = Color.Black;
        /// <summary>
        /// Resolved once, when the renderer is constructed; every watermark texture is created
        /// through it.
        /// </summary>
        private readonly ITextureManager _textureManager = ServiceLocator.GetInstanceOrDefault<ITextureManager>();
        private ShaderProgram _watermarkProgram;
        private ITexture _watermarkTexture;
        private ITexture _alternativeWatermarkTexture;

        private string _cachedText;
        private bool _cachedUsePresetLayout;
        private WatermarkRenderParams _cachedTextureParams;

        public virtual void Draw(Rectangle drawingArea, string text)
        {
            Draw(drawingArea, text, null);
        }

        /// <summary>
        /// Null or empty text draws nothing and leaves the cached textures as they are. If either
        /// texture is not initialized after the rebuild step, the call returns before touching any
        /// GL state.
        /// </summary>
        public void Draw(Rectangle drawingArea, string text, WatermarkRenderParams renderParams)
        {
            if (text.IsNullOrEmpty())
                return;

            bool usePresetLayout = renderParams != null;

            if (shouldRebuildTextures(text, usePresetLayout, renderParams))
            {
                InvalidateTextures();
                updateWatermarkTextures(text, drawingArea, renderParams, usePresetLayout);
                _cachedText = text;
                _cachedUsePresetLayout = usePresetLayout;
                _cachedTextureParams = renderParams;
            }

            if (_watermarkTexture?.IsInitialized != true || _alternativeWatermarkTexture?.IsInitialized != true)
                return;

            // Draw direction: preset angle (can be zero) or legacy -30
            float rotateAngle = usePresetLayout ? (int)renderParams.RotateAngleDeg : -30f;
            // Preset opacity is used as given. The preset angle above is truncated to whole
            // degrees, so 12.7 draws at 12.
            float opacity = usePresetLayout ? renderParams.Opacity : 0.2f;

            Rectangle rec = calculateDrawingRectangle(drawingArea, rotateAngle);

            float cameraCenterWidth = drawingArea.Left + (drawingArea.Width / 2f);
            float cameraCenterHeight = drawingArea.Top + (drawingArea.Height / 2f);

            GL.PushMatrix();
            // Source-alpha blending lets the alpha scaled by the shader make the text translucent
            // over the video.
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);
            OpenGLHelper.EnableTexture2D();
            GL.Color4(1f, 1f, 1f, 1f);

            // Translate to the area centre, rotate about Z, then translate back, so the watermark
            // turns around the middle of the drawing area rather than around the origin.
            GL.Translate(cameraCenterWidth, cameraCenterHeight, 0f);
            GL.Rotate(rotateAngle, 0f, 0f, 1f);
            GL.Translate(-cameraCenterWidth, -cameraCenterHeight, 0f);

            GL.ActiveTexture(TextureUnit.Texture0);
            setupTexture(_watermarkTexture);

            // The program is disabled in finally, so an exception while drawing still leaves
            // fixed-function rendering for whatever draws next.
            try
            {
                enableShader(opacity);
                drawWatermarkLayers(rec);
            }
            finally
            {
                _watermarkProgram?.Disable();
            }

            GL.ActiveTexture(TextureUnit.Texture0);
            // Only the matrix is restored here; the blend and texture state set above stay in
            // effect afterwards.
            GL.PopMatrix();
        }

        /// <summary>
        /// Disposes both textures and clears the cached text and parameters, which forces the next
        /// Draw to rebuild. The shader program is kept.
        /// </summary>
        protected void InvalidateTextures()
        {
            _watermarkTexture?.Dispose();
            _alternativeWatermarkTexture?.Dispose();
            _watermarkTexture = null;
            _alternativeWatermarkTexture = null;
            _cachedText = null;
            _cachedTextureParams = null;
        }

        /// <summary>
        /// A rebuild is needed when either texture is missing or uninitialized, or when the text or
        /// layout mode changed. With all of those equal, the legacy layout never rebuilds, and the
        /// preset layout rebuilds only when the helper reports that the parameter change affects
        /// textures.
        /// </summary>
        private bool shouldRebuildTextures(string text, bool usePresetLayout, WatermarkRenderParams renderParams)
        {
            if (_watermarkTexture?.IsInitialized == true
                && _alternativeWatermarkTexture?.IsInitialized == true
                && _cachedText == text
                && _cachedUsePresetLayout == usePresetLayout)
            {
                return usePresetLayout && WatermarkRenderParamsHelper.AffectsTextures(_cachedTextureParams, renderParams);
            }
            return true;
        }

        /// <summary>
        /// Grows the area to the bounding box of its rotated copy, pads it by ten texture widths
        /// and four texture heights, and centres it on the area, so the tiled quad still covers the
        /// corners after rotation. Example: 1920×1080 at -30° gives cos 0.866 and sin 0.5, a box of
        /// 2203×1896. With a 200×50 texture this becomes 4203×2096 at left -1141 and top -508.
        /// </summary>
        private Rectangle calculateDrawingRectangle(Rectangle drawingArea, float rotateAngle)
        {
            if (_watermarkTexture?.IsInitialized != true)
                return drawingArea;

            double angle = Math.Abs(rotateAngle) * Math.PI / 180;
            double cos = Math.Abs(Math.Cos(angle));
            double sin = Math.Abs(Math.Sin(angle));

            int width = (int)Math.Ceiling(cos * drawingArea.Width + sin * drawingArea.Height);
            int height = (int)Math.Ceiling(cos * drawingArea.Height + sin * drawingArea.Width);

            Size textureSize = _watermarkTexture.TextureSize;

            int watermarkWidth = width + textureSize.Width * LEGACY_TILE_WIDTH_PADDING_MULTIPLIER;
            int watermarkHeight = height + textureSize.Height * LEGACY_TILE_HEIGHT_PADDING_MULTIPLIER;

            int left = drawingArea.Left + ((drawingArea.Width - watermarkWidth) / 2);
            int top = drawingArea.Top + ((drawingArea.Height - watermarkHeight) / 2);

            return new Rectangle(left, top, watermarkWidth, watermarkHeight);
        }

        /// <summary>
        /// The program is compiled on first use, inside the GL context of a draw call, and reused
        /// afterwards; the opacity is set again on every call.
        /// </summary>
        private void enableShader(float alpha)
        {
            if (_watermarkProgram == null)
            {
                _watermarkProgram = new ShaderProgram(WATERMARK_SHADER);
            }
            _watermarkProgram.Enable();
            _watermarkProgram.SetLocalParameter(0, alpha, 0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Draws the white layer over the whole rectangle. It then draws the black layer shifted
        /// right and down by half the text image size, so the two copies interleave instead of
        /// coinciding.
        /// </summary>
        private void drawWatermarkLayers(Rectangle rec)
        {
            if (_watermarkTexture?.IsInitialized != true)
                return;

            GL.Color4(1f, 1f, 1f, 1f);
            drawTiledWithShader(_watermarkTexture, rec);

            if (_alternativeWatermarkTexture?.IsInitialized != true)
                return;

            Size textSize = _watermarkTexture.OriginalImageSize;
            Rectangle offsetRec = new Rectangle(
                rec.X + (textSize.Width / 2),
                rec.Y + (textSize.Height / 2),
                rec.Width,
                rec.Height);

            setupTexture(_alternativeWatermarkTexture);
            drawTiledWithShader(_alternativeWatermarkTexture, offsetRec);
        }

        /// <summary>
        /// Binds the texture on unit 0 and sets Repeat wrapping on both axes; the texture
        /// coordinates above 1 used in drawTiledWithShader depend on this to tile the text.
        /// </summary>
        private void setupTexture(ITexture texture)
        {
            if (texture?.IsInitialized != true)
                return;

            GL.ActiveTexture(TextureUnit.Texture0);
            texture.Bind();
            TextureTarget target = texture.TextureTarget;
            GL.TexParameter(target, TextureParameterName.TextureWrapS, (int)TextureWrapMode.Repeat);
            GL.TexParameter(target, TextureParameterName.TextureWrapT, (int)TextureWrapMode.Repeat);
        }

        /// <summary>
        /// Draws one quad whose texture coordinates count how many image widths and heights fit in
        /// bounds, so Repeat wrapping tiles the text. Example: bounds 4203 wide with a 200-pixel
        /// image give u = 21.015. When bounds are no larger than the image, the count is also
        /// scaled by texture size over image size: 100 of 200 with a 256 texture gives 0.5 × 1.28 =
        /// 0.64. A zero image size returns early, before any division.
        /// </summary>
        private static void drawTiledWithShader(ITexture texture, Rectangle bounds)
        {
            if (texture?.IsInitialized != true)
                return;

            Size originalSize = texture.OriginalImageSize;
            if (originalSize.Width <= 0 || originalSize.Height <= 0)
                return;

            float tilesU = (float)bounds.Width / originalSize.Width;
            if (bounds.Width <= originalSize.Width)
                tilesU *= (float)texture.TextureSize.Width / originalSize.Width;

            float tilesV = (float)bounds.Height / originalSize.Height;
            if (bounds.Height <= originalSize.Height)
                tilesV *= (float)texture.TextureSize.Height / originalSize.Height;

            GL.Begin(PrimitiveType.Quads);

            GL.TexCoord2(0f, 0f);
            GL.Vertex2(bounds.Left, bounds.Top);

            GL.TexCoord2(tilesU, 0f);
            GL.Vertex2(bounds.Right, bounds.Top);

            GL.TexCoord2(tilesU, tilesV);
            GL.Vertex2(bounds.Right, bounds.Bottom);

            GL.TexCoord2(0f, tilesV);
            GL.Vertex2(bounds.Left, bounds.Bottom);

            GL.End();
        }

        /// <summary>
        /// The preset layout builds tile textures with the preset gaps. The legacy layout builds
        /// auto-sized textures from the text plus line breaks. The two textures share text, height
        /// and font style and differ only in colour.
        /// </summary>
        private void updateWatermarkTextures(string text, Rectangle drawingArea, WatermarkRenderParams renderParams, bool usePresetLayout)
        {
            _watermarkTexture?.Dispose();
            _alternativeWatermarkTexture?.Dispose();

            int textHeight = getTextHeightPx(renderParams, usePresetLayout);
            string trimmed = text.Trim();

            if (usePresetLayout)
            {
                _watermarkTexture = _textureManager.CreateWatermarkTileText(
                    trimmed, textHeight, _mainColor, Fonts.HEADER.Style,
                    (int)renderParams.HorizontalGapPx, (int)renderParams.VerticalGapPx, true);

                _alternativeWatermarkTexture = _textureManager.CreateWatermarkTileText(
                    trimmed, textHeight, _alternativeColor, Fonts.HEADER.Style,
                    (int)renderParams.HorizontalGapPx, (int)renderParams.VerticalGapPx, true);
                return;
            }

            string multilineText = buildLegacyMultilineText(trimmed, drawingArea, textHeight);

            _watermarkTexture = _textureManager.CreateAutoSizeText(
                multilineText, textHeight, _mainColor, Fonts.HEADER.Style, true);

            _alternativeWatermarkTexture = _textureManager.CreateAutoSizeText(
                multilineText, textHeight, _alternativeColor, Fonts.HEADER.Style, true);
        }

        /// <summary>
        /// Example: a header font size of 12.5 floors to 12 and gives 24 pixels, both in the legacy
        /// layout and when the preset height is zero or negative.
        /// </summary>
        private static int getTextHeightPx(WatermarkRenderParams renderParams, bool usePresetLayout)
        {
            if (usePresetLayout && renderParams.TextHeightPx > 0)
                return (int)renderParams.TextHeightPx;

            return (int)Math.Floor(Fonts.HEADER.Size) * LEGACY_TEXT_HEIGHT_FONT_SIZE_MULTIPLIER;
        }

        /// <summary>
        /// Appends one line break when the shorter side is below ten text heights; otherwise it
        /// appends 2 × long side / short side, rounded up. Example: 24-pixel text gives a 240
        /// limit, and a 1920×1080 area gets ceil(2 × 1.778) = 4 breaks.
        /// </summary>
        private static string buildLegacyMultilineText(string line, Rectangle drawingArea, int textHeight)
        {
            int maxHeight = textHeight * LEGACY_MULTILINE_MAX_HEIGHT_MULTIPLIER;
            int linesCount = Math.Min(drawingArea.Width, drawingArea.Height) < maxHeight
                ? LEGACY_MIN_LINE_BREAKS
                : (int)Math.Ceiling(LEGACY_LINE_BREAKS_RATIO_MULTIPLIER
                                    * ((double)Math.Max(drawingArea.Width, drawingArea.Height)
                                       / Math.Min(drawingArea.Width, drawingArea.Height)));

            string result = line;
            for (int i = 0; i < linesCount; i++)
                result += Environment.NewLine;

            return result;
        }
    }
}
