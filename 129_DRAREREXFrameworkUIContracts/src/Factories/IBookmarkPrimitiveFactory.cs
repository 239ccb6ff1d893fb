/*
 * Declares how bookmark primitives for rectangles, points and ellipses are created on a video
 * frame drawing area. The editable variants take one shape value plus an optional set of Geometry
 * types. The static variants take a DateTime-keyed dictionary of float shapes instead. The mask
 * variants also take an IPrivacyMaskRenderer. Aliases fix Rectangle, Point and Ellipse to the
 * System.Drawing and utility types, because the static import also brings Geometry type names into
 * scope.
 */
using static Norvivio.Bl.Bookmarks.Geometry.Types;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Ellipse = DRAREREX.Framework.Utility.Ellipse;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
    public interface IBookmarkPrimitiveFactory
    {
        /// <summary>
        /// This returns the rectangle-specific editable interface, whereas the mask variant below
        /// returns only IEditableBookmarkPrimitive.
        /// </summary>
        IEditableBookmarkRectanglePrimitive CreateEditableRectanglePrimitive(Rectangle rectangle,
            IVideoFrameDrawingArea drawingArea, Rectangles nblRectangles = null);

        IEditableBookmarkPrimitive CreateEditableRectangleMaskPrimitive(Rectangle rectangle,
            IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer, Rectangles nblRectangles = null);

        /// <summary>
        /// The export area takes neither an optional Rectangles set nor a mask renderer.
        /// </summary>
        IEditableBookmarkRectanglePrimitive CreateExportAreaPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea);

        /// <summary>
        /// Each dictionary entry maps a DateTime to a RectangleF, giving one shape per timestamp.
        /// </summary>
        IBookmarkPrimitive CreateRectanglePrimitive(IDictionary<DateTime, RectangleF> rectangles,
            IVideoFrameDrawingArea drawingArea);

        IBookmarkPrimitive CreateRectangleMaskPrimitive(IDictionary<DateTime, RectangleF> rectangles,
            IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer);

        IEditableBookmarkPointPrimitive CreateEditableBookmarkPointPrimitive(Point point, IVideoFrameDrawingArea drawingArea, Points nblPoints = null);

        IBookmarkPrimitive CreatePointPrimitive(IDictionary<DateTime, PointF> points, IVideoFrameDrawingArea drawingArea);

        IEditableEllipseBookmarkPrimitive CreateEditableEllipseBookmarkPrimitive(Ellipse ellipse,
            IVideoFrameDrawingArea drawingArea, Ellipses nblEllipses = null);

        IEditableBookmarkPrimitive CreateEditableEllipseMaskBookmarkPrimitive(Ellipse ellipse,
            IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer, Ellipses nblEllipses = null);

        IBookmarkPrimitive CreateEllipsePrimitive(IDictionary<DateTime, EllipsF> ellipses,
            IVideoFrameDrawingArea drawingArea);

        IBookmarkPrimitive CreateEllipseMaskPrimitive(IDictionary<DateTime, EllipsF> ellipses,
            IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer);
    }
}
