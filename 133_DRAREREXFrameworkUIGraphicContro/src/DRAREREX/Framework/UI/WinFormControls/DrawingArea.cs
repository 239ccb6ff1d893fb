/*
 * Backs a drawable region with an off-screen bitmap: callers draw into it through GetGraphics and
 * then Draw copies it onto a WinFormsGraphics target at Bounds.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class DrawingArea : IDrawingArea
    {
        private Bitmap _bitmap;

        #region IDrawingArea

        public Graphics GetGraphics()
        {
            // The bitmap only grows and never shrinks. Sizes are truncated, so Bounds 99.7x50
            // needs 99x50. With a 120x60 bitmap and Bounds 100x50 the bitmap is kept; Bounds
            // 130x50 replaces it with a 130x50 one.
            if (_bitmap == null || _bitmap.Width < (int)Bounds.Width || _bitmap.Height < (int)Bounds.Height)
            {
                _bitmap?.Dispose();
                _bitmap = new Bitmap((int)Bounds.Width, (int)Bounds.Height);
            }
            return Graphics.FromImage(_bitmap);
        }

        public RectangleF Bounds { get; set; }

        #endregion

        #region IGraphicsArea
        public void Draw(IGraphics graphics)
        {
            if (_bitmap == null)
                return;

            // Targets other than WinFormsGraphics are skipped silently.
            if (graphics is WinFormsGraphics context)
                try
                {
                    // Copies only the top-left Bounds-sized part of a possibly larger bitmap.
                    context.Graphics.DrawImage(_bitmap, Bounds, new RectangleF(0, 0, Bounds.Width, Bounds.Height), GraphicsUnit.Pixel);
                }
                catch (Exception e)
                {
                    Guard.LogAndFailWithTimeout($"[{nameof(DrawingArea)}]: Draw error occurred. Source:{e.Source}, message:{e.Message}");
                }
        }

        public void Dispose()
        {
            _bitmap?.Dispose();
        }
        #endregion
    }
}
