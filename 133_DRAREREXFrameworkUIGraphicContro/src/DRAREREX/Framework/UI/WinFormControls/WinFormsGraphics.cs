/*
 * Wraps a GDI+ Graphics as the IGraphics surface and tracks the cumulative translation applied
 * through TranslateCoords. It also creates the WinForms area implementations that draw on it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public class WinFormsGraphics : IGraphics
    {
        private Size _offset;
        /// <summary>
        /// Only these three area interfaces can be created; any other type yields null from
        /// CreateArea.
        /// </summary>
        private static readonly Dictionary<Type, Type> AREA_IMPLEMENTATIONS = new Dictionary<Type, Type>
        {
            {typeof(IRectangularArea), typeof(RectangularArea)},
            {typeof(ITextArea), typeof(TextArea)},
            {typeof(IDrawingArea), typeof(DrawingArea)}
        };

        #region IGraphics

        public Graphics Graphics { get; }

        public WinFormsGraphics(Graphics graphics, Rectangle windowRect)
        {
            Graphics = graphics;
            WindowRect = windowRect;
        }

        public bool SupportBuffering => false;

        public Rectangle ClipRectangle
        {
            // The float clip bounds are rounded, so the value read back may differ slightly from
            // the clip that was set.
            get => Rectangle.Round(Graphics.ClipBounds);
            set => Graphics.SetClip(value);
        }

        public Size Offset => _offset;

        public Rectangle WindowRect { get; }

        public void Clear()
        {
            // Resets only the translation; the clip and the drawn pixels are left as they are.
            ClearOffset();
        }

        #endregion

        public void ClearOffset()
        {
            _offset = Size.Empty;
            Graphics.ResetTransform();
        }

        /// <summary>
        /// Offsets accumulate: (5,3) then (2,-1) gives (7,2). isLayerActive is ignored.
        /// </summary>
        public void TranslateCoords(int deltaX, int deltaY, bool isLayerActive)
        {
            _offset.Width += deltaX;
            _offset.Height += deltaY;
            Graphics.TranslateTransform(deltaX, deltaY);
        }

        public void SetClipRectangleFromControlClipBounds(Rectangle controlClipBounds)
        {
            // Intersecting means the clip can only narrow; widening it again needs a direct
            // ClipRectangle set.
            ClipRectangle = Rectangle.Intersect(controlClipBounds, ClipRectangle);
        }

        #region IAreaFactory (former)

        /// <summary>
        /// Activator needs a public parameterless constructor, which all three mapped types have.
        /// </summary>
        public TArea CreateArea<TArea>() where TArea : class, IGraphicsArea =>
            AREA_IMPLEMENTATIONS.TryGetValue(typeof(TArea), out var t) ? Activator.CreateInstance(t) as TArea : null;

        #endregion
    }
}
