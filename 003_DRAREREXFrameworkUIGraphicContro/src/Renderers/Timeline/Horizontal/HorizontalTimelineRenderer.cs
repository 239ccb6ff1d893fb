/*
 * Draws a horizontal timeline with OpenGL: segment strips, gaps without archive shown as hole
 * images with start and end time labels, an out-of-border area before the archive border, tick
 * marks with time labels, and a selection band. Each Draw first loads the text textures this frame
 * needs, keyed by their text. It then frees text textures used in the previous frame but not in
 * this one, and only after that draws. The rectangles of the beginning label and the hole labels
 * are collected and passed to the tick drawing, which skips any tick label that overlaps them.
 * Style images are requested once per renderer instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Horizontal;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.Timeline.Horizontal
{
	public class HorizontalTimelineRenderer : GraphicControlRenderer, IHorizontalTimelineRenderer
	{
		/// <summary>
		/// Set after the first Draw so the style images in loadTextures are requested only once per
		/// instance.
		/// </summary>
		bool _staticCacheLoaded;
		/// <summary>
		/// These sets hold the texts requested this frame and in the previous frame;
		/// removeStaleTextTextures compares and swaps them.
		/// </summary>
		HashSet<string> _activeTextKeys = new HashSet<string>();
		HashSet<string> _previousTextKeys = new HashSet<string>();
		/// <summary>
		/// Widest label width assumed when deciding whether hole labels fit; it is set from one of
		/// the two cached widths below at the start of every Draw.
		/// </summary>
		int _maxTextureWidth;
		/// <summary>
		/// Lazily measured label widths; zero means not measured yet.
		/// </summary>
		int _textureWidthLongTime;
		int _textureWidthLongTimeWithDays;

		public void Draw(IHorizontalTimeline timeline)
		{
			Guard.ArgumentNotNull(timeline, "timeline");

			// Must run before loadWithoutArchiveHoles, which reads _maxTextureWidth.
			calculateMaxTextureWidth(timeline);

			if (!_staticCacheLoaded)
			{
				loadTextures(timeline);
				_staticCacheLoaded = true;
			}

			// Clearing first makes the active set hold only the texts loaded during this Draw.
			_activeTextKeys.Clear();

			loadTimePoints(timeline);
			loadWithoutArchiveHoles(timeline);
			// Has to follow every loadTextTexture call of this frame, otherwise a text needed now
			// but not yet marked active would lose its texture.
			removeStaleTextTextures();
			drawSegments(timeline);
			// The beginning label rectangle seeds the list of hole label rectangles, and the whole
			// list becomes the area tick labels must not overlap; the selection is drawn last,
			// over everything else.
			drawTimePoints(timeline, drawWithoutArchiveSegments(timeline, drawBeginning(timeline)));
			drawSelection(timeline);
		}

		/// <summary>
		/// Draws the out-of-border strip from x=0 to ArchiveBorder at y=21, a dark vertical line at
		/// the border from y=21 to 42, and the beginning label right-aligned to the border; returns
		/// that label's rectangle, or RectangleF.Empty when no label is drawn.
		/// </summary>
		RectangleF drawBeginning(IHorizontalTimeline timeline)
		{
			RectangleF rect = RectangleF.Empty;
			GL.Color3(1f, 1f, 1f);

			if (timeline.ArchiveBorder > 0)
			{
				ITexture holeImage = CreateExpiringTextureFromResource(timeline.Style.OutOfBorderSegmentImage);
				holeImage.Draw(roundRect(new RectangleF(0, 21, timeline.ArchiveBorder, holeImage.OriginalImageSize.Height)));

				GL.Color4(Color.FromArgb(21, 21, 21));
				GL.Begin(PrimitiveType.Lines);
				GL.Vertex2(timeline.ArchiveBorder, 21f);
				GL.Vertex2(timeline.ArchiveBorder, 42f);
				GL.End();

				ITexture textTexture;
				string text = getTextBeginning(timeline);
				// No texture is created here; the label is drawn only if a texture for this text
				// exists, which loadWithoutArchiveHoles creates.
				if (tryGeTexture(text, out textTexture))
				{
					GL.Color4(timeline.Style.TrackBeginTimeTextColor);
					rect = roundRect(new RectangleF(new PointF(timeline.ArchiveBorder - textTexture.OriginalImageSize.Width, 29f), textTexture.OriginalImageSize));
					textTexture.Draw(rect);
				}
			}

			return rect;
		}

		/// <summary>
		/// Formats the first segment's begin as day, abbreviated month and the current culture's
		/// long time pattern, e.g. 14:03:07 on 5 March in an English culture with HH:mm:ss gives "5
		/// Mar 14:03:07"; no segments give "" and a null first segment gives null, and
		/// loadTextTexture skips both.
		/// </summary>
		string getTextBeginning(IHorizontalTimeline timeline)
		{
			if (!timeline.Segments.Any())
			{
				return "";
			}

			var firstSegment = timeline.Segments.FirstOrDefault();

			if (firstSegment == null)
			{
				return null;
			}

			DateTime @begin = firstSegment.Range.Begin;
			return @begin.ToString(string.Format("d MMM {0}", global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern));
		}
		
		/// <summary>
		/// A zero-span selection draws nothing. Otherwise a filled quad spans SelectionBorder.First
		/// to Second from the top of the bounds down to the button offset, with a vertical border
		/// line at each side; texturing is turned off for these untextured primitives and back on
		/// afterwards.
		/// </summary>
		static void drawSelection(IHorizontalTimeline timeline)
		{
			if (timeline.Selection.Span.Ticks == 0) return;

			float selectionButtonBottom = timeline.Bounds.Height - timeline.Style.SelectionChangeButtonBottomOffset;

			GL.Disable(EnableCap.Texture2D);

			GL.Color4(timeline.Style.SelectionColor);
			GL.Begin(PrimitiveType.Quads);
			GL.Vertex2(timeline.SelectionBorder.First, timeline.Bounds.Top);
			GL.Vertex2(timeline.SelectionBorder.Second, timeline.Bounds.Top);
			GL.Vertex2(timeline.SelectionBorder.Second, selectionButtonBottom);
			GL.Vertex2(timeline.SelectionBorder.First, selectionButtonBottom);
			GL.End();

			GL.Color4(timeline.Style.SelectionBorderColor);
			GL.Begin(PrimitiveType.Lines);
			GL.Vertex2(timeline.SelectionBorder.First, timeline.Bounds.Top);
			GL.Vertex2(timeline.SelectionBorder.First, selectionButtonBottom);
			GL.Vertex2(timeline.SelectionBorder.Second, timeline.Bounds.Top);
			GL.Vertex2(timeline.SelectionBorder.Second, selectionButtonBottom);
			GL.End();

			GL.Enable(EnableCap.Texture2D);
		}

		/// <summary>
		/// Only a segment lying wholly left of 0 or wholly right of the width counts as hidden; one
		/// reaching from -5 to 3 is still drawn.
		/// </summary>
		bool isSegmentOutOfVisibleRange(float segmentLeftEdge, float segmentRightEdge, int timelineWidth)
		{
			return segmentRightEdge < 0 || segmentLeftEdge > timelineWidth;
		}

		/// <summary>
		/// Draws each visible no-archive gap as a hole image with its start label on the left and
		/// its end label on the right, and returns every label rectangle, the beginning one
		/// included, whether drawn or not.
		/// </summary>
		IList<RectangleF> drawWithoutArchiveSegments(IHorizontalTimeline timeline, RectangleF rectBeginning)
		{
			var rectangles = new List<RectangleF>
			{
				rectBeginning
			};

			foreach (ISegmentWithRange segment in timeline.WithoutArchiveSegments)
			{
				// The extent is widened by the style's hole padding on both sides, and the hole
				// image starts at the widened left edge.
				float left = segment.Top - timeline.Style.HoleImagePadding.Left;
				float right = segment.Bottom + timeline.Style.HoleImagePadding.Right;

				if (isSegmentOutOfVisibleRange(left, right, timeline.ClientSize.Width))
				{
					continue;
				}

				GL.Color3(1f, 1f, 1f);

				// The hole image is picked by the timeline from the gap's span.
				string holeImage = timeline.GetWithoutArchiveFragmentImage(segment.Range.Span);
				ITexture holeTexture = CreateExpiringTextureFromResource(holeImage);
				holeTexture.Draw(new RectangleF(left, 0, holeTexture.OriginalImageSize.Width, holeTexture.OriginalImageSize.Height));

				GL.Color4(timeline.Style.HorizontalTimelineBreakTextColor);

				ITexture startTimeTexture;
				string startTimeString = segment.Range.Begin.ToLongTimeString();
				if (tryGeTexture(startTimeString, out startTimeTexture))
				{
					Size size = startTimeTexture.OriginalImageSize;
					// The start label ends exactly at the hole image's left edge; its rectangle is
					// kept as a forbidden area even when the label is not drawn.
					var rectF = new RectangleF(left - size.Width, 29, size.Width, size.Height);
					rectangles.Add(rectF);

					// A start label that would reach back over the out-of-border area is not
					// drawn.
					if (rectF.Left > timeline.ArchiveBorder)
					{
						startTimeTexture.Draw(roundRect(rectF));
					}
				}

				ITexture endTimeTexture;
				string endTimeString = rangeEndToString(segment.Range);
				
				if (tryGeTexture(endTimeString, out endTimeTexture))
				{
					Size size = endTimeTexture.OriginalImageSize;
					// The end label starts right after the hole image, so the image width sets the
					// space between the two labels.
					var rectF = new RectangleF(left + holeTexture.OriginalImageSize.Width, 29, size.Width, size.Height);
					rectangles.Add(rectF);
					endTimeTexture.Draw(roundRect(rectF));
				}
			}

			return rectangles;
		}

		/// <summary>
		/// Moves only the X position so that Left becomes MathHelper.Round(Left - 0.01), keeping Y
		/// and size; the 0.01 makes a left edge of exactly 10.5 round as 10.49.
		/// </summary>
		RectangleF roundRect(RectangleF source)
		{
			RectangleF target = source;
			target.Offset(new PointF(MathHelper.Round(target.Left - 0.01) - target.Left, 0));
			return target;
		}

		void drawSegments(IHorizontalTimeline timeline)
		{
			GL.Color3(1f, 1f, 1f);

			foreach (ISegmentWithRange segment in timeline.Segments)
			{
				var topOffset = timeline.Style.SegmentYOffset;

				float left = segment.Top;
				float right = segment.Bottom;

				if (isSegmentOutOfVisibleRange(left, right, timeline.ClientSize.Width))
				{
					continue;
				}

				// Width is at least one pixel, so very short segments stay visible.
				float width = (float) Math.Max(segment.Width, 1);

				if (segment.Type.In(SegmentTypeUI.Bookmark, SegmentTypeUI.ViewArea))
				{
					// The dashed line is centred in the segment height and shifted up by half the
					// line width; height 20 and line width 4 put it 20/2 - 4/2 = 8 pixels below
					// the segment top.
					int height = timeline.Style.SegmentHeight / 2 - timeline.Style.BookmarkTrackStyle.LineWidth / 2;
					var point1 = new PointF(left, topOffset + height);
					var point2 = new PointF(left + width, point1.Y);
					OpenGLHelper.DrawDashedPolyline(0xF0F0, new[] { point1, point2 },
						timeline.Style.BookmarkTrackStyle.FirstColor, timeline.Style.BookmarkTrackStyle.SecondColor,
						timeline.Style.BookmarkTrackStyle.LineWidth);
				}
				else
				{
					ITexture segTexture;

					switch (segment.Type)
					{
						case SegmentTypeUI.Archive:
							segTexture = CreateExpiringTextureFromResource(timeline.Style.ArchiveSegmentImage);
							break;
						case SegmentTypeUI.Detector:
							segTexture = CreateExpiringTextureFromResource(timeline.Style.DetectorSegmentImage);
							break;
						case SegmentTypeUI.Alert:
							segTexture = CreateExpiringTextureFromResource(timeline.Style.AlertSegmentImage);
							break;
						// Segment types other than archive, detector and alert, apart from
						// bookmarks and view areas, draw nothing.
						default:
							segTexture = null;
							break;
					}

					if (segTexture != null)
					{
						ITexture alertSegmentTexture = null;
						// An alert overlay applies when the zone has an active alert and the alert
						// offset lies from 0 up to, but not including, the segment's right edge.
						if (timeline.CurrentAlertTimeOffset >= 0 && timeline.CurrentAlertTimeOffset < right &&
						    timeline.SecuredZone.HasActiveAlert)
						{
							alertSegmentTexture = CreateExpiringTextureFromResource(timeline.Style.AlertSegmentImage);
						}

						if (alertSegmentTexture == null)
						{
							segTexture.Draw(new RectangleF(left, topOffset, width, segTexture.OriginalImageSize.Height));
						}
						else if (timeline.CurrentAlertTimeOffset < left)
						{
							alertSegmentTexture.Draw(new RectangleF(left, topOffset, width,
								alertSegmentTexture.OriginalImageSize.Height));
						}
						else
						{
							// Otherwise the segment is split at the offset: left 100, right 200
							// and offset 150 draw the normal image over 100 to 150 and the alert
							// image over 150 to 200.
							segTexture.Draw(new RectangleF(left, topOffset, timeline.CurrentAlertTimeOffset - left,
								segTexture.OriginalImageSize.Height));
							alertSegmentTexture.Draw(new RectangleF(timeline.CurrentAlertTimeOffset, topOffset,
								right - timeline.CurrentAlertTimeOffset, alertSegmentTexture.OriginalImageSize.Height));
						}
					}
				}
			}
		}

		IDictionary<float, string> getRenderTimePoints(IHorizontalTimeline timeline)
		{
			// Rounds each tick position to a whole pixel and keeps one entry per rounded value, so
			// ticks at 9.6 and 10.4 become a single tick at 10 and ToDictionary sees no duplicate
			// keys.
			return timeline.TimePoints
				.Select(point => ((int)Math.Round(point.Key), point.Value))
				.DistinctBy(pair => pair.Item1)
				.ToDictionary(k => (float)k.Item1, v => v.Item2);
		}

		void drawTimePoints(IHorizontalTimeline timeline, IList<RectangleF> forbiddenAreas)
		{
			const float topOffset = 26f;
			// Zero doubles as the no-previous-tick marker, so no half-way mark is drawn before the
			// first tick, nor after a tick lying exactly at x=0.
			const float zeroTimePoint = 0;

			float prevPoint = zeroTimePoint;

			foreach (KeyValuePair<float, string> point  in getRenderTimePoints(timeline))
			{
				GL.Color3(1f, 1f, 1f);

				var timePointTexture = CreateExpiringTextureFromResource(timeline.Style.TimePointImage);
				var additionalTimePointTexture = CreateExpiringTextureFromResource(timeline.Style.AdditionalTimePointImage);

				if (prevPoint != zeroTimePoint)
				{
					// The half-way mark ends at the midpoint between ticks: previous 100, current
					// 200 and mark width 4 draw it from 146 to 150.
					float additionalRight = prevPoint + (point.Key - prevPoint) / 2 - additionalTimePointTexture.OriginalImageSize.Width;
					additionalTimePointTexture.Draw(new RectangleF(additionalRight, topOffset, additionalTimePointTexture.OriginalImageSize.Width, additionalTimePointTexture.OriginalImageSize.Height));
				}

				prevPoint = point.Key;

				// Each tick mark is right-aligned to its position; marks are drawn for every tick,
				// while labels depend on textures that exist.
				timePointTexture.Draw(new RectangleF(point.Key - timePointTexture.OriginalImageSize.Width,
					topOffset, timePointTexture.OriginalImageSize.Width, timePointTexture.OriginalImageSize.Height));

				ITexture textTexture;
				if (tryGeTexture(point.Value, out textTexture))
				{
					GL.Color4(timeline.Style.FontParams.Color);

					// The label is centred on the tick and sits 3 pixels lower, except for Korean.
					var rect = new RectangleF(new PointF(point.Key - textTexture.OriginalImageSize.Width / 2f, topOffset + (GlobalizationUtils.IsKorean() ? 0 : 3)), textTexture.OriginalImageSize);

					// A label overlapping the beginning label or any hole label rectangle is
					// skipped.
					if (forbiddenAreas.Any(o => o.IntersectsWith(rect)))
					{
						continue;
					}

					textTexture.Draw(roundRect(rect));
				}
			}
		}

		/// <summary>
		/// Measures the long time text of DateTime.MaxValue once and keeps that width for the
		/// renderer's life, whatever font later calls pass; a measured width of 0 means it is
		/// measured again on the next call.
		/// </summary>
		int getLongTimeTextureWidth(ThemeFont font)
		{
			if (_textureWidthLongTime == 0)
			{
                string longTimeString = DateTime.MaxValue.GetLongTimePreview();

                var longTimeSize = MeasureText(longTimeString, font, TextFormatFlags.Default);
                _textureWidthLongTime = longTimeSize.Width;
			}

			return _textureWidthLongTime;
		}

		int getLongTimeWithDaysTextureWidth(ThemeFont font)
		{
			if (_textureWidthLongTimeWithDays == 0)
			{
				// Joins the culture's month-day and long time patterns and formats
				// DateTime.MaxValue, 31 December at 23:59:59, with them.
				string longTimeWithDaysString = DateTime.MaxValue.ToString(
					string.Format("{0} {1}", global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.MonthDayPattern,
						global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern));
				var longTimeWithDaysSize = MeasureText(longTimeWithDaysString, font, TextFormatFlags.Default);
				_textureWidthLongTimeWithDays = longTimeWithDaysSize.Width;
			}

			return _textureWidthLongTimeWithDays;
		}

		void calculateMaxTextureWidth(IHorizontalTimeline timeline)
		{
			// Any gap whose begin and end have different day-of-month values needs the wider label
			// that includes the date.
			if (timeline.WithoutArchiveSegments.Any(segment => segment.Range.Begin.Day != segment.Range.End.Day))
			{
				_maxTextureWidth = getLongTimeWithDaysTextureWidth(timeline.Style.FontParams.Font);
			}
			else
			{
				_maxTextureWidth = getLongTimeTextureWidth(timeline.Style.FontParams.Font);
			}
		}

		/// <summary>
		/// The same day of month gives the plain long time preview; otherwise day and month are
		/// prefixed, so a gap from 23:00 on 5 March to 01:00 on 6 March ends with "6 Mar 01:00:00"
		/// in an English culture with HH:mm:ss.
		/// </summary>
		static string rangeEndToString(TimeRange range)
		{
			if (range.Begin.Day == range.End.Day)
			{
				return range.End.GetLongTimePreview();
			}

		    return range.End.ToString(string.Format("d MMM {0}", global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern));
		}

		void loadWithoutArchiveHoles(IHorizontalTimeline timeline)
		{
			if (timeline.WithoutArchiveSegments.Any())
			{
				// The space each label pair needs: the horizontal hole padding plus the widest
				// possible label.
				int distance = timeline.Style.HoleImagePadding.Horizontal + _maxTextureWidth;

				// The first gap's start label is always loaded.
				loadTextTexture(timeline.WithoutArchiveSegments.First().Range.Begin.ToLongTimeString(), timeline.Style.FontParams.Font);

				var segments = timeline.WithoutArchiveSegments.ToArray();
				for (int i = 0; i < segments.Length - 1; i++)
				{
					ISegmentWithRange currSegment = segments[i];
					ISegmentWithRange nextSegment = segments[i + 1];

					// Free space before the next gap is the distance between their left positions
					// minus the current hole image width and the label distance; 300 apart, image
					// 40, padding 10 and label width 80 give 300 - 40 - 90 = 170.
					float rest = nextSegment.Top - currSegment.Top - timeline.GetWithoutArchiveFragmentImageWidth(currSegment.Range.Span) -
					             distance;

					// With 170 both labels load; a rest from 0 up to 80 loads only the current
					// gap's end label, and a negative rest loads neither, so those labels go
					// undrawn unless the same text is loaded elsewhere this frame.
					if (rest >= 0)
					{
						loadTextTexture(rangeEndToString(currSegment.Range), timeline.Style.FontParams.Font);
						if (rest >= _maxTextureWidth)
						{
							loadTextTexture(nextSegment.Range.Begin.ToLongTimeString(), timeline.Style.FontParams.Font);
						}
					}
				}

				// The last gap's end label is always loaded, and so is the beginning label below.
				loadTextTexture(rangeEndToString(timeline.WithoutArchiveSegments.Last().Range), timeline.Style.FontParams.Font);
			}

			loadTextTexture(getTextBeginning(timeline), timeline.Style.FontParams.Font);
		}

		void loadTextTexture(string key, ThemeFont font)
		{
			// Empty or null text is neither marked active nor given a texture.
			if (key.IsNullOrEmpty())
			{
				return;
			}

			// The text is marked active even when its texture already exists, which keeps that
			// texture through removeStaleTextTextures.
			_activeTextKeys.Add(key);

			ITexture texture;
			if (tryGeTexture(key, out texture))
			{
				return;
			}
             
            // Renders the text into a bitmap with end ellipsis and the Korean flag, loads it into
            // a texture under this renderer's key, and disposes the bitmap afterwards.
            using (IBitmapWrapper image = TextureManager.CreateTextImage(key, font, TextFormatFlags.EndEllipsis, GlobalizationUtils.IsKorean()))
        	{
        		CreateTextureByName(getTextureKey(key)).LoadImage(image, false);
        	}
		}
		
		void removeStaleTextTextures()
		{
			foreach (var key in _previousTextKeys)
			{
				if (!_activeTextKeys.Contains(key))
				{
						TextureManager.Remove(getTextureKey(key));
				}
			}

			// After the swap the previous set holds this frame's texts, and the old previous set
			// becomes the active one, which the next Draw clears.
			var tmp = _activeTextKeys;
			_activeTextKeys = _previousTextKeys;
			_previousTextKeys = tmp;
		}

		bool tryGeTexture(string name, out ITexture texture)
		{
			return TextureManager.TryGetTexture(getTextureKey(name), out texture);
		}

		/// <summary>
		/// Every text texture key carries the owner class name, so the text 12:00 becomes
		/// [val:12:00][owner:HorizontalTimelineRenderer].
		/// </summary>
		string getTextureKey(string value)
		{
			return "[val:" + value + "]" + "[owner:" + nameof(HorizontalTimelineRenderer) + "]";
		}

		void loadTimePoints(IHorizontalTimeline timeline)
		{
			foreach (KeyValuePair<float, string> point in getRenderTimePoints(timeline))
			{
				// Only ticks from 0 up to, but not including, the client width get label textures.
				if (point.Key >= timeline.ClientSize.Width || point.Key < 0)
				{
					continue;
				}

				loadTextTexture(point.Value, timeline.Style.FontParams.Font);
			}
		}

		/// <summary>
		/// Requests each of these style images once and discards the returned textures.
		/// </summary>
		void loadTextures(IHorizontalTimeline timeline)
		{
			CreateExpiringTextureFromResource(timeline.Style.ArchiveSegmentImage);
			CreateExpiringTextureFromResource(timeline.Style.DetectorSegmentImage);
			CreateExpiringTextureFromResource(timeline.Style.AlertSegmentImage);
			CreateExpiringTextureFromResource(timeline.Style.TimePointImage);
			CreateExpiringTextureFromResource(timeline.Style.AdditionalTimePointImage);
			CreateExpiringTextureFromResource(timeline.Style.ArchiveHoleInDaysImage);
			CreateExpiringTextureFromResource(timeline.Style.ArchiveHoleInHoursImage);
			CreateExpiringTextureFromResource(timeline.Style.ArchiveHoleInMinutesImage);
		}
	}
}
