/*
 * Turns a bookmark's per-camera geometry into drawable primitives through an injected factory, all
 * bound to one video drawing area. BuildArea and BuildTrack ask the bookmark for its area type on
 * the given camera and pick the geometry. They pass it to buildGeometry, which chooses a factory
 * method by area type and by the geometry's oneof case. Privacy-mask primitives also need a
 * renderer from the manager that a BuildPrivacyMaskRenderer overload must create first; until then
 * they come back null. The static Get* helpers turn timestamped protobuf lists into dictionaries
 * keyed by local time, and the builder disposes the renderer manager it owns.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Bookmarks;
using Google.Protobuf.WellKnownTypes;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive
{
    public class BookmarkPrimitiveBuilder : IDisposable
    {
        private readonly IBookmarkPrimitiveFactory _primitiveFactory;
        private readonly IVideoFrameDrawingArea _drawingArea;

        /// <summary>
        /// Created by BuildPrivacyMaskRenderer and replaced on each later call; while it is null no
        /// privacy-mask primitive can be built.
        /// </summary>
        private IPrivacyMaskRendererManager _privacyMaskRendererManager;

        public BookmarkPrimitiveBuilder(IBookmarkPrimitiveFactory primitiveFactory, IVideoFrameDrawingArea drawingArea)
        {
            _primitiveFactory = Guard.ArgumentNotNull(primitiveFactory, nameof(primitiveFactory));
            _drawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
        }

        public void BuildPrivacyMaskRenderer(ITextureHolder textureHolder)
        {
            // The previous manager is disposed before it is replaced, so at most one manager is
            // live; the video-frame overload below does the same.
            _privacyMaskRendererManager?.Dispose();
            _privacyMaskRendererManager = new PrivacyMaskRendererManager(textureHolder);
        }

        public void BuildPrivacyMaskRenderer(IVideoFrame videoFrame)
        {
            _privacyMaskRendererManager?.Dispose();
            _privacyMaskRendererManager = new PrivacyMaskRendererManager(videoFrame);
        }

        public IBookmarkPrimitive BuildArea(ICameraAdapter camera, Norvivio.Bl.Bookmarks.Bookmark bookmark, out Norvivio.Bl.Bookmarks.Geometry area)
        {
            // Set first so each early return leaves the caller with a null area.
            area = null;

            var areaType = bookmark.GetAreaType(camera);
            if (areaType == EAreaType.None)
                return null;

            area = bookmark.GetArea(camera);
            // The out area keeps the fetched geometry even when buildGeometry returns null for an
            // unsupported shape or a missing mask renderer.
            return area == null ? null : buildGeometry(areaType, area);
        }

        public IBookmarkPrimitive BuildTrack(ICameraAdapter camera, Norvivio.Bl.Bookmarks.Bookmark bookmark)
        {
            var areaType = bookmark.GetAreaType(camera);
            if (areaType == EAreaType.None)
                return null;

            // A recorded track is preferred; if there is none, the static area is used, so a
            // bookmark with only an area still gets a primitive here.
            var geometry = bookmark.GetTrack(camera) ?? bookmark.GetArea(camera);
            return geometry == null ? null : buildGeometry(areaType, geometry);
        }

        public void Dispose()
        {
            _privacyMaskRendererManager?.Dispose();
        }

        public static IDictionary<DateTime, PointF> GetPoints(Norvivio.Bl.Bookmarks.Geometry.Types.Points nblPoints)
        {
            var points = new Dictionary<DateTime, PointF>();
            // A null argument or a null list yields an empty dictionary, never null.
            if (nblPoints?.Points_ == null)
            {
                return points;
            }

            nblPoints.Points_.ForEach(p =>
            {
                // The protobuf timestamp converts to a UTC DateTime and is then shifted to local
                // time, so every key is a local DateTime.
                var key = p.Timestamp.ToDateTime().ToLocalTime();
                // Duplicate timestamps keep the first entry: points (1,1) then (2,2), both stamped
                // 12:00:01, give one key mapped to (1,1).
                if (!points.ContainsKey(key))
                    points.Add(key, (PointF)p.Point_);
            });

            return points;
        }

        public static IDictionary<DateTime, RectangleF> GetRectangles(Norvivio.Bl.Bookmarks.Geometry.Types.Rectangles nblRectangles)
        {
            var rectangles = new Dictionary<DateTime, RectangleF>();
            if (nblRectangles?.Rectangles_ == null)
            {
                return rectangles;
            }

            nblRectangles.Rectangles_.ForEach(r =>
            {
                var key = r.Timestamp.ToDateTime().ToLocalTime();
                // Same first-wins rule for duplicate timestamps as in GetPoints.
                if (!rectangles.ContainsKey(key))
                    rectangles.Add(key, (RectangleF)r.Rectangle_);
            });

            return rectangles;
        }

        public static IDictionary<DateTime, EllipsF> GetEllipses(Norvivio.Bl.Bookmarks.Geometry.Types.Ellipses nblEllipses)
        {
            var ellipses = new Dictionary<DateTime, EllipsF>();
            if (nblEllipses?.Ellipses_ == null)
            {
                return ellipses;
            }

            nblEllipses.Ellipses_.ForEach(e =>
            {
                var key = e.Timestamp.ToDateTime().ToLocalTime();
                if (!ellipses.ContainsKey(key))
                    ellipses.Add(key, (EllipsF)e.Ellipse_);
            });

            return ellipses;
        }

        private IBookmarkPrimitive buildGeometry(EAreaType areaType, Geometry geometry)
        {
            // Area bookmarks accept points, rectangles or ellipses, while privacy masks accept
            // only rectangles or ellipses; any other area type or geometry case gives null.
            switch (areaType)
            {
                case EAreaType.Area:
                    return
                        geometry.ValueCase == Geometry.ValueOneofCase.Points
                            ? _primitiveFactory.CreatePointPrimitive(GetPoints(geometry.Points), _drawingArea)
                            : geometry.ValueCase == Geometry.ValueOneofCase.Rectangles
                                ? _primitiveFactory.CreateRectanglePrimitive(GetRectangles(geometry.Rectangles), _drawingArea)
                                : geometry.ValueCase == Geometry.ValueOneofCase.Ellipses
                                    ? _primitiveFactory.CreateEllipsePrimitive(GetEllipses(geometry.Ellipses), _drawingArea) as IBookmarkPrimitive
                                    : null;
                case EAreaType.PrivacyMask:
                    return buildPrivacyMaskGeometry(geometry);
                default:
                    return null;
            }
        }

        private IBookmarkPrimitive buildPrivacyMaskGeometry(Geometry geometry)
        {
            // With no renderer from BuildPrivacyMaskRenderer a mask primitive cannot be made, so
            // null is returned.
            if (_privacyMaskRendererManager == null)
                return null;

            return
                geometry.ValueCase == Geometry.ValueOneofCase.Rectangles
                    ? _primitiveFactory.CreateRectangleMaskPrimitive(GetRectangles(geometry.Rectangles), _drawingArea, _privacyMaskRendererManager.GetRenderer())
                    : geometry.ValueCase == Geometry.ValueOneofCase.Ellipses
                        ? _primitiveFactory.CreateEllipseMaskPrimitive(GetEllipses(geometry.Ellipses), _drawingArea, _privacyMaskRendererManager.GetRenderer()) as IBookmarkPrimitive
                        : null;
        }
    }
}
