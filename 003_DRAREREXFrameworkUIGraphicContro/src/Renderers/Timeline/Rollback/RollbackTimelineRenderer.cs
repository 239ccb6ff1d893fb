/*
 * Draws a rollback timeline. The background and track are compiled into an OpenGL display list
 * that is replayed until the base class reports it must be rebuilt. The cursor line is drawn
 * directly on each Draw call. The list id and the size the list was built for are kept in fields,
 * and Dispose deletes the list.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline.Rollback
{
	public class RollbackTimelineRenderer : BaseTimelineRenderer, IRollbackTimelineRenderer, IBaseTimelineRenderer, IGraphicControlRenderer, IDisposable
	{
		private Size _glListCachedSize;

		/// <summary>
		/// -1 means no display list is allocated yet. GetCallList receives the current value and
		/// returns the id to use.
		/// </summary>
		private int _glListId;

		public RollbackTimelineRenderer()
		{
			_glListId = -1;
		}

		public override void Dispose()
		{
			if (!base.IsDisposed)
			{
				OpenGLHelper.DeleteCallList(_glListId);
				_glListId = -1;
				base.Dispose();
			}
		}

		public void Draw(IRollbackTimeline timeline)
		{
			if (!base.IsDisposed)
			{
				Guard.ArgumentNotNull(timeline, "timeline");
				// The cursor line is drawn only when the cursor time lies inside the visible
				// range, inclusive at both ends.
				if (timeline.CursorTime >= timeline.Range.Begin && timeline.CursorTime <= timeline.Range.End)
				{
					OpenGLHelper.DisableTexture2D();
					GL.Color3(Color.Black);
					GL.Begin(PrimitiveType.Lines);
					// A horizontal line at the rounded cursor offset, from the tracks area's left
					// edge to an x equal to its width.
					GL.Vertex2(timeline.TracksAreaBounds.Left, (int)Math.Round(timeline.CursorOffset));
					GL.Vertex2(timeline.TracksAreaBounds.Width, (int)Math.Round(timeline.CursorOffset));
					GL.End();
					OpenGLHelper.EnableTexture2D();
				}
			}
		}

		public void DrawBackground(IRollbackTimeline timeline)
		{
			if (!base.IsDisposed)
			{
				Guard.ArgumentNotNull(timeline, "timeline");
				_glListId = GetCallList(_glListId);
				// When ExecuteCallList returns false, the list is recompiled. CompileAndExecute
				// records and draws in one pass, so this frame still shows the background.
				if (!ExecuteCallList(timeline, ShouldCallListBeUpdated, _glListCachedSize, _glListId))
				{
					// Style images are refreshed before recording, so the list binds the updated
					// image cache.
					CheckStyle(timeline.Style);
					GL.NewList(_glListId, ListMode.CompileAndExecute);
					ImageCache.Bind();
					DrawTimelineBackground(timeline);
					int cursorOffset = (int)Math.Round(timeline.CurrentDateTimeOffset);
					DrawTrack(timeline.Style, timeline.Track, false, cursorOffset);
					GL.EndList();
					// Stores the size the list was built for, which ExecuteCallList receives on
					// later calls.
					_glListCachedSize = timeline.Size;
				}
			}
		}

		private static void DrawTimelineBackground(IRollbackTimeline timeline)
		{
			// The height is split at the current time offset, with "before" above and "after"
			// below. For height 200 and offset 80, before covers 0 to 80, and after starts at 80
			// with height 200.
			RectangleF beforeCurrentTimeArea = new RectangleF(0f, 0f, 0f, 0f);
			RectangleF afterCurrentTimeArea = new RectangleF(0f, 0f, 0f, 0f);
			float currentDateTimeOffset = timeline.CurrentDateTimeOffset;
			if (currentDateTimeOffset <= 0f)
			{
				afterCurrentTimeArea = new RectangleF(0f, 0f, timeline.Width, timeline.Height);
			}
			else if (currentDateTimeOffset >= (float)timeline.Height)
			{
				beforeCurrentTimeArea = new RectangleF(0f, 0f, timeline.Width, timeline.Height);
			}
			else
			{
				beforeCurrentTimeArea = new RectangleF(0f, 0f, timeline.Width, currentDateTimeOffset);
				afterCurrentTimeArea = new RectangleF(0f, currentDateTimeOffset, timeline.Width, timeline.Height);
			}
			// Empty areas are skipped. The after area is drawn first, then the before area.
			if (afterCurrentTimeArea.Height > 0f)
			{
				OpenGLHelper.DrawFilledRectangle(afterCurrentTimeArea, timeline.Style.BackgroundColorAfterCurrentTime);
			}
			if (beforeCurrentTimeArea.Height > 0f)
			{
				OpenGLHelper.DrawFilledRectangle(beforeCurrentTimeArea, timeline.Style.BackgroundColorBeforeCurrentTime);
			}
		}

		private void CheckStyle(IRollbackTimelineStyle style)
		{
			// Nothing happens unless the base class has flagged image updates as pending. The flag
			// is cleared once the cache is rebuilt.
			if (base.IsDisposed || !ShouldImageListBeUpdated || style == null)
			{
				return;
			}
			ImageCache.Clear();
			ImageCache.Bind();
			CheckBaseStyle(style);
			ShouldImageListBeUpdated = false;
		}
	}
}
