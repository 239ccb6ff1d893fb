/*
 * A read-only ellipse bookmark that follows a set of keyframes, each a relative ellipse keyed by
 * time. UpdatePrimitiveByCurrentTime uses a base helper to choose the current relative ellipse.
 * Draw turns that ellipse into screen coordinates, works out an arrow from the comment box to the
 * ellipse, and caches the results until the primitive is invalidated again. Area serialises every
 * keyframe into a protobuf Geometry with UTC timestamps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Bookmarks;
using Norvivio.Bl.Primitive;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.Utility;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.Framework.UI.LocalizableResources;
using Geometry = Norvivio.Bl.Bookmarks.Geometry;
using Ellipse = DRAREREX.Framework.Utility.Ellipse;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static
{
    public class EllipseBookmarkPrimitive: AbstractBookmarkPrimitive
    {
        private readonly IEllipseBookmarkPrimitiveRenderer _renderer;
        private readonly IPrivacyMaskRenderer _privacyMaskRenderer;
        /// <summary>
        /// Keyframes in coordinates relative to the drawing area, keyed by frame time.
        /// </summary>
        private readonly IDictionary<DateTime, EllipsF> _relativeEllipses;
        /// <summary>
        /// Relative ellipse for the current time. Empty means nothing to draw.
        /// </summary>
        private EllipsF _relativeEllipse = EllipsF.Empty;
        private Ellipse _ellipse;

        public EllipseBookmarkPrimitive(IEllipseBookmarkPrimitiveRenderer renderer, IDictionary<DateTime, EllipsF> relativeEllipses, IVideoFrameDrawingArea drawingArea, IPrivacyMaskRenderer privacyMaskRenderer = null)
            : base(drawingArea, renderer)
        {
            _renderer = Guard.ArgumentNotNull(renderer, "renderer");
            _relativeEllipses = Guard.ArgumentNotNull(relativeEllipses, "relativeEllipses");
            _privacyMaskRenderer = privacyMaskRenderer;
        }

        public override EAreaType AreaType => EAreaType.Area;

        public override string AreaName => StringResources.Bookmark_Geometry_Ellipse;

        /// <summary>
        /// Keys are converted with ToUniversalTime because Timestamp.FromDateTime accepts only UTC
        /// values.
        /// </summary>
        public override Geometry Area => new Geometry
        {
            Ellipses = new Geometry.Types.Ellipses
            {
                Ellipses_ = { _relativeEllipses.Select(e => new Geometry.Types.Ellipse
                {
                    Timestamp = Timestamp.FromDateTime(e.Key.ToUniversalTime()),
                    Ellipse_ = new Norvivio.Bl.Primitive.Ellipse(e.Value)
                })}
            }
        };

        public override void Draw(IPrimitiveStyle style)
        {
            if (style == null) return;
            // Absolute geometry and arrow points are recomputed only after invalidation. Later
            // draws reuse the cached _ellipse.
            if (IsInvalidated)
            {
                if (_relativeEllipse == null)
                    _relativeEllipse = EllipsF.Empty;
                _ellipse = _relativeEllipse.IsEmpty ? Ellipse.Empty : PrimitiveHelper.GetAbsoluteEllipse(_relativeEllipse, DrawingArea);
                if (!_ellipse.IsEmpty)
                {
                    ArrowBegin = PrimitiveHelper.GetArrowBegin(CurrentCommentViewRectangle, _ellipse.Center);
                    // When the comment rectangle already contains the ellipse centre, the arrow
                    // end equals its begin, so the arrow has zero length. Otherwise the arrow ends
                    // at the point the helper finds from the ellipse and the arrow begin.
                    ArrowEnd = CurrentCommentViewRectangle.Contains(_ellipse.Center) ? ArrowBegin : PrimitiveHelper.GetArrowBegin(_ellipse, ArrowBegin, _ellipse.Center);
                }
                IsInvalidated = false;
            }
            // An empty relative ellipse or an empty absolute result skips rendering entirely.
            if (_ellipse.IsEmpty)
                return;

            // The privacy mask renderer may be null for plain area bookmarks, because the
            // constructor defaults it to null.
            _renderer.Draw(style, _ellipse, ArrowBegin, ArrowEnd, DrawingArea, _privacyMaskRenderer);
        }

        public override DateTime[] GetTimePoints()
        {
            return _relativeEllipses.Keys.ToArray();
        }

        public override EllipsF GetEllipse(DateTime timePoint)
        {
            // Lookup is by exact time only. A time between keyframes returns EllipsF.Empty.
            if (!_relativeEllipses.TryGetValue(timePoint, out var ellipse))
                return EllipsF.Empty;

            return ellipse;
        }

        public override void UpdatePrimitiveByCurrentTime(DateTime time)
        {
            UpdatePrimitiveByCurrentTime(time, _relativeEllipses, ref _relativeEllipse);
        }
        
    }
}
