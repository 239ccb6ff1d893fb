/*
 * Shades everything outside an export rectangle. The rectangle is mapped through the drawing
 * area's zoom into four screen corners, and a triangle strip joins them to the corners of the
 * video area, so only the band between the two is filled with the style's first colour. If any
 * corner cannot be mapped, the whole video area is filled instead. No border or arrow is drawn.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark
{
    public class ExportAreaPrimitiveRenderer : BookmarkPrimitiveRenderer, IBookmarkRectanglePrimitiveRenderer
    {
        public void Draw(IPrimitiveStyle style, Rectangle rectangle, Point arrowBegin, Point arrowEnd, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
        {
            // The video size sets both the fallback fill and the outer corners of the shaded band.
            var size = drawingArea.GetVideoSize();

            var correctVideoWindowRectangle = true;
            var relativeVideoWindowLeftTopZoomed =
                PrimitiveHelper.GetRelativeRectangleByDrawingArea(rectangle.GetCorrectRectangle(), drawingArea);
            var rectZoomedPoints = new Point[4];
            bool isPointCorrect;
            // Corners are mapped in the order left-top, right-top, right-bottom, left-bottom; each
            // isPointCorrect is ANDed into the flag, so one failed corner clears it.
            rectZoomedPoints[0] = drawingArea.GetZoomedAbsoluteCoord(relativeVideoWindowLeftTopZoomed.Location, out isPointCorrect, false, false);
            correctVideoWindowRectangle = correctVideoWindowRectangle && isPointCorrect;
            rectZoomedPoints[1] = drawingArea.GetZoomedAbsoluteCoord(new PointF(relativeVideoWindowLeftTopZoomed.Right, relativeVideoWindowLeftTopZoomed.Top), out isPointCorrect, false, false);
            correctVideoWindowRectangle = correctVideoWindowRectangle && isPointCorrect;
            rectZoomedPoints[2] = drawingArea.GetZoomedAbsoluteCoord(new PointF(relativeVideoWindowLeftTopZoomed.Right, relativeVideoWindowLeftTopZoomed.Bottom), out isPointCorrect, false, false);
            correctVideoWindowRectangle = correctVideoWindowRectangle && isPointCorrect;
            rectZoomedPoints[3] = drawingArea.GetZoomedAbsoluteCoord(new PointF(relativeVideoWindowLeftTopZoomed.Left, relativeVideoWindowLeftTopZoomed.Bottom), out isPointCorrect, false, false);
            correctVideoWindowRectangle = correctVideoWindowRectangle && isPointCorrect;

            if (!correctVideoWindowRectangle)
            {
                OpenGLHelper.FillRectangle(new Point(0, 0), new Point(size.Width, size.Height), style.FirstColor);
                return;
            }
            // Rotates the corners so the one with the smallest Y comes first while keeping their
            // cyclic order; a top index of 2 gives the order 2, 3, 0, 1.
            int topVertexIndex = getTopVertexIndex(rectZoomedPoints);
            if (topVertexIndex != 0)
            {
                var newRectZoomedPoints = new Point[4];
                for (int i = 0; i < 4; ++i)
                    newRectZoomedPoints[i] = rectZoomedPoints[(topVertexIndex + i) % 4];
                rectZoomedPoints = newRectZoomedPoints;
            }
            // The outer frame reaches past the video size by twice the drawing area's offset in
            // each direction.
            var offset = new Size(drawingArea.Offset.Width * 2, drawingArea.Offset.Height * 2);
            // Outer and inner corners alternate, and the first pair is repeated to close the ring;
            // in a triangle strip each three consecutive points form a triangle, so these ten
            // points give eight triangles covering the band.
            var resultPolyline = new List<PointF>() {
                new Point(0,0), rectZoomedPoints[0],
                new Point(size.Width + offset.Width,0), rectZoomedPoints[1],
                new Point(size.Width + offset.Width,size.Height + offset.Height), rectZoomedPoints[2],
                new Point(0, size.Height + offset.Height), rectZoomedPoints[3],
                new Point(0,0),  rectZoomedPoints[0]
            };
            OpenGLHelper.FillTriangleStrip(style.FirstColor, resultPolyline);
        }

        /// <summary>
        /// Returns the index of the corner with the smallest Y; on a tie the earlier index wins
        /// because the comparison is strict, and any array not of length four gives 0.
        /// </summary>
        private int getTopVertexIndex(Point[] points)
        {
            if (points.Length != 4)
                return 0;

            var topVertexPosition = points[0].Y;
            var topVertexIndex = 0;

            for (var i = 1; i < 4; ++i)
            {
                var curVertexPosition = points[i].Y;
                if (curVertexPosition < topVertexPosition)
                {
                    topVertexPosition = curVertexPosition;
                    topVertexIndex = i;
                }
            }

            return topVertexIndex;
        }
    }
}
