/*
 * Draws privacy-mask figures through an IPrivacyMaskRenderer. A figure in absolute coordinates is
 * first turned into the derived class's K form by MaskElement. Draw then hands mask.Draw a
 * callback that, given a texture, computes the vertical flip offset and calls DrawFigure. The
 * protected helpers emit immediate-mode texture-coordinate and vertex pairs for DrawFigure
 * implementations.
 */
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    using global::System;

    using DRAREREX.Framework.UI.Contracts;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;

    using OpenTK.Graphics.OpenGL;

    /// <summary>
    /// Pairs a value in absolute coordinates with the same value in relative coordinates.
    /// </summary>
    internal struct MaskElement<T>
    {
        #region Constructors

        public MaskElement(T absolute, T relative)
        {
            this.Absolute = absolute;
            this.Relative = relative;
        }

        #endregion

        #region Public Properties

        public T Absolute { get; }

        public T Relative { get; }

        #endregion
    }

    internal abstract class BaseMaskRenderer<T, K>
    {
        #region Public Methods and Operators

        public void Draw(
            T absoluteFigure,
            IPrivacyMaskRenderer mask,
            IVideoFrameDrawingArea drawingArea,
            ITexture freezeTexture = null)
        {
            // Only a reference-type T can be null here; such a figure is skipped without touching
            // the mask.
            if (absoluteFigure == null)
            {
                return;
            }

            var figure = this.MaskElement(absoluteFigure, drawingArea);

            this.Draw(figure, mask, drawingArea, freezeTexture);
        }

        public void Draw(
            K figure,
            IPrivacyMaskRenderer mask,
            IVideoFrameDrawingArea drawingArea,
            ITexture freezeTexture = null)
        {
            mask.Draw(
                texture =>
                {
                    // With FlipY the offset is the texture height, which GetTextureCoordY uses to
                    // invert Y; otherwise 0 leaves Y unflipped.
                    var flipTexture = texture.FlipY ? texture.TextureDimensions.Height : 0.0F;
                    this.DrawFigure(figure, flipTexture, texture);
                },
                drawingArea,
                freezeTexture);
        }

        #endregion

        #region Methods

        protected abstract K MaskElement(T figure, IVideoFrameDrawingArea drawingArea);

        protected abstract void DrawFigure(K figure, float flipTexture, ITexture texture);

        protected void GLSetPointToMaskTexture(
            float texturePoint,
            float y,
            float absPoint1,
            float absPoint2,
            float textureDimensionsWidth)
        {
            // TexCoord must come before Vertex because immediate mode applies the current texture
            // coordinate to the next vertex.
            GL.TexCoord2(texturePoint * textureDimensionsWidth, y);

            GL.Vertex2(absPoint1, absPoint2);
        }

        protected float GetTextureCoordY(float y, float flipTexture, float textureDimensionsHeight)
        {
            // Example: height 480 and y 0.25 give 120 without flip, and |480 - 120| = 360 with
            // flip.
            return Math.Abs(flipTexture - y * textureDimensionsHeight);
        }

        #endregion
    }
}
