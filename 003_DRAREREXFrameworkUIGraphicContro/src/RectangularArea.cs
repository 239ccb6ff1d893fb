/*
 * Draws an image-backed rectangle by splitting the current image into portions for Bounds. For
 * each portion it first tries a texture keyed by the bitmap's string tag, then one found or
 * created by name through the texture manager. As a last resort it uploads a temporary texture
 * that is disposed after drawing. Portions are tiled or stretched according to IsTiled, all tinted
 * by Images.Color. When the current image is empty, Bounds is filled with that color and texturing
 * is switched off.
 */
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Images;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    public class RectangularArea : GraphicControlRenderer, IRectangularArea
    {
        public IWidgetImage Images { get; set; }

        public RectangleF Bounds { get; set; }

        public void Draw(IGraphics graphics)
        {
            var widgetImage = Images;
            // Without images, or with empty bounds, nothing is drawn and the GL color is left
            // unchanged.
            if (widgetImage == null || widgetImage.IsEmpty || Bounds.IsEmpty)
            {
                return;
            }

            var image = Images.CurrentImage;

            var isTiled = Images.IsTiled;
            GL.Color4(Images.Color);
            if (!image.IsEmpty)
            {
                foreach (var portion in image.GetPortions(Bounds))
                {
                    ITexture texture = portion.Image.IsNullOrEmpty() ? null : 
                        CreateTextureFromResource(portion.Image.Bitmap.Tag as string, isTiled, false);

                    // Only the temporary texture built below is disposed here; textures from the
                    // tag or name lookup are not.
                    bool needDispose = false;

                    if (texture == null)
                    {
                        // A portion without a name skips the lookup and goes straight to a
                        // temporary texture. A named portion uses a cached texture when one
                        // exists, or asks the manager to create one.
                        if (!portion.Image.Name.IsNullOrEmpty() && !TryGetTexture(portion.Image.Name, out texture))
                            texture = TextureManager.CreateFromImage(portion.Image, isTiled, false);

                        if (texture == null)
                        {
                            texture = CreateTexture();
                            texture.LoadImage(portion.Image, isTiled);
                            needDispose = true;
                        }    
                    }
                    if (isTiled)
                    {
                        texture.DrawTiled(portion.Bounds);
                    }
                    else
                    {
                        texture.Draw(portion.Bounds);
                    }
                    if (needDispose)
                        texture.Dispose();
                }
            }
            else
            {
                // Texturing is off so GL.Rect fills with flat color. It is switched back on for
                // later textured draws.
                OpenGLHelper.DisableTexture2D();
                GL.Rect(Bounds);
                OpenGLHelper.EnableTexture2D();
            }
        }
    }
}
