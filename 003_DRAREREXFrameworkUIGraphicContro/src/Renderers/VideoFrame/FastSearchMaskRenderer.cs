/*
 * Draws a video frame's search mask as a cell grid over the drawing area, then shades the selected
 * cells and outlines their joint bounding box with a dashed line. Nothing is drawn when the frame
 * has no mask or the mask is empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility.Geometry;
using OpenTK.Graphics.OpenGL;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class FastSearchMaskRenderer : IFastSearchMaskRenderer
    {
        private const int LINE_WIDTH = 1;
        private const int OUTLINE_WIDTH = 2;
        private static readonly Color _primaryColor = Color.FromArgb(150, 0, 150, 255);
        private static readonly Color _secondaryColor = Color.White;
        private static readonly Color _selectedColor = Color.FromArgb(100, 0, 125, 220);

        public void Draw(IVideoFrame videoFrame, Rectangle drawingArea)
        {
            if (videoFrame.SearchMask?.IsEmpty ?? true)
            {
                return;
            }

            var mask = videoFrame.SearchMask;
            // Grid lines span cellSize times the mask size, so the grid can end short of the
            // drawing area's right and bottom edges.
            var cellSize = mask.CalcCellSize(videoFrame.ActualVideoSourceSize, drawingArea.Size);

            var lines = new List<Line>();
            // Width+1 vertical lines and Height+1 horizontal lines close both borders; a 4x3 mask
            // gives 5+4 = 9 lines.
            for (var x = 0; x <= mask.Width; x++)
                lines.Add(new Line(drawingArea.Left + cellSize.Width * x, drawingArea.Top, drawingArea.Left + cellSize.Width * x,
                    drawingArea.Top + cellSize.Height * mask.Height));

            for (var y = 0; y <= mask.Height; y++)
                lines.Add(new Line(drawingArea.Left, drawingArea.Top + cellSize.Height * y, drawingArea.Left + cellSize.Width * mask.Width,
                    drawingArea.Top + cellSize.Height * y));

            OpenGLHelper.DrawLines(lines, _primaryColor, LINE_WIDTH);

            var selected = mask.GetSelectedView(videoFrame.ActualVideoSourceSize, drawingArea);
            if (selected.Any())
            {
                // Texturing is turned off so that the flat color applies to the raw GL.Rect fills,
                // and it is turned back on at the end.
                OpenGLHelper.DisableTexture2D();
                GL.Color4(_selectedColor);
                selected.ForEach(GL.Rect);

                // Bounding box of all selected cells: bottom and left hold the smallest X and Y,
                // while right and top hold the largest Right and Bottom. The polyline repeats the
                // first corner to close the box.
                var bottom = selected.Min((bounds) => bounds.X);
                var left = selected.Min((bounds) => bounds.Y);
                var right = selected.Max((bounds) => bounds.Right);
                var top = selected.Max((bounds) => bounds.Bottom);

                // 61680 is the same fixed dash pattern that the primitive renderers use for
                // unselected shapes.
                OpenGLHelper.DrawDashedPolyline(61680, new PointF[]
                {
                    new (bottom, left),
                    new (right, left),
                    new (right, top),
                    new (bottom, top),
                    new (bottom, left)
                }, _primaryColor, _secondaryColor, OUTLINE_WIDTH);

                GL.End();
                OpenGLHelper.EnableTexture2D();
            }
        }
    }
}
