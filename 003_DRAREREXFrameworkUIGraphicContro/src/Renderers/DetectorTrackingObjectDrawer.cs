/*
 * Draws detector overlays on a video frame with immediate-mode OpenGL: tracked-object boxes with
 * trajectories, skeleton segments, privacy masks from per-object cell masks or from polygon
 * settings, motion and color cell grids, and smoke and water level indicators. The drawing area
 * maps relative frame coordinates to zoomed screen pixels and back, and any point it flags invalid
 * is skipped. The GL color is set as drawing goes and left at the last value used, while line
 * width and point size are set back to 1 after each change. Privacy cell masks become rectangles
 * through mask2Rects, fillPrivacyRectangles and addAndClean, which share a corner and size pair
 * passed by ref. Indicator bars are laid out left to right through a ref offsetX that each call
 * moves forward.
 */
using System.Linq;
using System.Drawing;
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
using garvito.ngp.mmss.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
    /// <summary>
    /// All members are static and keep no per-frame state, so callers own the GL context and any
    /// rotating counters such as the skeleton color index.
    /// </summary>
    public static class DetectorTrackingObjectDrawer
    {
        /// <summary>
        /// Widths are in pixels and go straight to GL.LineWidth.
        /// </summary>
        private const int MetadataLineWidth = 2;
        private const int BonesLineWidth = 2;
        private const int SurveySelectedObjectBorderWidth = 1;
        /// <summary>
        /// Fill alpha for tracking boxes, so the video stays visible under the box.
        /// </summary>
        private const float NormalTrackingObjectAlpha = 0.3f;
        /// <summary>
        /// Bones use a higher alpha than boxes so thin limbs stay readable.
        /// </summary>
        private const float NormalBonesTrackingObjectAlpha = 0.5f;

        /// <summary>
        /// Eighteen RGB triples with no alpha, because each caller passes its own alpha.
        /// DrawTracking picks an entry by object id modulo the length, and DrawBonesTracking picks
        /// one by a caller-owned index that wraps around.
        /// </summary>
        private static float[][] _detectorTrackingObjectColorList =
        {
            new[]{1f, 0f, 0f},
            new[]{0f, 1f, 0f},
            new[]{0f, 0f, 1f},

            new[]{0.5f, 0f, 0f},
            new[]{0f, 0.5f, 0f},
            new[]{0f, 0f, 0.5f},

            new[]{1f, 1f, 0f},
            new[]{1f, 0f, 1f},
            new[]{0f, 1f, 1f},

            new[]{1f, 0.5f, 0f},
            new[]{0.5f, 1f, 0f},
            new[]{0.5f, 0.5f, 0f},

            new[]{1f, 0f, 0.5f},
            new[]{0.5f, 0f, 1f},
            new[]{0.5f, 0f, 0.5f},

            new[]{0f, 0.5f, 1f},
            new[]{0f, 1f, 0.5f},
            new[]{0f, 0.5f, 0.5f}
        };

        /// <summary>
        /// Sets the object's translucent color and works out its screen box on one of two paths. It
        /// then masks, outlines or fills that box, adds a white border when the object is selected,
        /// and for non-face objects draws the trajectory in the same color.
        /// </summary>
        public static void DrawTracking(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture,
            bool hideFaces, IMosaicRenderer mosaicRenderer)
        {
            // The same id always maps to the same color, for example ObjectId 20 gives 20 % 18 =
            // 2, the third entry.
            int trackingObjectColorIndex = trackingObject.ObjectId % _detectorTrackingObjectColorList.Length;
            var color = _detectorTrackingObjectColorList[trackingObjectColorIndex];
            GL.Color4(color[0], color[1], color[2], NormalTrackingObjectAlpha);

            bool isFace = trackingObject.CurrentObjectType == EObjectTypes.FACE;
            // The simple path returns null when either corner maps to an invalid point. The custom
            // path always returns a rectangle, so on that path a box is always drawn.
            var rectVertices = drawingArea.IsSimpleDetectorsDrawing ?
                GetObjectRect(trackingObject, drawingArea) :
                getRectVerticesForCustomTracking(trackingObject, drawingArea);

            if (rectVertices.HasValue)
            {
                Point topLeftVertex = new Point(rectVertices.Value.Left, rectVertices.Value.Top);
                Point bottomRightVertex = new Point(rectVertices.Value.Right, rectVertices.Value.Bottom);

                // Hidden faces get the mask renderer, which receives both the screen rectangle and
                // the object's relative rectangle built from its Current* edges as left, top,
                // width and height.
                if (isFace && hideFaces)
                {
                    RectangleF relativeRectangle = new RectangleF(
                        trackingObject.CurrentLeft, 
                        trackingObject.CurrentTop, 
                        trackingObject.CurrentRight - trackingObject.CurrentLeft, 
                        trackingObject.CurrentBottom - trackingObject.CurrentTop);
                    new RectangleMaskRenderer().Draw(
                        new MaskElement<RectangleF>(rectVertices.Value, relativeRectangle),
                        mosaicRenderer, drawingArea, freezeTexture);
                }

                // Objects that carry a temperature get only a colored outline. Other objects get a
                // filled translucent box, except hidden faces, which get no fill so the mask drawn
                // above is not tinted.
                if (trackingObject.CurrentTemperature != null)
                    OpenGLHelper.DrawRectangleBorder(SurveySelectedObjectBorderWidth, topLeftVertex, bottomRightVertex,
                        Color.FromArgb((int) (color[0]*255), (int) (color[1]*255), (int) (color[2]*255)));
                else if (!isFace || !hideFaces)
                    GL.Rect(topLeftVertex.X, topLeftVertex.Y, bottomRightVertex.X, bottomRightVertex.Y);

                // рамка выделенного объекта
                if (trackingObject.IsSelected)
                {
                    // The white border is drawn on top of whatever the branches above produced.
                    OpenGLHelper.DrawRectangleBorder(SurveySelectedObjectBorderWidth, topLeftVertex, bottomRightVertex,
                        Color.White);

                    // The white border replaced the current color, so the object color is set
                    // again for the trajectory line below.
                    OpenGLHelper.DisableTexture2D();
                    GL.Color4(color[0], color[1], color[2], NormalTrackingObjectAlpha);
                }
            }

            // Faces have no trajectory. Invalid history points are dropped, so the strip joins the
            // nearest valid points directly.
            if (!isFace)
            {
                GL.LineWidth(MetadataLineWidth);
                // One LineStrip covers the whole history, so consecutive positions are joined in
                // queue order.
                GL.Begin(PrimitiveType.LineStrip);
                trackingObject.TrackingHistoryQueue.ForEach(item =>
                {
                    bool valid;
                    Point point = drawingArea.GetZoomedAbsoluteCoord(item.Position, out valid, false, true);
                    if (valid)
                        GL.Vertex2(point.X, point.Y);
                });
                GL.End();
                // Width goes back to 1 only inside this branch, since only this branch changed it.
                GL.LineWidth(1);
            }
        }

        /// <summary>
        /// Draws the skeleton as colored segments with white dots at both ends. Line thickness
        /// follows the object's on-screen width. The ref colorIndex is advanced once per call, so
        /// consecutive skeletons in a frame get different colors.
        /// </summary>
        public static void DrawBonesTracking(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea,
            ref int colorIndex)
        {
            bool valid;
            // Only the X of these two points is used, to measure the box width, so Y is passed as
            // 0 and the validity flags here are not checked.
            Point topLeftPoint = drawingArea.GetZoomedAbsoluteCoord(new PointF(trackingObject.CurrentLeft, 0), out valid);
            Point bottomRightPoint =
                drawingArea.GetZoomedAbsoluteCoord(new PointF(trackingObject.CurrentRight, 0), out valid);
            // A 300 px wide box gives 300 / 10 = 30 px lines, while anything under 20 px wide
            // keeps the minimum of 2 px.
            float lineBonesWidth = Math.Max(BonesLineWidth, (bottomRightPoint.X - topLeftPoint.X) / 10f);
            GL.LineWidth(lineBonesWidth);
            GL.Enable(EnableCap.LineSmooth);
            // Joint dots are made 10% wider than the bones so they show past the line ends.
            GL.PointSize(lineBonesWidth * 1.1f);

            // One color for the whole skeleton, taken before the loop.
            var color = _detectorTrackingObjectColorList[colorIndex];
            foreach (Segment segment in trackingObject.Segments)
            {
                topLeftPoint = drawingArea.GetZoomedAbsoluteCoord(segment.start, out valid);
                bottomRightPoint = drawingArea.GetZoomedAbsoluteCoord(segment.end, out valid);
                // valid holds the result of the second conversion, segment.end.
                if (valid)
                {
                    GL.Color4(color[0], color[1], color[2], NormalBonesTrackingObjectAlpha);
                    GL.Begin(PrimitiveType.Lines);
                    GL.Vertex2(topLeftPoint.X, topLeftPoint.Y);
                    GL.Vertex2(bottomRightPoint.X, bottomRightPoint.Y);
                    GL.End();

                    // Dots are drawn after the line so they sit on top of it.
                    GL.Color4(1f, 1f, 1f, NormalBonesTrackingObjectAlpha);
                    GL.Begin(PrimitiveType.Points);
                    GL.Vertex2(topLeftPoint.X, topLeftPoint.Y);
                    GL.Vertex2(bottomRightPoint.X, bottomRightPoint.Y);
                    GL.End();
                }
            }

            // Width, point size and smoothing go back to their defaults so later drawing is not
            // affected.
            GL.LineWidth(1);
            GL.PointSize(1);
            GL.Disable(EnableCap.LineSmooth);

            // The index wraps after the last entry, for example 17 becomes 18 and then goes back
            // to 0.
            colorIndex++;
            if (colorIndex >= _detectorTrackingObjectColorList.Count())
                colorIndex = 0;
        }

        /// <summary>
        /// Turns the object's cell mask into rectangles, scales them onto the video rectangle and
        /// covers each one. A rectangle gets a dark translucent quad unless privacy showing is None
        /// and the rectangle maps back to relative coordinates, in which case the mask renderer
        /// draws it.
        /// </summary>
        public static void DrawPrivacyMask(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea,
            Rectangle clientRectangle, ITexture freezeTexture, PrivacyVideoShowing allowShowPrivacyVideo, IMosaicRenderer mosaicRenderer)
        {
            if (!trackingObject.IsPrivacyMask)
                return;

            // An empty video rectangle falls back to the client rectangle so the mask still has an
            // area to scale onto.
            Rectangle videoRectangle = drawingArea.GetVideoRectangle();
            if (videoRectangle.IsEmpty)
                videoRectangle = clientRectangle;

            IColorMask colorMask = trackingObject.ColorMask;
            var data = colorMask.Mask;
            var maskWidth = colorMask.Width;
            var maskHeight = colorMask.Height;

            // Size of one mask cell in pixels, for example a 640 px wide video with a 16-cell mask
            // gives dx = 40.
            float dx = videoRectangle.Width / (float)maskWidth;
            float dy = videoRectangle.Height / (float)maskHeight;
            bool hidePrivacyVideo = (allowShowPrivacyVideo == PrivacyVideoShowing.None);

            // Rectangles come back in cell units, with X and Y being cell indexes, and are scaled
            // by dx and dy below.
            var privacyRects = mask2Rects(maskWidth, maskHeight, data, allowShowPrivacyVideo);
            privacyRects.ForEach(rect =>
            {
                RectangleF videoScreenRectangle = new RectangleF(
                    videoRectangle.Left + rect.X*dx,
                    videoRectangle.Top + rect.Y*dy,
                    rect.Width*dx,
                    rect.Height*dy);

                // Maps the screen rectangle back to relative frame coordinates, which the mask
                // renderer needs next to the screen rectangle.
                RectangleF? relativeRect = relativeRectangle(drawingArea, videoScreenRectangle);
                
                // The quad uses alpha 100 black, and the return only ends this rectangle's lambda,
                // not the loop.
                if (!hidePrivacyVideo || !relativeRect.HasValue)
                {
                    GL.Color4(Color.FromArgb(100, 0, 0, 0));
                    GL.Begin(PrimitiveType.Quads);
                    GL.Vertex2(videoScreenRectangle.X, videoScreenRectangle.Y);
                    GL.Vertex2(videoScreenRectangle.X + videoScreenRectangle.Width, videoScreenRectangle.Y);
                    GL.Vertex2(videoScreenRectangle.X + videoScreenRectangle.Width,
                        videoScreenRectangle.Y + videoScreenRectangle.Height);
                    GL.Vertex2(videoScreenRectangle.X, videoScreenRectangle.Y + videoScreenRectangle.Height);
                    GL.End();
                    return;
                }

                new RectangleMaskRenderer().Draw(
                    new MaskElement<RectangleF>(videoScreenRectangle, relativeRect.Value),
                    mosaicRenderer, drawingArea, freezeTexture);
            });
        }

        /// <summary>
        /// Draws polygon privacy masks from settings. Each polygon is triangulated, each triangle's
        /// relative vertices are mapped to screen, and the triangle goes to one shared polygon
        /// renderer. Null settings or an empty mask list draw nothing.
        /// </summary>
        public static void DrawPrivacyMask(IPrivacyMaskSettings privacyMaskSettings, IVideoFrameDrawingArea drawingArea,
            ITexture freezeTexture, IMosaicRenderer mosaicRenderer)
        {
            if (privacyMaskSettings == null || !privacyMaskSettings.Masks.Any())
                return;

            PolygonMaskRenderer maskRenderer = null;
            privacyMaskSettings.Masks.ForEach(mask =>
            {
                Triangulation2D.Triangulate(new SimplePolygon(mask.Value.Select(v => v).ToList()))//для треугольешек вычисляем значение
                .ForEach(points =>
                {
                    // Each element pairs the screen point with its original relative point, which
                    // the renderer takes together.
                    var figure = new List<MaskElement<PointF>>();
                    points.ForEach(relPoint =>
                    {
                        bool valid;
                        var p = drawingArea.GetZoomedAbsoluteCoord(relPoint, out valid, true);
                        if (valid)
                            figure.Add(new MaskElement<PointF>(p, relPoint));
                    });

                    // If any vertex of a triangle maps to an invalid point, the triangle is
                    // dropped whole, so the renderer never gets fewer than three points.
                    if (figure.Count <= 2)
                        return;//встречается приватная маска с начальными координатами (0, 1) (1, 1) - не знаю, как вычислить ее Centroid

                    // The renderer is created once per call, on the first drawable triangle, and
                    // reused for the rest.
                    if (maskRenderer == null)
                        maskRenderer = new PolygonMaskRenderer();
                    maskRenderer.Draw(figure, mosaicRenderer, drawingArea, freezeTexture);
                });
            });
        }

        /// <summary>
        /// Maps the object's top-left and bottom-right relative corners to zoomed screen points and
        /// normalizes them with Min and Abs, so a flipped mapping still gives a positive size. For
        /// example, corners (100,80) and (40,20) give Rectangle(40,20,60,60). Returns null if
        /// either corner is invalid.
        /// </summary>
        public static Rectangle? GetObjectRect(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea)
        {
            bool valid;
            Point topLeftPoint = drawingArea.GetZoomedAbsoluteCoord(
                new PointF(trackingObject.CurrentLeft, trackingObject.CurrentTop), out valid, false, true);
            if (valid)
            {
                Point bottomRightPoint = drawingArea.GetZoomedAbsoluteCoord(
                    new PointF(trackingObject.CurrentRight, trackingObject.CurrentBottom), out valid, false, true);
                if (valid)
                    return new Rectangle(Math.Min(topLeftPoint.X, bottomRightPoint.X),
                        Math.Min(topLeftPoint.Y, bottomRightPoint.Y),
                        Math.Abs(bottomRightPoint.X - topLeftPoint.X),
                        Math.Abs(bottomRightPoint.Y - topLeftPoint.Y));
            }

            return null;
        }

        //для трекинга с помощью MetaEngine
        private static Rectangle getRectVerticesForCustomTracking(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea)
        {
            // Converts the whole relative box (left, top, width, height) in one drawing-area call.
            // Unlike GetObjectRect, nothing here can reject the box.
            return drawingArea.GetZoomedRectForRelativeRect
                (new RectangleF(trackingObject.CurrentLeft,
                    trackingObject.CurrentTop,
                    trackingObject.CurrentRight - trackingObject.CurrentLeft,
                    trackingObject.CurrentBottom - trackingObject.CurrentTop));
        }

        /// <summary>
        /// The inverse of GetObjectRect. The screen corners are turned into integer points, mapped
        /// to relative coordinates and normalized the same way. Returns null when either corner is
        /// invalid.
        /// </summary>
        private static RectangleF? relativeRectangle(IVideoFrameDrawingArea drawingArea, RectangleF absoluteRect)
        {
            bool valid;
            PointF topLeftPoint = drawingArea.GetInputRelativeCoord(ImmersionModeHelper.ToPoint(absoluteRect.Location), out valid);
            if (valid)
            {
                PointF bottomRightPoint =
                    drawingArea.GetInputRelativeCoord(ImmersionModeHelper.ToPoint(PointF.Add(absoluteRect.Location, absoluteRect.Size)), out valid);
                if (valid)
                    return new RectangleF(Math.Min(topLeftPoint.X, bottomRightPoint.X),
                        Math.Min(topLeftPoint.Y, bottomRightPoint.Y),
                        Math.Abs(bottomRightPoint.X - topLeftPoint.X),
                        Math.Abs(bottomRightPoint.Y - topLeftPoint.Y));
            }
            return null;
        }

        /// <summary>
        /// Scans the row-major byte mask, one byte per cell at y*width+x, and merges private cells
        /// into rectangles. A cell is non-private when its value is 0, or when it is above 1 and
        /// the mode is DrawingFigureInAlarms, so a value of 1 is private in every mode. A run
        /// starts at a private cell that no earlier rectangle covers and widens along the row. It
        /// closes at a non-private cell, at a cell already covered, or at the row end, and
        /// fillPrivacyRectangles then grows it downward.
        /// </summary>
        private static IEnumerable<RectangleF> mask2Rects(int width, int height, IList<byte> mask, PrivacyVideoShowing allowShowPrivacyVideo)
        {
            var privacyRects = new List<RectangleF>();
            var leftTopCorner = PointF.Empty;
            // Width starts at 1 for the starting cell. Height starts at 0 because
            // fillPrivacyRectangles counts rows, including the first one.
            var sizeOfRect = new SizeF(1, 0);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    byte data = mask[y*width + x];
                    if ((data == 0) || ((data > 1) && (allowShowPrivacyVideo == PrivacyVideoShowing.DrawingFigureInAlarms))) //не приватный пиксел
                    {
                        // A non-private cell closes the open run. Offset 1 makes the downward
                        // check use column x-1, the run's last cell.
                        if (!leftTopCorner.IsEmpty)
                            fillPrivacyRectangles(x, y, 1, width, height, mask, allowShowPrivacyVideo, privacyRects, ref leftTopCorner, ref sizeOfRect);
                    }
                    else
                    {
                        var p = new Point(x, y);
                        //гранится левый-верхний пиксел прямоугольника
                        if ((leftTopCorner.IsEmpty) && !privacyRects.Any(rect => rect.Contains(p)))
                        {
                            // PointF.Empty doubles as the "no open rectangle" marker, so the corner
                            // is stored shifted by one cell and a run starting at (0,0) stays open.
                            leftTopCorner = new PointF(x + 1, y + 1);
                        }
                        else if (!leftTopCorner.IsEmpty)
                        {
                            // A cell inside an earlier rectangle ends the run just before it, so
                            // rectangles do not overlap along the row.
                            if (privacyRects.Any(rect => rect.Contains(p)))
                                fillPrivacyRectangles(x, y, 1, width, height, mask, allowShowPrivacyVideo, privacyRects, ref leftTopCorner, ref sizeOfRect);
                            else
                                sizeOfRect.Width += 1;
                        }
                        // At the last column the current cell x is itself the run's end, so offset
                        // is 0.
                        if (!leftTopCorner.IsEmpty && (x == width - 1))
                            fillPrivacyRectangles(x, y, 0, width, height, mask, allowShowPrivacyVideo, privacyRects, ref leftTopCorner, ref sizeOfRect);
                    }
                }
            }
            return privacyRects;
        }

        /// <summary>
        /// Walks down column x-offset from row y and adds one row of height for each private cell.
        /// It stops at the first non-private cell or at the bottom row and stores the rectangle.
        /// Only that single column sets the height. For example, a run over columns 3 to 5 in row
        /// 2, closed at x=6, checks column 5. If rows 2 and 3 are private and row 4 is not, the
        /// height is 2 and the result is the rectangle (3,2,3,2).
        /// </summary>
        private static void fillPrivacyRectangles(int x, int y, int offset, int width, int height, IList<byte> mask, PrivacyVideoShowing allowShowPrivacyVideo, List<RectangleF> privacyRects, ref PointF leftTopCorner, ref SizeF sizeOfRect)
        {
            for (var nextY = y; nextY < height; nextY++)//не квадратная приватная область
            {
                byte nextPixelData = mask[nextY * width + x - offset];
                if ((nextPixelData == 0) || ((nextPixelData > 1) && (allowShowPrivacyVideo == PrivacyVideoShowing.DrawingFigureInAlarms)))
                //не приватный пиксел, добавляем прямоугольник и прерываем поиск
                {
                    addAndClean(privacyRects, ref leftTopCorner, ref sizeOfRect);
                    return;
                }
                sizeOfRect.Height += 1;
                if (nextY == height - 1)
                {
                    addAndClean(privacyRects, ref leftTopCorner, ref sizeOfRect);
                    return;
                }
            }
        }

        /// <summary>
        /// Subtracts one to undo the shifted corner, then resets the marker and the size for the
        /// next run.
        /// </summary>
        private static void addAndClean(List<RectangleF> privacyRects, ref PointF leftTopCorner, ref SizeF sizeOfRect)
        {
            privacyRects.Add(new RectangleF(new PointF(leftTopCorner.X - 1, leftTopCorner.Y - 1), sizeOfRect));
            leftTopCorner = PointF.Empty;
            sizeOfRect = new SizeF(1, 0);
        }

        /// <summary>
        /// Draws a cell grid over the video. Cells below MinBrightness are skipped. The rest are
        /// green when at or below UserSelectedBrightness and red above it, with opacity growing
        /// linearly from 50 to 200 across the brightness range. Grid lines are drawn on top.
        /// </summary>
        public static void DrawDetectorMask(IVideoFrame videoFrame, IMotionDetectorMask motionDetectorMask, Rectangle videoRectangle)
        {
            // Cell sizes come from getCellSize, using the source frame size when it is known.
            float cellWidth = getCellSize(videoFrame.ActualVideoSourceSize.Width, videoRectangle.Width, motionDetectorMask.Width);
            float cellHeight = getCellSize(videoFrame.ActualVideoSourceSize.Height, videoRectangle.Height, motionDetectorMask.Height);

            long range = Math.Abs(motionDetectorMask.MaxBrightness - motionDetectorMask.MinBrightness);
            for (int y = 0; y < motionDetectorMask.Height; y++)
            {
                for (int x = 0; x < motionDetectorMask.Width; x++)
                {
                    long brightness = motionDetectorMask.GetBrightness(x, y);
                    if (brightness >= motionDetectorMask.MinBrightness)
                    {
                        Color color;
                        int opacity = 200;
                        // With Min 10 and Max 110, a brightness of 60 gives (50 / 100) * 150 + 50
                        // = 125. A zero range keeps the fixed opacity of 200.
                        if (range > 0)
                            opacity = (int) (((float) (brightness - motionDetectorMask.MinBrightness)/range)*150) + 50;
                        if (brightness <= motionDetectorMask.UserSelectedBrightness)
                            color = Color.FromArgb(opacity, 0, 255, 0);
                        else
                            color = Color.FromArgb(opacity, 255, 0, 0);
                        GL.Color4(color);
                        GL.Begin(PrimitiveType.Quads);
                        GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top + cellHeight*y);
                        GL.Vertex2(videoRectangle.Left + cellWidth*(x + 1), videoRectangle.Top + cellHeight*y);
                        GL.Vertex2(videoRectangle.Left + cellWidth*(x + 1), videoRectangle.Top + cellHeight*(y + 1));
                        GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top + cellHeight*(y + 1));
                        GL.End();
                    }
                }
            }

            // Lines run from index 1 through the cell count, so the right and bottom edges are
            // drawn but the left and top edges are not.
            GL.Color4(Color.FromArgb(50, 153, 146, 146));
            GL.Begin(PrimitiveType.Lines);
            for (long x = 1; x <= motionDetectorMask.Width; x++)
            {
                GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top);
                GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top + cellHeight*motionDetectorMask.Height);
            }
            for (long y = 1; y <= motionDetectorMask.Height; y++)
            {
                GL.Vertex2(videoRectangle.Left, videoRectangle.Top + cellHeight*y);
                GL.Vertex2(videoRectangle.Left + cellWidth*motionDetectorMask.Width, videoRectangle.Top + cellHeight*y);
            }
            GL.End();
        }

        /// <summary>
        /// Fills every cell of the object's color mask. Non-binary masks use three bytes per cell,
        /// red, green and blue, at alpha 150. Binary masks use one byte per cell: 1 is green at
        /// alpha 50 and any other value is black at alpha 50. maskIndex keeps counting across rows,
        /// so the byte layout has to match IsBinaryMask.
        /// </summary>
        public static void DrawColorMask(IVideoFrame videoFrame, IDetectorTrackingObject trackingObject,
            Rectangle videoRectangle)
        {
            IColorMask colorMask = trackingObject.ColorMask;

            // Divides the screen size by the cell count directly, without the frame-size step that
            // getCellSize has.
            float cellWidth = (float) videoRectangle.Width/colorMask.Width;
            float cellHeight = (float) videoRectangle.Height/colorMask.Height;

            for (int y = 0, maskIndex = 0; y < colorMask.Height; y++)
            {
                for (int x = 0; x < colorMask.Width; x++)
                {
                    if (!trackingObject.IsBinaryMask)
                    {
                        byte red = colorMask.Mask[maskIndex++];
                        byte green = colorMask.Mask[maskIndex++];
                        byte blue = colorMask.Mask[maskIndex++];
                        GL.Color4(Color.FromArgb(150, red, green, blue));
                    }
                    else
                    {
                        int red = 0;
                        int green = colorMask.Mask[maskIndex++] == 1 ? 255 : 0;
                        int blue = 0;
                        GL.Color4(Color.FromArgb(50, red, green, blue));
                    }

                    GL.Begin(PrimitiveType.Quads);
                    GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top + cellHeight*y);
                    GL.Vertex2(videoRectangle.Left + cellWidth*(x + 1), videoRectangle.Top + cellHeight*y);
                    GL.Vertex2(videoRectangle.Left + cellWidth*(x + 1), videoRectangle.Top + cellHeight*(y + 1));
                    GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top + cellHeight*(y + 1));
                    GL.End();
                }
            }

            GL.Color4(Color.FromArgb(50, 153, 146, 146));
            GL.Begin(PrimitiveType.Lines);
            for (long x = 1; x <= colorMask.Width; x++)
            {
                GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top);
                GL.Vertex2(videoRectangle.Left + cellWidth*x, videoRectangle.Top + cellHeight*colorMask.Height);
            }
            for (long y = 1; y <= colorMask.Height; y++)
            {
                GL.Vertex2(videoRectangle.Left, videoRectangle.Top + cellHeight*y);
                GL.Vertex2(videoRectangle.Left + cellWidth*colorMask.Width, videoRectangle.Top + cellHeight*y);
            }
            GL.End();
        }

        /// <summary>
        /// Draws a vertical smoke bar at the bottom-left of the video, offset by offsetX. Green
        /// fills up to the lower of the current level and the off level. Yellow fills from the off
        /// level up to the lower of the current level and the on level. Red fills from the on level
        /// up to the current level. Tick lines and the two threshold markers are drawn on top, then
        /// offsetX moves past the bar.
        /// </summary>
        public static void DrawSmokeDetectorParams(IVideoFrame videoFrame, ISmokeDetectorParams smokeDetectorParams, Rectangle videoRectangle, ref int offsetX)
        {
            // An integer scale step, for example 1920x1080 gives min(1, 1) = 1, so margin 30, bar
            // width 20 and bar height 200, capped by the width still free.
            int factor = Math.Min(videoRectangle.Width/1000, videoRectangle.Height/1000);
            int marginBottom = 20 + 10*factor;
            int barWidth = 10 + 10*factor;
            // barHeight is worked out before the width check below, which returns without drawing
            // anything and leaves offsetX unchanged.
            int barHeight = Math.Min(100 + 100*factor, videoRectangle.Width - offsetX - marginBottom);
            if (videoRectangle.Size.Width - offsetX < marginBottom)
                return;

            int baseline = videoRectangle.Bottom - marginBottom;
            int leftBar = videoRectangle.Left + offsetX + marginBottom;
            var barBgColor = Color.FromArgb(50, 153, 146, 146);
            GL.Color4(barBgColor);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(leftBar, baseline);
            GL.Vertex2(leftBar, baseline - barHeight);
            GL.Vertex2(leftBar + barWidth, baseline - barHeight);
            GL.Vertex2(leftBar + barWidth, baseline);
            GL.End();

            // The levels are used as pixel heights above the baseline as they are, with no scaling
            // to barHeight.
            long offLevelY = baseline - smokeDetectorParams.OffLevel;
            long onLevelY = baseline - smokeDetectorParams.OnLevel;
            long currentLevelY = baseline - smokeDetectorParams.CurrentLevel;

            var smokeColor = Color.FromArgb(200, 0, 200, 0);
            GL.Color4(smokeColor);
            GL.Begin(PrimitiveType.Quads);
            GL.Vertex2(leftBar, baseline);
            GL.Vertex2((float)leftBar, (float)(smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OffLevel ? currentLevelY : offLevelY));
            GL.Vertex2((float)(leftBar + barWidth), (float)(smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OffLevel ? currentLevelY : offLevelY));
            GL.Vertex2(leftBar + barWidth, baseline);
            GL.End();

            if (smokeDetectorParams.CurrentLevel > smokeDetectorParams.OffLevel)
            {
                var attentionColor = Color.FromArgb(200, 200, 200, 0);
                GL.Color4(attentionColor);
                GL.Begin(PrimitiveType.Quads);
                GL.Vertex2((float)leftBar, (float)offLevelY);
                GL.Vertex2((float)leftBar, (float)(smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OnLevel ? currentLevelY : onLevelY));
                GL.Vertex2((float)(leftBar + barWidth), (float)(smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OnLevel ? currentLevelY : onLevelY));
                GL.Vertex2((float)(leftBar + barWidth), (float)offLevelY);
                GL.End();
            }

            var alertColor = Color.FromArgb(200, 200, 0, 0);
            if (smokeDetectorParams.CurrentLevel > smokeDetectorParams.OnLevel)
            {
                GL.Color4(alertColor);
                GL.Begin(PrimitiveType.Quads);
                GL.Vertex2((float)leftBar, (float)onLevelY);
                GL.Vertex2((float)leftBar, (float)currentLevelY);
                GL.Vertex2((float)(leftBar + barWidth), (float)currentLevelY);
                GL.Vertex2((float)(leftBar + barWidth), (float)onLevelY);
                GL.End();
            }
            GL.Color4(Color.FromArgb(255, 153, 146, 146));
            GL.Begin(PrimitiveType.Lines);
            // A tick every barWidth pixels, for example every 20 px on a 200 px bar.
            for (long y = 0; y <= barHeight; y += barWidth)
            {
                GL.Vertex2((float)(leftBar - 1), (float)(baseline - y));
                GL.Vertex2((float)(leftBar + barWidth), (float)(baseline - y));
            }
            GL.Vertex2(leftBar, baseline);
            GL.Vertex2(leftBar, baseline - barHeight);
            GL.Vertex2(leftBar + barWidth, baseline);
            GL.Vertex2(leftBar + barWidth, baseline - barHeight);
            GL.End();

            GL.Color4(smokeColor);
            GL.Begin(PrimitiveType.Lines);
            // The threshold markers start one pixel left of the bar so they stand out from the
            // ticks.
            GL.Vertex2((float)(leftBar - 1), (float)offLevelY);
            GL.Vertex2((float)(leftBar + barWidth), (float)offLevelY);
            GL.End();

            GL.Color4(alertColor);
            GL.Begin(PrimitiveType.Lines);
            GL.Vertex2((float)(leftBar - 1), (float)onLevelY);
            GL.Vertex2((float)(leftBar + barWidth), (float)onLevelY);
            GL.End();

            // The next indicator starts one margin plus one bar width further right.
            offsetX += (marginBottom + barWidth);
        }

        public static void DrawQueueDetectorParams(IVideoFrame videoFrame, IQueueDetectorParams queueDetectorParams, Rectangle videoRectangle)
        {
            // Queue parameters are drawn through the same brightness grid as the motion detector
            // mask.
            DrawDetectorMask(videoFrame, queueDetectorParams, videoRectangle);
        }

        /// <summary>
        /// Draws three stacked sine waves at the bottom-left, offset by offsetX. They are blue
        /// below the warning threshold, red at or above the alert threshold and yellow in between.
        /// It returns early when less than one margin of width is left.
        /// </summary>
        public static void DrawWaterLevelDetectorParams(IWaterLevelDetectorParams waterLevelParams, Rectangle videoRectangle, ref int offsetX)
        {
            int factor = Math.Min(videoRectangle.Width/1000, videoRectangle.Height/1000);
            int marginBottom = 20 + 10*factor;
            if (videoRectangle.Width - offsetX < marginBottom)
                return;

            if (waterLevelParams.CurrentLevel < waterLevelParams.WarningThresholdLevel)
                GL.Color4(Color.FromArgb(150, 0, 100, 150));
            else if (waterLevelParams.CurrentLevel >= waterLevelParams.AlertThresholdLevel)
                GL.Color4(Color.FromArgb(200, 200, 0, 0));
            else
                GL.Color4(Color.FromArgb(200, 200, 200, 0));

            GL.LineWidth(2);
            // Waves sit 0, 10 and 20 px above the bottom margin.
            for (int l = 0; l != 30; l += 10)
            {
                GL.Begin(PrimitiveType.LineStrip);
                // Ten samples from 0 to 360 degrees, each placed at i / 8 px, so a wave spans 45
                // px and is cut off at the video's right edge.
                for (int i = 0; i <= 360; i += 40)
                {
                    float x = i/8f + videoRectangle.Left + offsetX + marginBottom;
                    if (x > videoRectangle.Right)
                        break;

                    // Amplitude is 5 px and one full period spans the wave.
                    double y = 5*Math.Sin(i*2*Math.PI/360) + videoRectangle.Bottom - marginBottom - l;
                    GL.Vertex2(x, y);
                }
                GL.End();
            }
            GL.LineWidth(1);

            // The 45 here matches the wave span of 360 / 8 px.
            offsetX += (marginBottom + 45);
        }

        /// <summary>
        /// When the frame size is known, the product reduces to screen / cells, for example 800 /
        /// 1600 * (1600 / 32) = 25 = 800 / 32. Otherwise screen / cells is returned directly.
        /// </summary>
        private static float getCellSize(int videoFrameSize, int screenSize, long cellCount)
        {
            if (videoFrameSize > 0)
                return (float) screenSize/videoFrameSize*((float) videoFrameSize/cellCount);

            return (float) screenSize/cellCount;
        }
    }
}
