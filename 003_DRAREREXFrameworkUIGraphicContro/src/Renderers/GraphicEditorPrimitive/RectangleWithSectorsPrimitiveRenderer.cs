/*
 * Draws a rectangle divided into numbered sectors. The base rectangle is drawn first. Then, for
 * primitives that carry sector point lists, each sector is filled as a zone in alternating colours
 * and labelled with its number on a small circular badge. Number textures are created on first use
 * and kept in an array indexed by sector, so later draws reuse them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using OpenTK.Graphics.OpenGL;

using DRAREREX.Framework.Utility.Geometry;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive
{
    public class RectangleWithSectorsPrimitiveRenderer : RectanglePrimitiveRenderer
    {
        private static readonly Color _sectorNumBackground = Color.FromArgb(90, 75, 75, 75);

        /// <summary>
        /// Number textures are cached per sector index. The array grows to fit the primitive
        /// with the most sectors drawn so far.
        /// </summary>
        private ITexture[] _textTextures;
        public RectangleWithSectorsPrimitiveRenderer(IPrimitiveViewStyle style) : base(style)
        {
        }

        public override void Draw(IGraphicPrimitive primitive)
        {
            base.Draw(primitive);

            // Primitives without sector data get only the base rectangle.
            if (!(primitive is IRectangleWithSectorsPrimitive graphicPrimitive)) 
            {
                return;
            }
            
            var primaryColor = GetPrimaryColor(primitive);
            var lineColor = GetModifiedColorAccordingToPrimitiveState(primaryColor, primitive);
            var zoneLineStyle = Style.InclusionLineSecondaryColor;
            var lineDashMask = GetDashMaskAccordingToPrimitiveState(primitive);
            
            // Resizing keeps the textures already created, and Array.Resize on a null reference
            // allocates a new array.
            if (_textTextures == null || _textTextures.Length < graphicPrimitive.SectorPoints.Length)
            {
                global::System.Array.Resize(ref _textTextures, graphicPrimitive.SectorPoints.Length);
            }

            for (int i = 0; i < graphicPrimitive.SectorPoints.Length ; i++)
            {
                // Even-indexed sectors use the disappearance zone colour and odd ones the
                // appearance zone colour, so sectors 0, 1 and 2 alternate.
                Color fillColor = i % 2 == 0 ? Style.ObjectDisappearanceZoneColor : Style.ObjectAppearanceZoneColor;
                drawSector(i, graphicPrimitive.SectorPoints[i], fillColor, lineColor, zoneLineStyle,
                    lineDashMask, primitive.DrawingArea);
            }
        }

        private void drawSector(int idx, List<PointF> points, Color fillColor, Color primaryColor,
            Color secondaryColor, ushort dashMask, IVideoFrameDrawingArea drawingArea)
        {
            List<Point> zoomedPoints = new List<Point>();
            foreach (var point in points)
            {
                var zoomedPoint = drawingArea.GetZoomedAbsoluteCoord(point, out var onScreen, true);
                if (onScreen)
                {
                    zoomedPoints.Add(zoomedPoint);
                }
            }
            // If no point of the sector is on screen, neither the zone nor its number is drawn.
            if (zoomedPoints.Count == 0)
            {
                return;
            }
            
            // Removes the next point whenever it equals the current one; after a removal the index
            // still advances, so a run of three equal points leaves two.
            for (var i = 0; i < zoomedPoints.Count - 1; i++)
            {
                if(zoomedPoints[i] == zoomedPoints[i + 1])
                    zoomedPoints.RemoveAt(i + 1);
            }

            var lineWidth = Style.LineWidth;
            PolygonPrimitiveRenderer.DrawZone(zoomedPoints, true, primaryColor, secondaryColor, dashMask, lineWidth, 
                Style.IsLineDashed, fillColor);
            
            drawSectorNumber(idx, points, drawingArea);
        }

        private void drawSectorNumber(int idx, List<PointF> points, IVideoFrameDrawingArea drawingArea)
        {
            var tex = _textTextures[idx] ?? loadTexture(idx);
            // The badge centre comes from the sector's unzoomed points and is zoomed afterwards
            // with the on-screen flag ignored, so the number is placed whatever that flag says.
            var center = (PointF)points.ConvertAll(p => (Vertex)p).Center();
            var zoomedCenter = drawingArea.GetZoomedAbsoluteCoord(center, out _ , false);
            
            // For a 20x10 label centred at (100, 50), the rectangle starts at (90, 45). The badge
            // radius is half the diagonal, sqrt(10² + 5²) ≈ 11.2, so the circle encloses the whole
            // label.
            var drawingRect = calculateTextRect(zoomedCenter, tex.OriginalImageSize);
            var radius = (float)new Vertex(drawingRect.Width / 2.0, drawingRect.Height / 2.0).Length;
            
            // The badge is offset one pixel left and one pixel down from the label centre. The
            // translucent dark circle is drawn first, then a second circle of the same radius in
            // the inclusion line colour with the final argument false, and the text last, on top.
            var textBackgroundCenter = new Point(zoomedCenter.X - 1, zoomedCenter.Y + 1);
            OpenGLHelper.DrawCircle(textBackgroundCenter.X, textBackgroundCenter.Y, radius, _sectorNumBackground);
            OpenGLHelper.DrawCircle(textBackgroundCenter.X, textBackgroundCenter.Y, radius, Style.InclusionLineColor, false);
            
            
            GL.Color4(Style.InclusionLineColor);
            tex.Draw(drawingRect);
        }

        private ITexture loadTexture(int idx)
        {
            ITexture tex;
            // The texture is stored in the cache before its image is loaded. The label is idx + 1,
            // so sectors are numbered from 1. The temporary text image is disposed once it has
            // been loaded.
            _textTextures[idx] = tex = CreateTexture();
            using (var textImage = this.TextureManager.CreateTextImage((idx + 1).ToString(), Style.NormalFont, 
                TextFormatFlags.EndEllipsis))
            {
                tex.LoadImage(textImage);
            }

            return tex;
        }

        private RectangleF calculateTextRect(PointF center, Size imageSize)
        {
            var size = new SizeF(imageSize.Width / 2f, imageSize.Height / 2f);
            // Subtracting half the size from the centre gives the top-left corner; the rectangle
            // keeps the full image size.
            return new RectangleF(center - size, imageSize);
        }
    }
}
