/*
 * Draws detector output over a video frame with OpenGL: privacy, color, motion and parameter
 * masks, skeleton ("bones") tracks and object tracks, followed by optional per-object overlays for
 * size, color, target lifetime and temperature. Draw first filters the objects by the display
 * flags. It then draws masks and tracks through DetectorObjectDrawer with 2D texturing off, and
 * turns texturing back on for the textured overlays. Object coordinates are fractions of the
 * frame, as the ×100 percent sizes and the 0.5 rotation anchor show, and they are turned into
 * pixels by the drawing area. DrawTimestamps is a separate pass over per-object label areas kept
 * in a dictionary that it marks and prunes on each call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.FallbackFont;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Styles;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame.VideoDrawer
{
	public sealed class VideoFrameDetectorTrackingDrawer : BaseGraphicRenderer
	{
		#region Constants

		/// <summary>
		/// Radius in pixels of the filled color circle; the info box reserves twice this height for
		/// the circle row.
		/// </summary>
		private const int COLOR_INFO_RADIUS = 6;
		/// <summary>
		/// Gap in pixels between the object's right edge and its info box; it is also added twice
		/// to the box width.
		/// </summary>
		private const int IMAGE_OFFSET = 2;

		#endregion // Constants

		#region Constructors

		/// <summary>
		/// Each image string is a resource name, later loaded through
		/// CreateExpiringTextureFromResource or CreateBySvgResource; a null argument is rejected by
		/// Guard.
		/// </summary>
		public VideoFrameDetectorTrackingDrawer(IVideoFrameDrawingArea drawingArea, string widthImage, string heightImage, string colorImage, string lifetimeImage)
		{
			DrawingArea = Guard.ArgumentNotNull(drawingArea, "drawingArea");
			_widthImage = Guard.ArgumentNotNull(widthImage, "widthImage");
			_heightImage = Guard.ArgumentNotNull(heightImage, "heightImage");
			_colorImage = Guard.ArgumentNotNull(colorImage, "colorImage");
			_lifetimeImage = Guard.ArgumentNotNull(lifetimeImage, "lifetimeImage");

			// The box width is sized for the text "100", since percent values top out at 100.
			// Example: if "100" measures 20 px, the width is 20 + 4 (padding) + 4 (2 × offset) =
			// 28.
			var textSize = TextureManager.MeasureText("100", new ThemeFont(SystemFonts.DefaultFont), TextFormatFlags.Default).Width;
			_maxSizeImageCommonWidth = textSize + _imagePadding.Horizontal + IMAGE_OFFSET * 2;

			// The timestamp label size comes once from a single sample long-time string, and
			// getObjectLabel uses it for every label, so label bounds do not depend on the actual
			// time text.
			_timeSize = TextureManager.MeasureText(DateTime.Now.Date.Add(new TimeSpan(22, 0, 0)).ToLongTimeString(), Fonts.THEME_DEFAULT, TextFormatFlags.Default);
			// The permission and privacy restrictions are read once here and passed to every
			// ShouldBeMasked call and mask drawer, so later changes are not seen by this instance.
			_allowShowPrivacyVideo = SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.ExportPrivacyMask);
			_restrictions = SecurityPermissionChecker.PrivacyRestrictions;
		}

		#endregion // Constructors

		#region Properties

		public IVideoFrameDrawingArea DrawingArea { get; private set; }

		#endregion // Properties

		#region Fields

		private static readonly Padding _imagePadding = new Padding(2);

		private readonly int _maxSizeImageCommonWidth;
		private readonly SizeF _timeSize;
		/// <summary>
		/// Label areas keyed by ObjectId; this class owns them and disposes them when pruned or in
		/// Dispose.
		/// </summary>
		private readonly IDictionary<int, Timestamp> _timestamps = new Dictionary<int, Timestamp>();
		private readonly string _widthImage;
		private readonly string _heightImage;
		private readonly string _colorImage;
		private readonly string _lifetimeImage;
		private readonly bool _allowShowPrivacyVideo;
		private readonly PrivacyRestrictions _restrictions;
		#endregion //Fields

		#region Nested Classes

		/// <summary>
		/// Pairs a label area with a flag for DrawTimestamps: Exists is cleared before each pass,
		/// set when the object is drawn, and entries still false afterwards are removed.
		/// </summary>
		private class Timestamp
		{
			public bool Exists;
			/// <summary>
			/// Yellow text on a half-transparent black background.
			/// </summary>
			public TextArea Area = new TextArea { FontParams = new FontParams(Fonts.THEME_DEFAULT, Color.Yellow), BackgroundColor = Color.FromArgb(128, 0, 0, 0) };
		}

		#endregion //Nested Classes

		#region Methods

		public override void Dispose()
		{
			if (IsDisposed)
			{
				return;
			}

			// Disposes every cached label area before the base renderer releases its own
			// resources; the IsDisposed check makes a second call do nothing.
			_timestamps.ForEach(p => p.Value.Area.Dispose());
			_timestamps.Clear();

			base.Dispose();
		}

		/// <summary>
		/// Order matters: filter, draw masks and tracks untextured, re-enable texturing, then draw
		/// the size/color boxes, lifetime boxes and temperatures in that sequence.
		/// </summary>
		public void Draw(IVideoFrame videoFrame, ITexture freezeTexture, IEnumerable<IDetectorTrackingObject> trackingObjects, bool showTrackingObjects, bool showMaskObjects, bool showTrackingOptions, bool facesOnly, PrivacyVideoShowing privacyVideoShowing, bool exportMaskingActive, IDictionary<string, ISet<uint>> unmaskedTracks, IPrivacyMaskRenderer maskRenderer)
		{
			if (IsDisposed)
			{
				return;
			}

			// The filter runs only when some flag hides something. Objects that ShouldBeMasked
			// always pass, so hiding tracks, masks or non-faces never drops them. Example: with
			// facesOnly set, a non-face object that must be masked is kept, while an unmasked
			// non-face is dropped.
			if (facesOnly || !showMaskObjects || !showTrackingObjects)
			{
				trackingObjects = trackingObjects.Where(obj =>
				{
					var isFace = obj.CurrentObjectType == VmdaObjectType.VMDA_OBJECT_FACE_INFO;
					if (!obj.ShouldBeMasked(_allowShowPrivacyVideo, _restrictions))
					{
						var includeBecauseOfFace = !facesOnly || isFace;
						var includeBecauseOfMask = showMaskObjects || !obj.IsMask;
						// Turning off tracking hides both tracks and skeletons.
						var includeBecauseOfTracking = showTrackingObjects || (!obj.IsTrack && !obj.IsBones);

						return includeBecauseOfFace && includeBecauseOfMask && includeBecauseOfTracking;
					}

					return true;
				});
			}

			// Where is lazy, so the filter predicate runs again each time trackingObjects is
			// enumerated below (Any, the ordering, and the three ForEach passes).
			if (!trackingObjects.Any())
			{
				return;
			}

			var offsetX = 0;
			var colorIndex = 0;
			var videoRectangle = videoFrame.DrawingArea.GetVideoRectangle();
			// An empty video rectangle falls back to the whole client rectangle.
			videoRectangle = videoRectangle.IsEmpty ? videoFrame.ClientRectangle : videoRectangle;
			// Masked is promoted to Full only when mask objects are shown. Example:
			// showMaskObjects true with Masked gives Full; false with Masked stays Masked; any
			// other mode is kept.
			var allowShowPrivacy = showMaskObjects && privacyVideoShowing == PrivacyVideoShowing.Masked ? PrivacyVideoShowing.Full : privacyVideoShowing;
			// Fetched once here only to compute the x offset of temperature labels.
			var widthTexture = CreateExpiringTextureFromResource(_widthImage);

			OpenTK.Graphics.OpenGL.GL.Disable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);
      // Descending order on bools puts true first: masks, then skeletons, then water-level masks
      // ahead of the rest. Objects with equal keys keep their input order.
      trackingObjects.OrderByDescending(obj => obj.IsMask).ThenByDescending(obj => obj.IsBones).ThenByDescending(obj => obj.IsWaterLevelMask)
        .ForEach(obj =>
			{
				var shouldBeMasked = obj.ShouldBeMasked(_allowShowPrivacyVideo, _restrictions);
				if (obj.IsBones)
				{
					// An empty frame track filter means all detectors; otherwise only detectors
					// named in it are drawn.
					if (videoFrame.Tracks.IsNullOrEmpty() || videoFrame.Tracks.Contains(obj.Detector.Name))
					{
						// The same colorIndex is passed by ref to every skeleton draw in this
						// pass, so a change made by one call carries to the next.
						DetectorObjectDrawer.DrawBonesTracking(obj, DrawingArea, ref colorIndex);
					}
				}
				else if (obj.IsMask)
				{
					// If this condition fails, the chain still tests the color, binary, motion and
					// other mask kinds for the same object.
					if (obj.IsPrivacyMask && (shouldBeMasked || allowShowPrivacy == PrivacyVideoShowing.Full))
					{
						DetectorObjectDrawer.DrawPrivacyMask(obj, videoFrame.DrawingArea, videoFrame.ClientRectangle, freezeTexture, allowShowPrivacy, maskRenderer, _allowShowPrivacyVideo, _restrictions);
					}
					else if (obj.IsColorMask || obj.IsBinaryMask)
					{
						DetectorObjectDrawer.DrawColorMask(obj, videoRectangle);
					}
					else if (obj.IsMotionMask)
					{
						DetectorObjectDrawer.DrawDetectorMask(videoFrame, obj.MotionMask, videoRectangle);
					}
					else if (obj.IsWaterLevelMask)
					{
						// The same offsetX is passed by ref to both the water-level and the smoke
						// panel drawers, so one call's change carries to later panels in this
						// pass.
						DetectorObjectDrawer.DrawWaterLevelDetectorParams(obj.WaterLevelParams, videoRectangle, ref offsetX);
					}
					else if (obj.IsSmokeMask)
					{
						DetectorObjectDrawer.DrawSmokeDetectorParams(obj.SmokeParams, videoRectangle, ref offsetX);
					}
					else if (obj.IsQueueMask)
					{
						DetectorObjectDrawer.DrawQueueDetectorParams(videoFrame, obj.QueueParams, videoRectangle);
					}
				}
				else
				{
					// Tracks that must be masked are drawn even when the frame's track filter
					// excludes their detector.
					if (shouldBeMasked || videoFrame.Tracks.IsNullOrEmpty() || videoFrame.Tracks.Contains(obj.Detector.Name))
					{
						DetectorObjectDrawer.DrawTracking(obj, DrawingArea, videoRectangle, freezeTexture, exportMaskingActive, unmaskedTracks, maskRenderer, TextureManager, _allowShowPrivacyVideo, _restrictions);
					}
				}
			});

			OpenTK.Graphics.OpenGL.GL.Enable(OpenTK.Graphics.OpenGL.EnableCap.Texture2D);

			// Video size in pixels; its width is the right-edge limit for info boxes.
			var videoSize = DrawingArea.GetVideoSize();
			if (showTrackingOptions)
			{
				trackingObjects.ForEach(obj => drawObject(obj, videoSize.Width));
			}

			if (videoFrame.VideoData.ShowTrackLifeTime)
			{
				trackingObjects.ForEach(obj => drawTargetLifeTime(obj, videoSize.Width));
			}

			// Integer math: mean of width and height divided by 25. Example: 1920×1080 gives 3000
			// / 2 = 1500, then 1500 / 25 = 60 px.
			var textSize = (videoSize.Width + videoSize.Height) / 2 / 25;
			trackingObjects.ForEach(obj => drawTemperature(obj, widthTexture, textSize));
		}

		/// <summary>
		/// Any exception ends the pass without propagating, in which case stale entries are left
		/// for a later call.
		/// </summary>
		public void DrawTimestamps(IEnumerable<IDetectorTrackingObject> trackingObjects, int rotationAngle)
		{
			if (IsDisposed)
			{
				return;
			}

			try
			{
				_timestamps.ForEach(p => p.Value.Exists = false);
				trackingObjects.ForEach(obj => drawTimestamp(obj, rotationAngle));

				// ToList snapshots the stale entries first, because removing keys from the
				// dictionary while enumerating it would throw.
				_timestamps.Where(p => !p.Value.Exists).ToList().ForEach(p =>
				{
					p.Value.Area.Dispose();
					_timestamps.Remove(p.Key);
				});
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Info box anchored at the object's top-right corner; skeletons and masks get none.
		/// </summary>
		void drawObject(IDetectorTrackingObject obj, int drawingWidth)
		{
			if (obj.IsBones || obj.IsMask)
			{
				return;
			}

			var trackingInfoLocation = DrawingArea.GetZoomedAbsoluteCoord(new PointF((float)obj.CurrentRight, (float)obj.CurrentTop), out var breached, false, false);
			if (!breached)
			{
				return;
			}

			// Raises the box by the vertical padding (4 px) and moves it right by IMAGE_OFFSET.
			trackingInfoLocation.Y -= _imagePadding.Vertical;
			trackingInfoLocation.X += IMAGE_OFFSET;

			trackingObjects(obj, trackingInfoLocation, drawingWidth);
			void trackingObjects(IDetectorTrackingObject trackedObject, Point point, int frameWidth)
			{
				// If the box would pass the right edge, it moves to the left of the object's left
				// edge, keeping Y. Example: frameWidth 640, X 620, box 28 gives 648 > 640, so X
				// becomes leftX − 28.
				if (point.X + _maxSizeImageCommonWidth > frameWidth)
				{
					var leftTopPoint = DrawingArea.GetZoomedAbsoluteCoord(new PointF((float)trackedObject.CurrentLeft, 1), out var _, false, false);
					point.X = leftTopPoint.X - _maxSizeImageCommonWidth;
				}

				// Fractional size × 100, rounded. Example: left 0.20 and right 0.45 give 0.25, so
				// 25.
				var objectSize = new SizeF((float)(trackedObject.CurrentRight - trackedObject.CurrentLeft), (float)(trackedObject.CurrentBottom - trackedObject.CurrentTop));
				var widthInPercents = MathHelper.Round(objectSize.Width * 100f);
				var heightInPercents = MathHelper.Round(objectSize.Height * 100f);
				drawTrackingOptions(point, new Size(widthInPercents, heightInPercents), trackedObject.CurrentColor);
			}
		}
		
		void drawTemperature(IDetectorTrackingObject obj, ITexture widthTexture, int textSize)
		{
			// Skips objects with no temperature or a value at or below −1000.
			if (obj.IsBones || obj.IsMask || obj.CurrentTemperature == null || obj.CurrentTemperature.Value <= -1000d)
			{
				return;
			}

			// The font is rebuilt on each call from the pixel size computed in Draw.
			var textThemeFont = FontFactory.MakeShortSpaceThemeFont(textSize, FontStyle.Regular, GraphicsUnit.Pixel, (byte)FallbackFontType.Tahoma);
			var textHeight = TextureManager.MeasureText("100", textThemeFont, TextFormatFlags.Default).Height + _imagePadding.Vertical + IMAGE_OFFSET;

			var locationInPlayer = DrawingArea.GetZoomedAbsoluteCoord(new PointF((float)obj.CurrentLeft, (float)obj.CurrentTop), out var breached, false, false);
			if (!breached)
			{
				return;
			}

			// The label is placed one text height above the top-left corner; if that goes above
			// the top, it moves to the object's bottom edge instead.
			locationInPlayer.Y -= textHeight;

			if (locationInPlayer.Y < 0)// exceeding vertical client area
			{
				locationInPlayer.Y = DrawingArea.GetZoomedAbsoluteCoord(new PointF((float)obj.CurrentLeft, (float)obj.CurrentBottom), out var _, false, false).Y;
			}

			var units = obj.CurrentTemperature.Unit.ToLocalizedString();
			// Truncates toward zero to two decimals. Example: 36.789 gives 36.78 and −5.678 gives
			// −5.67.
			var text = $"{Math.Truncate(obj.CurrentTemperature.Value * 100d) / 100d} {units}";

			OpenTK.Graphics.OpenGL.GL.Color3(Color.Yellow.R, Color.Yellow.G, Color.Yellow.B);

			textLocation();
			void textLocation()
			{
				// image drawing offset is comprised by text offset and image down padding
				var imageLocation = new Point(getTextXOffsetIgnoreImagePadding(widthTexture, locationInPlayer), getWidthImageYOffset(locationInPlayer));
				// The cache name built in getTexture uses only the text, so a string already
				// cached returns its earlier texture whatever font or colors are passed.
				var temperatureTexture = getTexture(text, textThemeFont, Color.YellowGreen, Color.FromArgb(128, 0, 0, 0));
				temperatureTexture.Draw(new Rectangle(imageLocation, temperatureTexture.TextureSize));
			}
		}

		/// <summary>
		/// Creates an entry on an object's first appearance and refreshes its text and bounds on
		/// every call; both corners are rotated before the label is placed.
		/// </summary>
		void drawTimestamp(IDetectorTrackingObject obj, int rotationAngle)
		{
			Timestamp timestamp;
			if (!_timestamps.TryGetValue(obj.ObjectId, out timestamp))
			{
				timestamp = new Timestamp();

				_timestamps.Add(obj.ObjectId, timestamp);
			}

			timestamp.Area.Text = obj.CurrentTimestamp.ToLongTimeString();
			timestamp.Area.Bounds = getObjectLabel(transformPoint(obj.CurrentLeft, obj.CurrentTop, rotationAngle), transformPoint(obj.CurrentRight, obj.CurrentBottom, rotationAngle));
			timestamp.Area.Draw(null);
			timestamp.Exists = true;
		}

		RectangleF getObjectLabel(Point p1, Point p2)
		{
			// The label sits under the lower-left of the two corners. If it would pass the video
			// bottom, the negative yOffset lifts it; Min with 0 never moves it down. Example:
			// height 480, bottom 470, label 16 gives 480 − 486 = −6, so y = 464.
			var bottomLeft = new Point(Math.Min(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
			var yOffset = Math.Min(DrawingArea.GetVideoSize().Height - (bottomLeft.Y + (int)_timeSize.Height), 0);
			return new RectangleF(new Point(bottomLeft.X, bottomLeft.Y + yOffset), _timeSize);
		}

		public Rectangle GetObjectLabel(Rectangle objectRect)
		{
			// Public form for a pixel rectangle, rounding the float label bounds.
			return Rectangle.Round(getObjectLabel(objectRect.Location, new Point(objectRect.Right, objectRect.Bottom)));
		}

		/// <summary>
		/// Преобразование координат с учетом поворота видео
		/// </summary>
		Point transformPoint(double left, double right, int rotationAngle)
		{
			// Rotates about the frame center (0.5, 0.5) before converting to pixels, so the center
			// maps to itself at any angle.
			var anchor = new SizeF(.5F, .5F);
			var coords = new SizeF((float)left, (float)right) - anchor;
			coords = VideoHelper.CalcRotateVector(coords, rotationAngle);
			coords += anchor;
			return DrawingArea.GetZoomedAbsoluteCoord(coords.ToPointF(), out var _, false, false);
		}

		public Rectangle? GetObjectRect(IDetectorTrackingObject trackingObject)
		{
			return DetectorObjectDrawer.GetObjectRect(trackingObject, DrawingArea);
		}

		/// <summary>
		/// The rows stack downward: the width row at top padding, the height row below the width
		/// image plus bottom padding, and the color row below the height image plus bottom padding.
		/// </summary>
		int getWidthImageYOffset(Point trackingInfoLocation)
		{
			return trackingInfoLocation.Y + _imagePadding.Top;
		}

		int getHeightImageYOffset(ITexture widthTexture, Point trackingInfoLocation)
		{
			return getWidthImageYOffset(trackingInfoLocation) + widthTexture.OriginalImageSize.Height + _imagePadding.Bottom;
		}

		int getColorImageYOffset(ITexture widthTexture, ITexture heightTexture, Point trackingInfoLocation)
		{
			return getHeightImageYOffset(widthTexture, trackingInfoLocation) + heightTexture.OriginalImageSize.Height + _imagePadding.Bottom;
		}

		int getImagesXOffset(Point trackingInfoLocation)
		{
			return trackingInfoLocation.X + _imagePadding.Left;
		}

		/// <summary>
		/// The text column starts right of the width icon, so its width sets where every number is
		/// drawn.
		/// </summary>
		int getTextXOffset(ITexture widthTexture, Point trackingInfoLocation)
		{
			return trackingInfoLocation.X + widthTexture.OriginalImageSize.Width + _imagePadding.Left;
		}

		int getTextXOffsetIgnoreImagePadding(ITexture widthTexture, Point trackingInfoLocation)
		{
			return trackingInfoLocation.X + widthTexture.OriginalImageSize.Width;
		}

		/// <summary>
		/// A translucent black background (alpha 50) is drawn untextured and tall enough for all
		/// three rows plus the circle diameter and padding, then WhiteSmoke-tinted icons, then the
		/// numbers and the color circle on top.
		/// </summary>
		void drawTrackingOptions(Point trackingInfoLocation, Size trackingObjectSize, Color trackingObjectColor)
		{
			// The textures are fetched on each call, once per object.
			var widthTexture = CreateExpiringTextureFromResource(_widthImage);
			var heightTexture = CreateExpiringTextureFromResource(_heightImage);
			var colorTexture = CreateExpiringTextureFromResource(_colorImage);

			OpenGLHelper.DisableTexture2D();
			OpenTK.Graphics.OpenGL.GL.Color4(Color.Black.R, Color.Black.G, Color.Black.B, (byte)50);
			OpenTK.Graphics.OpenGL.GL.Rect(trackingInfoLocation.X,
				trackingInfoLocation.Y,
				trackingInfoLocation.X + _maxSizeImageCommonWidth,
				getColorImageYOffset(widthTexture, heightTexture, trackingInfoLocation) + COLOR_INFO_RADIUS * 2 + _imagePadding.Vertical);

			OpenGLHelper.EnableTexture2D();
			OpenTK.Graphics.OpenGL.GL.Color4(Color.WhiteSmoke.R, Color.WhiteSmoke.G, Color.WhiteSmoke.B, (byte)155);
			var imageLocation = new Point(getImagesXOffset(trackingInfoLocation), getWidthImageYOffset(trackingInfoLocation));
			widthTexture.Draw(new Rectangle(imageLocation, widthTexture.OriginalImageSize));

			imageLocation.Y = getHeightImageYOffset(widthTexture, trackingInfoLocation);
			heightTexture.Draw(new Rectangle(imageLocation, heightTexture.OriginalImageSize));

			imageLocation.Y = getColorImageYOffset(widthTexture, heightTexture, trackingInfoLocation);
			colorTexture.Draw(new Rectangle(imageLocation, colorTexture.OriginalImageSize));

			drawTrackingObjectSizeImages(widthTexture, trackingInfoLocation, trackingObjectSize);
			drawTrackingObjectColor(widthTexture, heightTexture, trackingInfoLocation, trackingObjectColor);
		}

		private void drawTrackingObjectColor(ITexture widthTexture, ITexture heightTexture, Point trackingInfoLocation, Color trackingColor)
		{
			// The circle starts one more left padding past the text column; adding the radius
			// makes that point its top-left.
			var trackingColorLocation = new Point(getTextXOffset(widthTexture, trackingInfoLocation) + _imagePadding.Left, getColorImageYOffset(widthTexture, heightTexture, trackingInfoLocation));
			OpenGLHelper.DrawCircle(trackingColorLocation.X + COLOR_INFO_RADIUS, trackingColorLocation.Y + COLOR_INFO_RADIUS, COLOR_INFO_RADIUS, trackingColor, true);
		}

		/// <summary>
		/// Uses the same anchor and right-edge flip as the size box, but the width is measured from
		/// the icon and text.
		/// </summary>
		private void drawTargetLifeTime(IDetectorTrackingObject obj, int drawingWidth)
		{
			if (obj.IsBones || obj.IsMask || !obj.TargetLifetime.HasValue)
			{
				return;
			}

			var trackingInfoLocation = DrawingArea.GetZoomedAbsoluteCoord(new PointF((float)obj.CurrentRight, (float)obj.CurrentTop), out var breached, false, false);
			if (!breached)
			{
				return;
			}

			trackingInfoLocation.Y -= _imagePadding.Vertical;
			trackingInfoLocation.X += IMAGE_OFFSET;

			var txt = formatLifetime(obj.TargetLifetime.Value);

			// A 13×13 white icon rendered from the SVG resource; txtSize holds this icon texture,
			// not a size.
			var txtSize = TextureManager.CreateBySvgResource(13, 13, Color.White, _lifetimeImage);
			var textSize = TextureManager.MeasureText(txt, Fonts.THEME_DEFAULT, TextFormatFlags.Default);
			var areaHeight = Math.Max(textSize.Height, txtSize.OriginalImageSize.Height) + _imagePadding.Vertical;
			// Example: a 13 px icon with 30 px text gives 13 + 30 + 8 + 2 = 53.
			var areaWidth = txtSize.OriginalImageSize.Width + textSize.Width + _imagePadding.Horizontal * 2 + IMAGE_OFFSET;

			if (trackingInfoLocation.X + areaWidth > drawingWidth)
			{
				var leftTopPoint = DrawingArea.GetZoomedAbsoluteCoord(new PointF((float)obj.CurrentLeft, 1), out var _, false, false);
				trackingInfoLocation.X = leftTopPoint.X - areaWidth;
			}

			OpenGLHelper.DisableTexture2D();
			OpenTK.Graphics.OpenGL.GL.Color4(Color.Black.R, Color.Black.G, Color.Black.B, (byte)50);
			OpenTK.Graphics.OpenGL.GL.Rect(trackingInfoLocation.X,
				trackingInfoLocation.Y,
				trackingInfoLocation.X + areaWidth,
				trackingInfoLocation.Y + areaHeight);

			OpenGLHelper.EnableTexture2D();
			OpenTK.Graphics.OpenGL.GL.Color4(Color.White);

			var txtLocation = new Point(trackingInfoLocation.X + _imagePadding.Left + IMAGE_OFFSET, trackingInfoLocation.Y + _imagePadding.Top);
			txtSize.Draw(new Rectangle(txtLocation, txtSize.OriginalImageSize));

			var textLocation = new Point(trackingInfoLocation.X + _imagePadding.Left + IMAGE_OFFSET + txtSize.OriginalImageSize.Width + _imagePadding.Left,
				trackingInfoLocation.Y + _imagePadding.Top);

			var text = getTexture(txt, Fonts.THEME_DEFAULT, Color.White, Color.Transparent);
			text.Draw(new Rectangle(textLocation, text.TextureSize));
		}

		/// <summary>
		/// Milliseconds become a single whole unit, truncated. Example: 59999 gives 59 s, 90000
		/// gives 1 min, and 7200000 gives 2 h.
		/// </summary>
		private string formatLifetime(long targetLifeTime)
		{
			var timeInSecond = targetLifeTime / 1000L;
			if (timeInSecond < 60)
			{
				return string.Format("{0}{1}", timeInSecond, StringResources.Picker_SecondShortPostfix_Shortest);
			}

			var timeInMinutes = timeInSecond / 60;

			if (timeInMinutes < 60)
			{
				return string.Format("{0}{1}", timeInMinutes, StringResources.Picker_MinuteShortPostfix_Shortest);
			}

			long timeInHours = timeInMinutes / 60;

			return string.Format("{0}{1}", timeInHours, StringResources.Picker_HourShortPostfix_Shortest);
		}

		ITexture getTexture(string text, ThemeFont font, Color color, Color backgroundColor)
		{
			// On a cache miss the text is measured and rendered to a bitmap with end ellipsis,
			// then loaded into a texture stored under this name; the bitmap wrapper is disposed
			// after loading.
			var resourceName = $"[txt:{text}][owner:VideoFrameDetectorTrackingDrawer]";

			if (TryGetTexture(resourceName, out var texture))
			{
				return texture;
			}

			var sz = TextureManager.MeasureText(text, font, TextFormatFlags.Default);
			using (var bitmapWrapper = TextureManager.CreateTextImage(text, sz, font, color, backgroundColor, TextFormatFlags.EndEllipsis, false))
			{
				texture = CreateTextureByName(resourceName);
				texture.LoadImage(bitmapWrapper);
				return texture;
			}
		}

		private void drawTrackingObjectSizeImages(ITexture widthTexture, Point trackingInfoLocation, Size trackingObjectSize)
		{
			OpenTK.Graphics.OpenGL.GL.Color4(Color.White);
			// The numbers share the icons' rows and start in the text column to the right of the
			// icons.
			var labelLocation = new Point(getTextXOffset(widthTexture, trackingInfoLocation), getWidthImageYOffset(trackingInfoLocation));

			var widthText = getTexture(trackingObjectSize.Width.ToString(), Fonts.THEME_DEFAULT, Color.White, Color.Transparent);
			widthText.Draw(new Rectangle(labelLocation, widthText.TextureSize));

			labelLocation.Y = getHeightImageYOffset(widthTexture, trackingInfoLocation);
			var heightText = getTexture(trackingObjectSize.Height.ToString(), Fonts.THEME_DEFAULT, Color.White, Color.Transparent);
			heightText.Draw(new Rectangle(labelLocation, heightText.TextureSize));
		}
	    #endregion
    }
}
