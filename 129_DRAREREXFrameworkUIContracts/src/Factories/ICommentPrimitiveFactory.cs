/*
 * Declares how to create comment drawing primitives on a video frame drawing area. Editable shapes
 * are built from a single integer rectangle, point or ellipse. Static ones are built from a point,
 * or from rectangles or ellipses keyed by DateTime. Mask variants also take an IMosaicRenderer,
 * and the export-area creator returns the same editable rectangle type as the plain rectangle
 * creator.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.EditablePrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
  public interface ICommentPrimitiveFactory
  {
    #region funcs
    
    IEditableCommentRectanglePrimitive CreateEditableRectanglePrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea);

    IEditableCommentPrimitive CreateEditableRectangleMaskPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer);

    IEditableCommentRectanglePrimitive CreateExportAreaPrimitive(Rectangle rectangle, IVideoFrameDrawingArea drawingArea);

    /// <summary>
    /// Takes one floating-point rectangle per DateTime key, unlike the single integer Rectangle
    /// taken by the editable creators.
    /// </summary>
    ICommentPrimitive CreateRectanglePrimitive(IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea);

    ICommentPrimitive CreateRectangleMaskPrimitive(IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer);

    IEditableCommentPointPrimitive CreateEditableCommentPointPrimitive(Point point, IVideoFrameDrawingArea drawingArea);

    /// <summary>
    /// Takes a PointF, while the editable point creator takes an integer Point.
    /// </summary>
    ICommentPrimitive CreatePointPrimitive(PointF point, IVideoFrameDrawingArea drawingArea);

    IEditableEllipseCommentPrimitive CreateEditableEllipseCommentPrimitive(Ellipse ellips, IVideoFrameDrawingArea drawingArea);

    IEditableCommentPrimitive CreateEditableEllipseMaskCommentPrimitive(Ellipse ellips, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer);

    ICommentPrimitive CreateEllipsePrimitive(IDictionary<DateTime, EllipsF> ellipses, IVideoFrameDrawingArea drawingArea);

    ICommentPrimitive CreateEllipseMaskPrimitive(IDictionary<DateTime, EllipsF> ellipses, IVideoFrameDrawingArea drawingArea, IMosaicRenderer mosaicRenderer);
    #endregion
  }
}
