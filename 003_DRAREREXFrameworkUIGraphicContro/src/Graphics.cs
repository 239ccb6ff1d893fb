/*
 * Tracks drawing state for OpenGL rendering: a clip rectangle in local coordinates, an accumulated
 * translation offset, and the GL scissor box derived from both. TranslateCoords moves the clip
 * rectangle into the new local space and accumulates the translation. The translation reaches
 * GL.Translate only while a layer is active, so moves made under inactive layers wait for the next
 * active one. Setting ClipRectangle converts the clip back to window coordinates and flips Y for
 * OpenGL's bottom-left origin. It calls GL.Scissor only when the box is non-empty and has changed.
 * Clear resets offset, matrix and scissor, and CreateArea maps area interfaces to their OpenGL
 * classes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using OpenTK.Graphics.OpenGL;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL
{
    class Graphics : IGraphics
    {
        private Rectangle _clipRect;
        /// <summary>
        /// Only these three interfaces resolve; CreateArea returns null for any other TArea.
        /// </summary>
        private static readonly Dictionary<Type, Type> AREA_IMPLEMENTATIONS = new Dictionary<Type, Type>
        {
            { typeof(IRectangularArea), typeof(RectangularArea) },
            { typeof(ITextArea), typeof(TextArea) },
            { typeof(IDrawingArea), typeof(DrawingArea) },
        };

        public Graphics(Rectangle windowRect, bool supportBuffering)
        {
            SupportBuffering = supportBuffering;
            WindowRect = windowRect;
            _clipRect = windowRect;
            // The scissor test is switched on once here; later clipping only moves the scissor
            // box.
            GL.Enable(EnableCap.ScissorTest);
        }

        public bool SupportBuffering { get; }

        public Rectangle ClipRectangle
        {
            get => _clipRect;

            set
            {
                _clipRect = value;
                var newRect = getScissorRect();
                // A zero-size box is skipped, which leaves the previous scissor in effect. A box
                // equal to the last one skips the GL call.
                if (newRect.Width > 0 && newRect.Height > 0 && newRect != _lastScissorRect)
                {
                    GL.Scissor(newRect.X, newRect.Y, newRect.Width, newRect.Height);
                    _lastScissorRect = newRect;
                }
            }
        }

        public Size Offset => _offset;

        public Rectangle WindowRect { get; }

        private Size _offset;
        private Point _cachedTranslate;
        private Rectangle _lastScissorRect;

        public void TranslateCoords(int deltaX, int deltaY, bool isLayerActive)
        {
            _offset.Width += deltaX;
            _offset.Height += deltaY;
            // The clip is kept in local coordinates, so moving the origin by (10, 5) moves the
            // clip by (-10, -5). absoluteClipRect adds the offset back.
            _clipRect.Offset(-deltaX, -deltaY);

            _cachedTranslate = new Point(_cachedTranslate.X + deltaX, _cachedTranslate.Y + deltaY);
            // Pending translation carries over until an active layer arrives. For example, +5
            // under an inactive layer and then +3 under an active one issues a single GL.Translate
            // of 8.
            if (isLayerActive)
            {
                if (_cachedTranslate.X != 0 || _cachedTranslate.Y != 0)
                {
                    GL.Translate((float)_cachedTranslate.X, (float)_cachedTranslate.Y, 0f);
                    _cachedTranslate = Point.Empty;
                }
            }
        }

        public void SetClipRectangleFromControlClipBounds(Rectangle controlClipBounds)
        {
            // Intersecting means nested control bounds can only narrow the clip, never widen it.
            ClipRectangle = Rectangle.Intersect(_clipRect, controlClipBounds);
        }

        public void Clear()
        {
            ClearOffset();
            // Forgetting the last box makes the assignment below always reissue GL.Scissor, even
            // when the window box equals the previous one.
            _lastScissorRect = Rectangle.Empty;
            ClipRectangle = WindowRect;
        }

        public void ClearOffset()
        {
            // The clip is converted to absolute coordinates before the offset is zeroed, so it
            // still covers the same window area. LoadIdentity drops every translation already
            // applied.
            _clipRect = absoluteClipRect;
            _offset = Size.Empty;
            _cachedTranslate = Point.Empty;
            GL.LoadIdentity();
        }

        public TArea CreateArea<TArea>() where TArea : class, IGraphicsArea
        {
            if (AREA_IMPLEMENTATIONS.TryGetValue(typeof(TArea), out var implementationType))
                return Activator.CreateInstance(implementationType) as TArea;
            
            return null;
        }

        private Rectangle absoluteClipRect
        {
            get
            {
                if (_offset.IsEmpty)
                {
                    return _clipRect;
                }

                var result = _clipRect;
                result.Offset(_offset.Width, _offset.Height);
                return result;
            }
        }

        private Rectangle getScissorRect()
        {
            var clipRect = Rectangle.Intersect(WindowRect, absoluteClipRect);
            // Example: with window height 600, a clip at Y 100 with height 50 becomes a scissor at
            // Y 450.
            clipRect.Y = WindowRect.Height - clipRect.Y - clipRect.Height;
            return clipRect;
        }
    }
}
