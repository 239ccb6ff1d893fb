/*
 * Builds the drawing primitives for archive bookmarks on a video frame. Each method creates a new
 * renderer and hands it, with the caller's geometry and drawing area, to the matching primitive
 * constructor. Editable primitives start from one shape (rectangle, point or ellipse) plus an
 * optional nbl collection, and they also receive the stored IGraphicControlsFactory. Static
 * primitives take shapes keyed by DateTime and never receive that factory. Mask variants also
 * forward the caller's IPrivacyMaskRenderer, and the class keeps no state beyond the factory
 * reference.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using static Norvivio.Bl.Bookmarks.Geometry.Types;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Bookmark;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Editable;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static;
using DRAREREX.Framework.Utility;
using Rectangle = System.Drawing.Rectangle;
using Point = System.Drawing.Point;
using Ellipse = DRAREREX.Framework.Utility.Ellipse;

namespace DRAREREX.Framework.UI.Factories
{
    /// <summary>
    /// Представляетчика объектов UI компонентов для рисования архивных закладок
    /// </summary>
    public class BookmarkPrimitiveFactory : IBookmarkPrimitiveFactory
    {
        /// <summary>
        /// Set once in the constructor and passed only to the editable primitive constructors; none
        /// of the static primitive constructors here take it.
        /// </summary>
        private readonly IGraphicControlsFactory _factory;

        /// <summary>
        /// Создание объекта вновь создаваемого элемента уи
        /// <param name="factory"> Фабрика </param>
        /// </summary>
        public BookmarkPrimitiveFactory(IGraphicControlsFactory factory)
        {
            _factory = Guard.ArgumentNotNull(factory, "factory");
        }

        /// <summary>
        /// Создание объекта вновь создаваемого элемента уи
        /// </summary>
        public IEditableBookmarkRectanglePrimitive CreateEditableRectanglePrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea, Rectangles nblRectangles = null)
        {
            // Each call gets a fresh renderer, so no two primitives built here share one. The same
            // renderer class also draws the static rectangle in CreateRectanglePrimitive.
            var renderer = new BookmarkRectanglePrimitiveRenderer();
            return new EditableRectangleBookmarkPrimitive(_factory, renderer, rectangle, drawingArea, nblRectangles);
        }

        #region Editable Primitive
        public IEditableBookmarkPrimitive CreateEditableRectangleMaskPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer, Rectangles nblRectangles = null)
        {
            // This differs from the plain editable rectangle only in its masked renderer and the
            // extra IPrivacyMaskRenderer forwarded to the primitive.
            var renderer = new RectangleMaskedBookmarkPrimitiveRenderer();
            return new EditableRectangleMaskBookmarkPrimitive(_factory, renderer, rectangle, drawingArea, privacyMaskRenderer, nblRectangles);
        }

        /// <summary>
        /// Создание объекта вновь создаваемого элемента уи
        /// </summary>
        public IEditableBookmarkRectanglePrimitive CreateExportAreaPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea)
        {
            var renderer = new ExportAreaPrimitiveRenderer();
            // Export areas reuse the editable rectangle primitive with their own renderer. They
            // pass null for nblRectangles because this method has no such parameter.
            return new EditableRectangleBookmarkPrimitive(_factory, renderer, rectangle, drawingArea, null);
        }

        /// <summary>
        /// Создание объекта вновь создаваемого элемента уи
        /// </summary>
        public IEditableBookmarkPointPrimitive CreateEditableBookmarkPointPrimitive(Point pointToDraw, IVideoFrameDrawingArea drawingArea, Points nblPoints = null)
        {
            // The renderer is typed as IBookmarkPrimitiveRenderer and is a
            // BookmarkPrimitiveRenderer, not the BookmarkPointPrimitiveRenderer that
            // CreatePointPrimitive uses for static points.
            IBookmarkPrimitiveRenderer renderer = new BookmarkPrimitiveRenderer();
            return new EditableBookmarkPointPrimitive(_factory, renderer, pointToDraw, drawingArea, nblPoints);
        }
        #endregion

        #region StaticPrimitive
        public IBookmarkPrimitive CreateRectanglePrimitive(IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea)
        {
            // Static primitives take a DateTime-keyed dictionary of float rectangles instead of
            // one integer Rectangle. The dictionary goes straight to the primitive constructor.
            var renderer = new BookmarkRectanglePrimitiveRenderer();
            return new RectangleBookmarkPrimitive(renderer, rectangles, drawingArea);
        }

        public IBookmarkPrimitive CreateRectangleMaskPrimitive(IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
        {
            var renderer = new RectangleMaskedBookmarkPrimitiveRenderer();
            return new RectangleMaskBookmarkPrimitive(renderer, rectangles, drawingArea, privacyMaskRenderer);
        }

        public IBookmarkPrimitive CreatePointPrimitive(IDictionary<DateTime, PointF> points, IVideoFrameDrawingArea drawingArea)
        {
            var renderer = new BookmarkPointPrimitiveRenderer();
            return new PointBookmarkPrimitive(renderer, points, drawingArea);
        }
        #endregion

        #region Editable Ellipse
        public IEditableEllipseBookmarkPrimitive CreateEditableEllipseBookmarkPrimitive(Ellipse ellipse, IVideoFrameDrawingArea drawingArea, Ellipses nblEllipses = null)
        {
            // Ellipse is the DRAREREX.Framework.Utility.Ellipse alias from the usings. The same
            // EllipseBookmarkPrimitiveRenderer class also draws the static ellipse in
            // CreateEllipsePrimitive.
            IEllipseBookmarkPrimitiveRenderer renderer = new EllipseBookmarkPrimitiveRenderer();
            return new EditableEllipseBookmarkPrimitive(_factory, renderer, ellipse, drawingArea, nblEllipses);
        }

        public IEditableBookmarkPrimitive CreateEditableEllipseMaskBookmarkPrimitive(Ellipse ellipse, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer, Ellipses nblEllipses = null)
        {
            // As with rectangles, the editable mask ellipse pairs a masked renderer with the
            // caller's IPrivacyMaskRenderer and the optional nblEllipses.
            var renderer = new EllipseMaskedBookmarkPrimitiveRenderer();
            return new EditableEllipseMaskBookmarkPrimitive(_factory, renderer, ellipse, drawingArea, privacyMaskRenderer, nblEllipses);
        }
        #endregion

        #region StaticPrimitive
        public IBookmarkPrimitive CreateEllipsePrimitive(IDictionary<DateTime, EllipsF> ellipses, IVideoFrameDrawingArea drawingArea)
        {
            // Ellipses arrive as EllipsF values keyed by DateTime, matching the float geometry
            // that every static primitive here takes.
            var renderer = new EllipseBookmarkPrimitiveRenderer();
            return new EllipseBookmarkPrimitive(renderer, ellipses, drawingArea);
        }

        public IBookmarkPrimitive CreateEllipseMaskPrimitive(IDictionary<DateTime, EllipsF> ellipses, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer)
        {
            // Static mask ellipse: same dictionary input, with the masked renderer and the
            // caller's IPrivacyMaskRenderer.
            var renderer = new EllipseMaskedBookmarkPrimitiveRenderer();
            return new EllipseMaskBookmarkPrimitive(renderer, ellipses, drawingArea, privacyMaskRenderer);
        }
        #endregion
    }
}
