/*
 * A read-only point bookmark whose position follows keyframes of relative points keyed by time.
 * UpdatePrimitiveByCurrentTime chooses the current relative point. Draw then maps it to zoomed
 * absolute coordinates, derives an arrow from the comment box, and caches the result until
 * invalidation. Area serialises all keyframes into a protobuf Geometry with UTC timestamps.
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
    public class PointBookmarkPrimitive: AbstractBookmarkPrimitive
    {
                private readonly IBookmarkPointPrimitiveRenderer _renderer;
        private PointF _relativePoint;
        private Point _point;
        /// <summary>
        /// Stored without a null check, so later reads assume the caller passed a dictionary.
        /// </summary>
        private readonly IDictionary<DateTime, PointF> _relativePoints;

        public PointBookmarkPrimitive(IBookmarkPointPrimitiveRenderer renderer, IDictionary<DateTime, PointF> relativePoints, IVideoFrameDrawingArea drawingArea)
            : base(drawingArea, renderer)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            _relativePoints = relativePoints;
        }

        public override EAreaType AreaType => EAreaType.Area;

        public override string AreaName => StringResources.Bookmark_Geometry_Point;

        public override Geometry Area => new Geometry
        {
            Points = new Geometry.Types.Points
            {
                Points_ = { _relativePoints.Select(p => new Geometry.Types.Point
                {
                    Timestamp = Timestamp.FromDateTime(p.Key.ToUniversalTime()),
                    Point_ = new Norvivio.Bl.Primitive.Point(p.Value)
                })}
            }
        };

        public override void Draw(IPrimitiveStyle style)
        {
            if (style == null) return;

            if (IsInvalidated)
            {
                bool outOfRange;
                // PointF.IsEmpty is true at (0,0), so a relative point exactly at the origin is
                // treated as absent and not drawn. The out-of-range result is not used.
                _point = _relativePoint.IsEmpty ? Point.Empty : DrawingArea.GetZoomedAbsoluteCoord(_relativePoint, out outOfRange, false, false);
                if (!_point.IsEmpty)
                {
                    ArrowBegin = PrimitiveHelper.GetArrowBegin(CurrentCommentViewRectangle, _point);
                    // The arrow collapses to a single point when the comment box covers the point;
                    // otherwise it runs straight to the point.
                    ArrowEnd = CurrentCommentViewRectangle.Contains(_point) ? ArrowBegin : _point;
                }

                IsInvalidated = false;
            }

            // Also true when the absolute point maps to (0,0).
            if (_point.IsEmpty)
                return;

            _renderer.Draw(style, _point, ArrowBegin, ArrowEnd);
        }

        public override DateTime[] GetTimePoints()
        {
            return _relativePoints.Keys.ToArray();
        }

        public override PointF GetPoint(DateTime timePoint)
        {
            // Exact-time lookup. Times between keyframes yield PointF.Empty.
            if (!_relativePoints.TryGetValue(timePoint, out var relativePoint))
                return PointF.Empty;

            return relativePoint;
        }

        public override void UpdatePrimitiveByCurrentTime(DateTime time)
        {
            UpdatePrimitiveByCurrentTime(time, _relativePoints, ref _relativePoint);
        }
    }
}
