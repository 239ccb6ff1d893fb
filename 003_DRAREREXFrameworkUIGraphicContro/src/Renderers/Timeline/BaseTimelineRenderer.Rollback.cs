using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline
{
	/// <summary>
	/// The single-track drawing of the rollback timeline (RollbackTimelineRenderer), whose style holds
	/// the same four segment images as the archive timeline's.
	/// </summary>
	public abstract partial class BaseTimelineRenderer
	{
		/// <summary>
		/// The background's display list is compiled again while the style is invalidated.
		/// </summary>
		protected bool ShouldCallListBeUpdated
		{
			get { return ShouldImageListBeUpdated; }
		}

		protected void CheckBaseStyle(IRollbackTimelineStyle style)
		{
			if (IsDisposed || !ShouldImageListBeUpdated)
				return;

			_textureIdWithoutRecord = ImageCache.Add(style.WithoutRecord);
			_textureIdArchive = ImageCache.Add(style.Archive);
			_textureIdDetectorTriggering = ImageCache.Add(style.DetectorTriggering);
			_textureIdAlert = ImageCache.Add(style.Alert);
		}

		/// <summary>
		/// Draws the track's segments that start above offset, as DrawTracks does, cut at offset.
		/// </summary>
		protected void DrawTrack(IRollbackTimelineStyle style, ITrackUI track, bool isSelected, int offset)
		{
			if (IsDisposed || track == null)
				return;

			CheckBaseStyle(style);

			GL.Color4(Color.White);

			SegmentTypeUI prevSegmentType = SegmentTypeUI.WithoutRecord;
			int texId = GetSegmentTextureId(prevSegmentType, isSelected);
			Rectangle prevRect = Rectangle.Empty;

			foreach (ISegmentUI segment in track.Segments)
			{
				if (prevSegmentType != segment.Type)
				{
					prevSegmentType = segment.Type;
					prevRect = Rectangle.Empty;
					texId = GetSegmentTextureId(prevSegmentType, isSelected);
				}

				if (segment.Top >= offset)
					continue;

				var rect = new Rectangle(track.Location, MathHelper.Round(segment.Top), track.Width, Math.Max(MathHelper.Round(segment.Bottom - segment.Top), 1));
				if (rect.Bottom > offset)
				{
					rect.Height = Math.Max(offset - rect.Top, 1);
				}

				if (rect.Width <= 0 || rect.Height <= 0)
					continue;

				if (prevRect.IsEmpty || !rect.Contains(prevRect))
				{
					prevRect = rect;
					if (texId != -1)
					{
						ImageCache.Draw(texId, rect);
					}
				}
			}
		}
	}
}
