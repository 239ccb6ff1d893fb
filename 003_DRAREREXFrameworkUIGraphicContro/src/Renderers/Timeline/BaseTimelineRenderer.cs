/*
 * Base for timeline renderers. It draws each track's segments as cached images cut off at a
 * vertical offset, and bookmark segments as dashed centre lines. CheckBaseStyle adds four segment
 * images to ImageCache and stores the ids that GetSegmentTextureId returns. It does this while
 * ShouldImageListBeUpdated is set, which the constructor and InvalidateStyle do. DrawTracks checks
 * the style, draws the non-bookmark segments track by track, collects bookmark rectangles, and
 * then draws all bookmarks in one dashed-line call using the bookmark style's colours and width.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Archive;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using System;
using System.Linq;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline
{
	public abstract partial class BaseTimelineRenderer : GraphicControlRenderer, IBaseTimelineRenderer
	{
		private int _textureIdWithoutRecord;
		private int _textureIdArchive;
		private int _textureIdDetectorTriggering;
		private int _textureIdAlert;

		protected bool ShouldImageListBeUpdated;

		protected readonly ImageList ImageCache;

		protected BaseTimelineRenderer()
		{
			ImageCache = new ImageList();
			AddDisposable(ImageCache);
			ShouldImageListBeUpdated = true;
		}

		public void InvalidateTrackCache()
		{
		}

		public override void InvalidateStyle()
		{
			ShouldImageListBeUpdated = true;
			base.InvalidateStyle();
		}


		/// <summary>
		/// offset is a y limit: segments starting at or below it are skipped, and segments crossing
		/// it are cut to end there.
		/// </summary>
		protected void DrawTracks(
			IArchiveTimelineStyle style, IEnumerable<IArchiveTrackUi> tracks, 
			Guid selectedTrackId, int offset)
		{
			if (IsDisposed || tracks.IsNullOrEmpty())
				return;

			CheckBaseStyle(style);


			GL.Color4(Color.White);

			var bookmarkRects = new List<Rectangle>();

			tracks.ForEach(track =>
			{
				bool isSelected = track.TrackId == selectedTrackId;

				// Each track starts as WithoutRecord so texId is valid before the first segment.
				// The id is looked up again only when the segment type changes.
				SegmentTypeUI prevSegmentType = SegmentTypeUI.WithoutRecord;
				int texId = GetSegmentTextureId(prevSegmentType, isSelected);
				Rectangle prevRect = Rectangle.Empty;

				foreach (ISegmentUI segment in track.Segments)
				{
					if (prevSegmentType != segment.Type)
					{
						prevSegmentType = segment.Type;
						prevRect = Rectangle.Empty;

						//В случае, когда смена типа сегмента произошла, необходимо перерисовать сегмент новой текстурой
						texId = GetSegmentTextureId(prevSegmentType, isSelected);
					}

					if(segment.Top>=offset)
						continue;//Сегменты, начинающиеся не раньше offset, не рисуем. 

					// The height is at least 1 pixel; a segment from 10.2 to 10.4 has a rounded
					// height of 0 and is drawn 1 high.
					var rect = new Rectangle(track.Location, MathHelper.Round(segment.Top), track.Width, Math.Max(MathHelper.Round(segment.Bottom - segment.Top), 1));

					if (rect.Bottom > offset)
					{
						// Example: with a top of 90, height 30 and offset 100, the height becomes
						// 10.
						rect.Height = Math.Max(offset - rect.Top, 1);
					}

					if (rect.Width <= 0 || rect.Height <= 0) 
						continue;

					//Начальный сегмент для отрисовки - следующий за предыдущим по площади, иначе - баг текстур! (см US37923)
					if (prevRect.IsEmpty || !rect.Contains(prevRect))
					{
						prevRect = rect;

						//Закладки отрисовываются отдельно, т.к используется другой рендер
						if (prevSegmentType == SegmentTypeUI.NormalBookmark || prevSegmentType == SegmentTypeUI.Bookmark)
						{
							// prevRect has already been updated, so bookmarks follow the same skip
							// rule as images.
							bookmarkRects.Add(rect);
							continue;
						}


						// -1 marks types with no cached image, so nothing is drawn for them.
						if (texId != -1)
						{
							ImageCache.Draw(texId, rect);
						}
					}
				}
			});//FOREACH TRACKS

			if(!bookmarkRects.Any())
				return;


			var lines = new List<PointF[]>();

			bookmarkRects.ForEach(rect =>
			{
				// Each bookmark becomes a vertical line at the rectangle's horizontal centre; x 10
				// with width 5 gives x 12.5.
				var top = new PointF(rect.X + rect.Width/2f, rect.Y);
				var bottom = new PointF(top.X, rect.Y + rect.Height);

				lines.Add(new[] { top, bottom });
			});

			OpenGLHelper.DrawDashedLines(0xF0F0, lines, style.BookmarkTrackStyle.FirstColor, style.BookmarkTrackStyle.SecondColor, style.BookmarkTrackStyle.LineWidth);
		}

		/// <summary>
		/// The base maps the four image-backed types to their cache ids and returns -1 for every
		/// other type, bookmarks included.
		/// </summary>
		protected virtual int GetSegmentTextureId(SegmentTypeUI segmentType, bool isTrackSelected)
		{
			switch (segmentType)
			{
				case SegmentTypeUI.WithoutRecord:
					return _textureIdWithoutRecord;
				case SegmentTypeUI.Archive:
					return _textureIdArchive;
				case SegmentTypeUI.DetectorTriggered:
					return _textureIdDetectorTriggering;
				case SegmentTypeUI.Alert:
					return _textureIdAlert;
				default:
					return -1;
			}
		}

		protected void CheckBaseStyle(IArchiveTimelineStyle style)
		{
			if (IsDisposed || !ShouldImageListBeUpdated)
				return;

			//Добавляем в кеш изображения сегментов.
			_textureIdWithoutRecord = ImageCache.Add(style.WithoutRecord);
			_textureIdArchive = ImageCache.Add(style.Archive);
			_textureIdDetectorTriggering = ImageCache.Add(style.DetectorTriggering);
			_textureIdAlert = ImageCache.Add(style.Alert);
		}
	}
}
