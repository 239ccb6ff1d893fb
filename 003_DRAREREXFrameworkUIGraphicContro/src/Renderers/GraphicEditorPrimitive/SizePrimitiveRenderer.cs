/*
 * Draws the size primitive as a rectangle. Once the primitive is completed, it also places a fixed
 * text label centred horizontally between the first two vertices, with the label's bottom edge on
 * the lower of the two. The label texture is created on first access and loaded with the text only
 * once, on the first completed draw.
 */
using System.Drawing;
using System.Windows.Forms;

using OpenTK.Graphics.OpenGL;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    /// <summary>
    /// Класс, отвечающий за отрисовку примитива "Размер" в редакторе.
    /// </summary>
    public class SizePrimitiveRenderer : RectanglePrimitiveRenderer
    {
        private ITexture _textTexture;
        /// <summary>
        /// Creates the texture on first access and reuses it afterwards.
        /// </summary>
        private ITexture textTexture => _textTexture ?? (_textTexture = CreateTexture());
        
        private readonly string _text;
        private bool _isTextureLoaded;

        public SizePrimitiveRenderer(IPrimitiveViewStyle style, string text) : base(style)
        {
            _text = text;
        }

        public override void Draw(IGraphicPrimitive graphicPrimitive)
        {
            base.Draw(graphicPrimitive);

            if (!graphicPrimitive.IsCompleted)
            {
                return;
            }

            // The flag makes sure the text is loaded into the texture only once per renderer.
            if (!_isTextureLoaded)
            {
                LoadTexture(TextureManager, _text, textTexture);
                _isTextureLoaded = true;
            }

            var rect = calculateTextRect(graphicPrimitive);
            if (rect.IsEmpty)
            {
                return;
            }
            GL.Color4(Style.InclusionLineColor);
            textTexture.Draw(rect);
        }

        private Rectangle calculateTextRect(IGraphicPrimitive graphicPrimitive)
        {
            // Needs at least two vertices. If either one is off screen, the empty rectangle is
            // returned and Draw skips the label.
            var first = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[0], out var onScreen);
            if (!onScreen)
            {
                return Rectangle.Empty;
            }
            
            var second = graphicPrimitive.DrawingArea.GetZoomedAbsoluteCoord(graphicPrimitive.VertexArray[1], out onScreen);
            if (!onScreen)
            {
                return Rectangle.Empty;
            }
            
            var left = global::System.Math.Min(first.X, second.X);
            var right = global::System.Math.Max(first.X, second.X);
            var bottom = global::System.Math.Max(first.Y, second.Y);
            // Example: vertices (100, 40) and (300, 120) with a 60x20 label give x = 100 + 100 −
            // 30 = 170 and y = 120 − 20 = 100. The label's bottom edge therefore sits on the
            // larger Y of the two vertices, and the halvings use integer division.
            var x = left + ((right - left) / 2) - (textTexture.OriginalImageSize.Width / 2);
            var y = bottom - textTexture.OriginalImageSize.Height;

            return new Rectangle(new Point(x, y), textTexture.OriginalImageSize);
        }

    }
}
