/*
 * EllipseCommentPrimitive draws an ellipse comment that can change over time. It keeps a
 * dictionary of ellipses in relative coordinates, keyed by time. UpdatePrimitiveByCurrentTime
 * picks the entry in force at a given time. ResolvePrimitiveToDraw then turns it into an absolute
 * ellipse for the current drawing area, and ResolveArrow aims the arrow from the comment view at
 * that ellipse. Draw passes the absolute ellipse, the arrow, alpha, highlighting and the optional
 * mosaic renderer to the ellipse renderer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Comment.Primitive.Renderer;
using DRAREREX.Framework.Utility;
using CommentPrimitiveType = DRAREREX.BusinessLayer.Contracts.LogicalObjects.CommentPrimitiveType;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.Comment.Primitive.Static
{
	public class EllipseCommentPrimitive : AbstractCommentPrimitive
	{
		public EllipseCommentPrimitive(IEllipseCommentPrimitiveRenderer renderer,
			IDictionary<DateTime, EllipsF> relativeEllipses, IVideoFrameDrawingArea drawingArea,
			IMosaicRenderer mosaicRenderer = null) : base(drawingArea, renderer)
		{
			Renderer = renderer.ArgumentNotNull(nameof(renderer));
			RelativeEllipses = relativeEllipses.ArgumentNotNull(nameof(relativeEllipses));
			// Before any time update, the first entry in enumeration order is shown; with no
			// entries the empty ellipse is used.
			_relativeEllips = RelativeEllipses.Any() ? relativeEllipses.Values.First() : EllipsF.Empty;
			MosaicRenderer = mosaicRenderer;
			ResolvePrimitiveToDraw();
		}

		/// <summary>
		/// The relative ellipses are serialized, not the absolute one, so the result does not
		/// depend on the current drawing area size.
		/// </summary>
		public override CommentPrimitiveSerializationInfo Info => new CommentPrimitiveSerializationInfo
		{
			Type = CommentPrimitiveType.Ellipse,
			Ellipses = RelativeEllipses
		};

		public override void Draw(IPrimitiveStyle style)
		{
			// With no style nothing is drawn.
			if (style == null)
			{
				return;
			}

			Renderer.Draw(style, _ellips, ArrowBegin, ArrowEnd, Alpha, Highlighting, DrawingArea, MosaicRenderer);
		}

		protected override void ResolvePrimitiveToDraw()
		{
			_ellips = PrimitiveHelper.GetAbsoluteEllipse(_relativeEllips, DrawingArea);
		}

		protected override void ResolveArrow()
		{
			ArrowBegin = PrimitiveHelper.GetArrowBegin(CurrentCommentViewRectangle, _ellips.Center);
			// When the ellipse center lies inside the comment view, the arrow has zero length, so
			// no arrow is visible.
			if (CurrentCommentViewRectangle.Contains(_ellips.Center))
			{
				ArrowEnd = ArrowBegin;
			}
			else
			{
				ArrowEnd = PrimitiveHelper.GetArrowBegin(_ellips, ArrowBegin, _ellips.Center);
			}
		}

		public override void UpdatePrimitiveByCurrentTime(DateTime time)
		{
			if (!RelativeEllipses.Any())
			{
				return;
			}

			// The scan keeps the last key before time and stops at the first key at or after it.
			// For keys 10, 20 and 30 it gives 20 for time 25, 10 for time 20, and 10 for time 5,
			// because the first key is the fallback. This holds only when keys enumerate in
			// ascending order.
			var currentTime = RelativeEllipses.Keys.First();
			foreach (var k in RelativeEllipses.Keys)
			{
				if (k >= time)
				{
					break;
				}

				currentTime = k;
			}

			_relativeEllips = RelativeEllipses[currentTime];
			ResolvePrimitiveToDraw();
			// The arrow is recomputed after the absolute ellipse, because ResolveArrow reads
			// _ellips.
			ResolveArrow();
		}

		protected readonly IEllipseCommentPrimitiveRenderer Renderer;
		protected readonly IMosaicRenderer MosaicRenderer;
		protected EllipsF _relativeEllips;
		protected Ellipse _ellips;
		protected readonly IDictionary<DateTime, EllipsF> RelativeEllipses;
	}
}
