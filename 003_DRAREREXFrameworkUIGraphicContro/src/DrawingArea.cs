/*
 * Keeps an off-screen 32-bit ARGB bitmap sized to the area's bounds. Callers paint into it through
 * GDI+, and it is uploaded to a texture that OpenGL draws. GetGraphics marks the area dirty and
 * makes sure a bitmap exists. The next Draw runs UpdateBitmap, re-uploads the bitmap, clears the
 * dirty flag and draws the texture tinted with Color. While the area is dirty and has no bitmap,
 * which happens with empty bounds, Draw draws nothing.
 */
using System.Drawing;
using System.Drawing.Imaging;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    public class DrawingArea : IDrawingArea
    {
        protected Bitmap Bitmap;
        protected bool IsDirty = true;

        private RectangleF _bounds;
        private ITexture _texture;

        /// <summary>
        /// The texture is created on first use from the texture manager resolved through the
        /// service locator, so no GL texture exists before the first Draw.
        /// </summary>
        private ITexture texture => _texture ?? (_texture = DependencyInjector.ServiceLocator.GetInstance<ITextureManager>().Create(false, false));

        private Color Color { get; set; } = Color.White;

        public RectangleF Bounds
        {
            get => _bounds;
            set
            {
                _bounds = value;
                // Only a change in integer size marks the area dirty, so moving it without
                // resizing keeps the uploaded texture.
                if (needNewBitmap)
                {
                    IsDirty = true;
                }
            }
        }

        public virtual void Draw(IGraphics graphics)
        {
            if (IsDirty)
            {
                UpdateBitmap();
                if (Bitmap != null)
                {
                    texture.LoadImage(Bitmap, false);
                    IsDirty = false;
                }
            }

            if (!IsDirty)
            {
                GL.Color4(Color);
                texture.Draw(Bounds);
            }
        }

        public global::System.Drawing.Graphics GetGraphics()
        {
            IsDirty = true;
            CheckBitmap();
            return global::System.Drawing.Graphics.FromImage(Bitmap);
        }

        public virtual void Dispose()
        {
            Bitmap?.Dispose();
            _texture?.Dispose();
        }

        /// <summary>
        /// Sizes are truncated before comparing, so bounds of 100.7 by 50.2 match a 100 by 50
        /// bitmap and cause no reallocation.
        /// </summary>
        private bool needNewBitmap => Bitmap == null || (Bitmap.Width != (int)Bounds.Width || Bitmap.Height != (int)Bounds.Height);

        protected void CheckBitmap()
        {
            if (needNewBitmap)
            {
                // With empty bounds no bitmap is allocated, so Bitmap stays null or keeps its old
                // size. A reallocated bitmap starts blank, so earlier painting is lost.
                if (!Bounds.IsEmpty)
                {
                    Bitmap?.Dispose();
                    Bitmap = new Bitmap((int)Bounds.Width, (int)Bounds.Height, PixelFormat.Format32bppArgb);
                }
            }
        }

        /// <summary>
        /// Derived classes can override this to repaint the bitmap before it is uploaded; the base
        /// only reallocates it.
        /// </summary>
        protected virtual void UpdateBitmap() => CheckBitmap();
    }
}
