/*
 * A read-only rectangle bookmark that follows keyframes of relative rectangles keyed by time.
 * UpdatePrimitiveByCurrentTime chooses the current rectangle. After each invalidation, Draw
 * rebuilds the absolute rectangle and the arrow points once, then renders them, passing an
 * optional privacy mask renderer. Area serialises all keyframes into a protobuf Geometry with UTC
 * timestamps.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Google.Protobuf.WellKnownTypes;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.LocalizableResources;
using Geometry = Norvivio.Bl.Bookmarks.Geometry;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static
{
    public class RectangleBookmarkPrimitive: AbstractBookmarkPrimitive
    {
        private readonly IBookmarkRectanglePrimitiveRenderer _renderer;
        private readonly IPrivacyMaskRenderer _privacyMaskRenderer;
        /// <summary>
        /// Stored without a null check, unlike the renderer.
        /// </summary>
        private readonly IDictionary<DateTime, RectangleF> _relativeRects;
        /// <summary>
        /// Relative rectangle for the current time. RectangleF.IsEmpty is true whenever width or
        /// height is zero or less, so such a keyframe draws nothing.
        /// </summary>
        private RectangleF _relativeRectangle;
        private Rectangle _rectangleToDraw;

        public RectangleBookmarkPrimitive(IBookmarkRectanglePrimitiveRenderer renderer, IDictionary<DateTime, RectangleF> rectangles, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer = null)
            : base(drawingArea, renderer)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            _privacyMaskRenderer = privacyMaskRenderer;
            _relativeRects = rectangles;
        }

        public override void Draw(IPrimitiveStyle style)
        {
            if (style == null) return;

            if (IsInvalidated)
            {
                // Conversion to drawing-area pixels happens only on invalidation. Later draws
                // reuse _rectangleToDraw.
                _rectangleToDraw = _relativeRectangle.IsEmpty ? Rectangle.Empty : PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(_relativeRectangle, DrawingArea);
                if (!_rectangleToDraw.IsEmpty)
                {
                    // The helper returns both arrow ends as a pair, computed from the comment box
                    // and the absolute rectangle.
                    var arrowCoordinates = PrimitiveHelper.GetArrowCoordinates(CurrentCommentViewRectangle, _rectangleToDraw);
                    ArrowBegin = arrowCoordinates.First;
                    ArrowEnd = arrowCoordinates.Second;
                }

                IsInvalidated = false;
            }

            // Skips the renderer when there is no current rectangle or the conversion gave an
            // empty rectangle.
            if (_rectangleToDraw.IsEmpty)
                return;

            _renderer.Draw(style, _rectangleToDraw, ArrowBegin, ArrowEnd, DrawingArea, _privacyMaskRenderer);
        }

        public override EAreaType AreaType => EAreaType.Area;

        public override string AreaName => StringResources.Bookmark_Geometry_Rectangle;

        public override Geometry Area => new Geometry
        {
            Rectangles = new Geometry.Types.Rectangles
            {
                Rectangles_ = { _relativeRects.Select(r => new Geometry.Types.Rectangle
                {
                    Timestamp = Timestamp.FromDateTime(r.Key.ToUniversalTime()),
                    Rectangle_ = new Norvivio.Bl.Primitive.Rectangle(r.Value)
                })}
            }
        };

        public override DateTime[] GetTimePoints()
        {
            return _relativeRects.Keys.ToArray();
        }

        public override RectangleF GetRectangle(DateTime timePoint)
        {
            // Exact-time lookup. Missing times return RectangleF.Empty.
            if (!_relativeRects.TryGetValue(timePoint, out var relativeRectangle))
                return RectangleF.Empty;

            return relativeRectangle;
        }

        public override void UpdatePrimitiveByCurrentTime(DateTime time)
        {
            UpdatePrimitiveByCurrentTime(time, _relativeRects, ref _relativeRectangle);
        }
    }
}
