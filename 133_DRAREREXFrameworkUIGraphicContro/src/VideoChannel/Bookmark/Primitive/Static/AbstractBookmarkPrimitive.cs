/*
 * Base class for static bookmark shapes. It holds the drawing area, a renderer that owns arrow
 * visibility, the rectangle of the comment view the arrow points to, and a dirty flag.
 * UpdateElementsLocations stores a new view rectangle and marks the primitive invalid. Subclasses
 * supply Draw, the time points and the per-time getters, and call the generic
 * UpdatePrimitiveByCurrentTime to pick the shape for the current playback time from a time-keyed
 * dictionary. Every change sets IsInvalidated for subclasses to act on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.StaticPrimitive;
using DRAREREX.Framework.Utility;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Bookmark.Primitive.Static
{
    public abstract class AbstractBookmarkPrimitive : IBookmarkPrimitive
    {
        /// <summary>
        /// Grace period after the last keyed time during which the last shape still counts as
        /// current.
        /// </summary>
        private const int TIME_TOLERANCE_MS = 500;

        protected readonly IVideoFrameDrawingArea DrawingArea;

        private readonly IBookmarkPrimitiveRenderer _renderer;

        protected Point ArrowBegin;
        protected Point ArrowEnd;

        protected Rectangle CurrentCommentViewRectangle;
        public abstract EAreaType AreaType { get; }
        public abstract string AreaName { get; }

        public abstract Geometry Area { get; }

        /// <summary>
        /// Starts true so a new primitive counts as changed before its first draw.
        /// </summary>
        protected bool IsInvalidated = true;

        public abstract void Draw(IPrimitiveStyle style);

        public abstract DateTime[] GetTimePoints();

        protected AbstractBookmarkPrimitive(IVideoFrameDrawingArea drawingArea, IBookmarkPrimitiveRenderer renderer)
        {
            DrawingArea = drawingArea;
            _renderer = Guard.ArgumentNotNull(renderer, nameof(renderer));
            CurrentCommentViewRectangle = Rectangle.Empty;
        }

        public bool IsArrowVisible
        {
            get => _renderer.IsArrowVisible;
            set => _renderer.IsArrowVisible = value;
        }

        public bool IsVisible { get; set; }

        public void UpdateElementsLocations(Rectangle arrowOwnerRectangle)
        {
            CurrentCommentViewRectangle = arrowOwnerRectangle;
            Invalidate();
        }

        /// <summary>
        /// These base getters throw NotImplementedException, so a caller needs a subclass that
        /// overrides the getter for its own shape kind.
        /// </summary>
        public virtual PointF GetPoint(DateTime timePoint)
        {
            throw new NotImplementedException();
        }

        public virtual RectangleF GetRectangle(DateTime timePoint)
        {
            throw new NotImplementedException();
        }

        public virtual EllipsF GetEllipse(DateTime timePoint)
        {
            throw new NotImplementedException();
        }

        public virtual void UpdatePrimitiveByCurrentTime(DateTime time)
        {
        }

        /// <summary>
        /// Picks the latest key not after time, assuming keys enumerate in ascending order; a
        /// single key is always chosen. Example: keys 10:00:00, :02 and :04 with time :03 give a
        /// limit of :04.5, and the loop stops at :04, leaving :02. Time :05 is past the limit and a
        /// time before the first key finds nothing; both give default.
        /// </summary>
        protected void UpdatePrimitiveByCurrentTime<TPrimitive>(
            DateTime time,
            IDictionary<DateTime, TPrimitive> primitives,
            ref TPrimitive currentPrimitive)
        {
            if (!primitives.Keys.Any())
                return;

            var key = DateTime.MinValue;
            if (primitives.Keys.Count == 1)
                key = primitives.Keys.First();
            else
            {
                var lastTime = primitives.Keys.Last().AddMilliseconds(TIME_TOLERANCE_MS);
                if (time <= lastTime)
                    foreach (var timePoint in primitives.Keys)
                    {
                        if (timePoint > time)
                            break;

                        key = timePoint;
                    }
            }

            var newPrimitive = key == DateTime.MinValue
               ? default(TPrimitive)
               : primitives[key];

            // Invalidates only when the chosen shape differs, so repeated calls with the same
            // result leave the flag alone; the static Equals also handles default values.
            if (Equals(newPrimitive, currentPrimitive))
                return;

            currentPrimitive = newPrimitive;
            Invalidate();
        }

        protected void Invalidate()
        {
            IsInvalidated = true;
        }

        public virtual void Dispose()
        {
        }
    }
}
