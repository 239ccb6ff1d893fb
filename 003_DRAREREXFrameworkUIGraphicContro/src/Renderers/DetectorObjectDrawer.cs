/*
 * Draws detector overlays onto a video frame with immediate-mode OpenGL: tracking-object frames
 * with title bands and icons, motion trails, skeleton bones, privacy masks from grids or polygons,
 * motion and color mask grids, and smoke and water level gauges. Positions come from
 * IVideoFrameDrawingArea, which maps relative coordinates to zoomed screen pixels and reports
 * whether a point falls inside; points outside are mostly skipped rather than clamped. Solid fills
 * run with 2D texturing disabled, and it is re-enabled before any texture is drawn; methods that
 * widen lines reset the width to 1 afterwards. The gauge methods share a caller-owned offsetX
 * passed by ref, so successive gauges line up left to right. DrawBonesTracking advances a
 * caller-owned palette index the same way.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Norvivio.Bl.Events;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

using OpenTK.Graphics.OpenGL;

using Color = System.Drawing.Color;
using Camera = DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DetectorEventDetails = DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using MediaSource = DRAREREX.BusinessLayer.Contracts.MediaSource;
using Security = DRAREREX.BusinessLayer.Contracts.Security;
using EVehicleClass = Norvivio.Bl.Events.DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass;
using Font = System.Drawing.Font;
using Line = DRAREREX.Framework.Utility.Geometry.Line;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public static class DetectorObjectDrawer
	{
		/// <summary>
		/// Cap applied through GetLimitedString to the comma-joined plate hypotheses shown above a
		/// vehicle-with-plate frame.
		/// </summary>
		private const int MAX_PLATE_LENGTH_CHARS = 16;

		#region Fields

		/// <summary> Drawing color selected tracking object </summary>
		private static readonly Color _trackSelectedColor = Color.FromArgb(0x32, 0x00, 0x7D, 0xDC);

		/// <summary> FillRectangle color for export masking (unmasked) tracking object </summary>
		private static readonly Color _trackExportMaskingFillColor = Color.FromArgb(0xCC, 0x00, 0x4B, 0x80);

		/// <summary> Drawing color tracking object </summary>
		private static readonly Color _trackColor = Color.FromArgb(150, 0, 150, 255);

		/// <summary>
		/// Used for the corner brackets, title text and type icon of tracking frames, while
		/// _trackColor fills the middle edges and the title band.
		/// </summary>
		private static readonly Color _trackSecondaryColor = Color.White;

		/// <summary> Metadata line width </summary>
		const int METADATA_LINE_WIDTH = 2;

		/// <summary> Bone skeleton line width </summary>
		const int BONES_LINE_WIDTH = 2;

		/// <summary> Tracking object line width </summary>
		public const int TRACKING_LINE_WIDTH = 4;

		/// <summary>
		/// Upper bound for the title band and icon side in DrawVmdaRectangle; the band is 20% of
		/// the smaller box side, so a 400x200 box gives min(80, 40, 64) = 40.
		/// </summary>
		const int TRACKING_ICON_MAX_HEIGHT = 64;

		/// <summary>
		/// The export-masking icon side is 60% of the smaller fill side, capped at the max below;
		/// when it comes out under this minimum the icon is skipped and only the fill is drawn.
		/// </summary>
		const int EXPORT_MASKING_OVERLAY_MIN_SIZE = 8;
		const int EXPORT_MASKING_OVERLAY_MAX_SIZE = 128;
		/// <summary>
		/// SVG resource key passed to CreateBySvgResource for the export-masking icon.
		/// </summary>
		const string EXPORT_MASKING_OVERLAY_RESOURCE = "ExportMaskingOverlay";

		/// <summary>
		/// Border width used for objects that carry a temperature, which get a plain border instead
		/// of the full frame.
		/// </summary>
		const int SURVEY_SELECTED_OBJECT_BORDER_WIDTH = 1;

		/// <summary> Normal tracking object transparency </summary>
		const float NORMAL_TRACKING_OBJECT_ALPHA = 0.3f;

		/// <summary> Normal skeleton tracking object transparency </summary>
		const float	NORMAL_BONES_TRACKING_OBJECT_ALPHA = 0.5f;

		/// <summary>
		/// Palette of 18 RGB triples in 0..1, with alpha supplied separately at each use;
		/// DrawTracking indexes it by ObjectId modulo its length, and DrawBonesTracking walks it
		/// with a rolling index.
		/// </summary>
		private static readonly float[][] _detectorTrackingObjectColorList =
		{
			new [] { 1f, 0 ,0 },
			new [] {0, 1f, 0 },
			new [] {0, 0 ,1f },

			new [] {0.5f, 0, 0 },
			new [] {0, 0.5f, 0 },
			new [] {0, 0 ,0.5f },

			new [] { 1f, 1f, 0 },
			new [] { 1f, 0 ,1f },
			new [] {0, 1f, 1f },

			new [] { 1f, 0.5f, 0 },
			new [] {0.5f, 1f, 0 },
			new [] {0.5f, 0.5f, 0 },

			new [] {1f, 0, 0.5f },
			new [] {0.5f, 0, 1f },
			new [] {0.5f, 0, 0.5f },

			new [] {0, 0.5f, 1f },
			new [] {0, 1f, 0.5f },
			new [] {0, 0.5f, 0.5f },
		};

		#endregion

		#region Public methods

		/// <summary>
		/// Draws one tracked object: picks a palette color, maps its bounds to screen pixels,
		/// applies the privacy mask, then draws the frame, the export-masking fill or the selection
		/// fill, and finally the motion trail. When the rectangle cannot be mapped, only the trail
		/// is drawn. Objects of the "other" type get no trail.
		/// </summary>
		public static void DrawTracking(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea, Rectangle videoRectangle, ITexture freezeTexture, bool exportMaskingActive, IDictionary<string, ISet<uint>> unmaskedTracks, IPrivacyMaskRenderer maskRenderer, ITextureManager textureManager, bool allowShowPrivacyVideo, Security.PrivacyRestrictions restrictions)
		{
			// Palette choice is stable per object id; for example id 20 gives 20 % 18 = 2, the
			// third entry.
			int currentColorIndex = trackingObject.ObjectId % _detectorTrackingObjectColorList.Length;
			float[] color = _detectorTrackingObjectColorList[currentColorIndex];

			GL.Color4(color[0], color[1], color[2], NORMAL_TRACKING_OBJECT_ALPHA);
			
			var isOtherObject = trackingObject.CurrentObjectType == MediaSource.VmdaObjectType.VmdaObjectOther;

			// The simple path returns null when either corner is off the drawing area, which skips
			// all box drawing below. The custom path always yields a rectangle.
			Rectangle? rect = drawingArea.IsSimpleDetectorsDrawing ? GetObjectRect(trackingObject, drawingArea) : getRectVerticesForCustomTracking(trackingObject, drawingArea);

			if (rect != null)
			{
				Point	start = new Point(rect.Value.Left, rect.Value.Top),
						end = new Point(rect.Value.Right, rect.Value.Bottom);

				if (trackingObject.ShouldBeMasked(allowShowPrivacyVideo, restrictions))
				{
					// The mask element pairs the on-screen rectangle with the object's relative
					// bounds, with width and height taken as right minus left and bottom minus
					// top.
					var rectf = new RectangleF((float)trackingObject.CurrentLeft, (float)trackingObject.CurrentTop,
						(float)trackingObject.CurrentRight - (float)trackingObject.CurrentLeft,
						(float)trackingObject.CurrentBottom - (float)trackingObject.CurrentTop);

					new RectangleMaskRenderer().Draw(new MaskElement<RectangleF>(rect.Value, rectf), maskRenderer, drawingArea, freezeTexture);
				}

				// The selection highlight is suppressed while export masking is active, so it
				// never competes with the unmask fill below.
				var drawSelected = trackingObject.IsSelected && !exportMaskingActive;
				var allowUnmaskTrack = canRemoveMaskForTrack(trackingObject, exportMaskingActive, allowShowPrivacyVideo, restrictions);

				// Temperature objects get only a thin opaque border in the palette color, since
				// the three-argument FromArgb sets alpha to 255. Otherwise the full frame is
				// drawn, except during export masking for tracks whose mask cannot be removed.
				if (trackingObject.CurrentTemperature != null)
				{
					OpenGLHelper.DrawRectangleBorder(SURVEY_SELECTED_OBJECT_BORDER_WIDTH, start, end,	Color.FromArgb((int)(color[0] * 255), (int)(color[1] * 255), (int)(color[2] * 255)), true);
				} 
				else if (!exportMaskingActive || allowUnmaskTrack ) 
				{
					drawTrackingObject(textureManager, videoRectangle, start, end, trackingObject, drawSelected);
				}

				// allowUnmaskTrack implies export masking and drawSelected implies the opposite,
				// so at most one of these two fills is drawn. Tracks already listed as unmasked
				// get no fill.
				if (allowUnmaskTrack && !isTrackUnmasked(trackingObject, unmaskedTracks))
				{
					const int lineWidth = 2;

					OpenGLHelper.DisableTexture2D();
					GL.Color4(_trackExportMaskingFillColor);

					// FillRectangle
					GL.Rect(start.X + lineWidth, start.Y, end.X - lineWidth, end.Y - (2 * lineWidth));

					// DrawUnmaskingIcon

					var overlaySizeX = end.X - lineWidth - (start.X + lineWidth);
					// Example with start (100,50) and end (300,250): overlaySizeX = 298 - 102 =
					// 196 and overlaySizeY = 196, so overlaySize = min(117, 117, 128) = 117.
					var overlaySizeY = (end.Y - 2 * lineWidth) - start.Y;
					var overlaySize = Math.Min(Math.Min((int)(overlaySizeX * 0.6),  (int)(overlaySizeY * 0.6)), EXPORT_MASKING_OVERLAY_MAX_SIZE);

					if (overlaySize >= EXPORT_MASKING_OVERLAY_MIN_SIZE)
					{
						var overlayTexture = textureManager.CreateBySvgResource(overlaySize, overlaySize, Color.White, EXPORT_MASKING_OVERLAY_RESOURCE);
						if (overlayTexture != null && !overlayTexture.IsEmpty)
						{
							OpenGLHelper.EnableTexture2D();
							GL.Color4(1f, 1f, 1f, 1f);
							// Centers the icon in the fill; with the numbers above, x = 100 + 2 +
							// 98 - 58 = 142 and y = 50 + 98 - 58 = 90.
							var overlayXPos = start.X + lineWidth + overlaySizeX / 2 - overlaySize / 2;
							var overlayYPos = start.Y + overlaySizeY / 2 - overlaySize / 2;
							overlayTexture.Draw(new Rectangle(overlayXPos, overlayYPos, overlaySize, overlaySize), false);
						}
					}

					// Texturing is restored here even when no icon texture was drawn, so the
					// texture state after this branch is the same either way.
					OpenGLHelper.EnableTexture2D();
				}

				else if (drawSelected)
				{
					OpenGLHelper.DisableTexture2D();
					GL.Color4(_trackSelectedColor);

					GL.Rect(start.X, start.Y, end.X, end.Y);
					OpenGLHelper.EnableTexture2D();
				}
			}

			// Objects of the "other" type stop here, so they never get a trail.
			if (isOtherObject)
				return;

			OpenGLHelper.DisableTexture2D();

			GL.LineWidth(BONES_LINE_WIDTH);
			GL.Color4(color[0], color[1], color[2], NORMAL_TRACKING_OBJECT_ALPHA);

			// Trail history points outside the drawing area are left out of the strip, so the line
			// joins the remaining points straight across any gap.
			GL.Begin(BeginMode.LineStrip);
			trackingObject.TrackingHistoryQueue.ForEach(item =>
			{
				bool inside;
				var point = drawingArea.GetZoomedAbsoluteCoord(item.Position, out inside);
				if (inside)
					GL.Vertex2(point.X, point.Y);
			});
			GL.End();
			// Restores the default width changed above for the trail.
			GL.LineWidth(1);
		}

		/// <summary>
		/// True only while export masking is active and the object itself allows its mask to be
		/// removed under the current privacy settings.
		/// </summary>
		private static bool canRemoveMaskForTrack(IDetectorTrackingObject trackingObject, bool exportMaskingActive, bool allowShowPrivacyVideo, Security.PrivacyRestrictions restrictions)
		{
			return exportMaskingActive && trackingObject.AllowRemoveMask(allowShowPrivacyVideo, restrictions);
		}

		private static void drawTrackingObject(ITextureManager textureManager, Rectangle videoRectangle, Point leftTop, Point rightBottom, IDetectorTrackingObject trackingObject, bool isSelected)
		{
			DrawVmdaRectangle(textureManager, videoRectangle, leftTop, rightBottom, _trackColor, _trackSecondaryColor, TRACKING_LINE_WIDTH, trackingObject.CurrentObjectType, isSelected, trackingObject.EventArgs);
		}

		/// <summary>
		/// Draws a box as eight short corner strokes in secondaryColor and four middle strokes in
		/// color, with an optional title band above it holding a type icon and text lines.
		/// titleHeight serves as both the corner stroke length and the band height. widthCorrection
		/// is half the line width and shifts strokes so adjoining thick lines meet. Both line lists
		/// are drawn with width 4.
		/// </summary>
		public static void DrawVmdaRectangle(ITextureManager textureManager, Rectangle videoRectangle, Point leftTop, Point rightBottom, Color color, Color secondaryColor, int lineWidth, MediaSource.VmdaObjectType objectType, bool isSelected, DetectorEventDetails.DetectorEventArgs eventArgs )
		{
			int width = rightBottom.X - leftTop.X;
			int height = rightBottom.Y - leftTop.Y;
			
			// Example: a 150x100 box gives min(30, 20, 64) = 20 for both the corner length and the
			// title band height.
			var titleHeight = Math.Min(Math.Min((int)(width * 0.2), (int)(height * 0.2)), TRACKING_ICON_MAX_HEIGHT);
			
			var widthCorrection = lineWidth / 2;

			// The middle segment of each side, between the corner strokes, drawn in the primary
			// color.
			var edgesV = new List<Line>(new []
					{
						new Line(leftTop.X, leftTop.Y + titleHeight - widthCorrection, leftTop.X, rightBottom.Y - titleHeight - widthCorrection),  // вертикальная левая центральная

						new Line(rightBottom.X, leftTop.Y + titleHeight - widthCorrection, rightBottom.X, rightBottom.Y - titleHeight - widthCorrection),  // вертикальная правая центральная

						new Line(leftTop.X + titleHeight, leftTop.Y - widthCorrection, rightBottom.X - titleHeight, leftTop.Y - widthCorrection),  // горизонтальная верхняя центральная

						new Line(leftTop.X + titleHeight, rightBottom.Y - widthCorrection, rightBottom.X - titleHeight, rightBottom.Y - widthCorrection), // горизонтальная нижнняя центральная
					}
			);
			// Two strokes per corner, one horizontal and one vertical, each about titleHeight
			// long, drawn in the secondary color.
			var edgesH = new List<Line>(new[]
				{
						new Line(leftTop.X - widthCorrection, leftTop.Y - widthCorrection, leftTop.X + titleHeight, leftTop.Y - widthCorrection),  // горизонтальная левая верхняя

						new Line(leftTop.X, leftTop.Y, leftTop.X, leftTop.Y + titleHeight - widthCorrection), // вертикальная левая верхняя

						new Line(leftTop.X - widthCorrection, rightBottom.Y - widthCorrection, leftTop.X + titleHeight, rightBottom.Y - widthCorrection), // горизонтальная левая нижняя

						new Line(leftTop.X, rightBottom.Y - titleHeight - widthCorrection, leftTop.X, rightBottom.Y - 2*widthCorrection), // вертикальная левая нижняя

						new Line(rightBottom.X - titleHeight, leftTop.Y - widthCorrection, rightBottom.X + widthCorrection, leftTop.Y - widthCorrection),   // горизонтальная правая верхняя

						new Line(rightBottom.X, leftTop.Y, rightBottom.X, leftTop.Y + titleHeight-widthCorrection), // вертикальная правая верхняя

						new Line(rightBottom.X - titleHeight, rightBottom.Y - widthCorrection, rightBottom.X + widthCorrection, rightBottom.Y - widthCorrection), // горизонтальная правая  нижняя

						new Line(rightBottom.X, rightBottom.Y - titleHeight - widthCorrection, rightBottom.X, rightBottom.Y - 2*widthCorrection), // вертикальная правая нижняя
				}
			);
			List<string> titleLines = new List<string>();
			var titleAutoSize = false;
			// A type value of -1 means there is no type, so no icon cell is reserved or drawn.
			var tryDrawTrackIcon = (int)objectType != -1;
			var titleY = leftTop.Y;
			// A vehicle with a plate gets a band as tall as the box itself, with auto-sized plate
			// text and no icon, placed under the box instead of above it.
			if (objectType == MediaSource.VmdaObjectType.VmdaObjectVehicleWithPlate)
			{
				titleHeight = height;

				tryDrawTrackIcon = false;

				titleAutoSize = true;

				// Нижняя надпись под объектом, 2 строки, над которыми 2 строки. Considering: label will be behind bottom of frame
				var @default = titleY + 2*titleHeight + 2*widthCorrection;
				titleY = (videoRectangle.Bottom < @default + titleHeight)
				  ? (@default = videoRectangle.Bottom - titleHeight) < (titleY + titleHeight + widthCorrection) ? titleY + titleHeight + widthCorrection : @default
					: @default;

				// Only the first auto-recognition detail is used. When its joined plates trim to
				// empty, no line is added, and since the icon is off for this type, no band is
				// drawn at all.
				if (eventArgs?.Details?.OfType<EAutoRecognition>().FirstOrDefault() is EAutoRecognition recognition)
				{
					var plateFull = string.Join(",", recognition.Hypotheses.Select(h => h.PlateFull)).Trim();
					if (!plateFull.IsNullOrEmpty())
						titleLines.Add(plateFull.GetLimitedString(MAX_PLATE_LENGTH_CHARS));
				}
			}
			else if (eventArgs != null)
			{
				// Every detail is examined. Vehicle info can override objectType, which later
				// picks the icon: Bus becomes car, KickScooter becomes pedestrian, and any other
				// class becomes vehicle. A vehicle with any of brand, model or color adds two
				// lines. A listed face with a non-empty list id adds its list name and name.
				eventArgs.Details.ForEach(detail =>
				{
					if (detail is EVehicleInfo vehicleInfo)
					{
						if (vehicleInfo.VehicleClass != null)
							objectType = vehicleInfo.VehicleClass.Value switch
							{
								EVehicleClass.Bus => MediaSource.VmdaObjectType.VmdaObjectCar,
								EVehicleClass.KickScooter => MediaSource.VmdaObjectType.VmdaObjectPedestrian,
								_ => MediaSource.VmdaObjectType.VmdaObjectVehicle,
							};

						var vehicleBrand = "";
						// A null VehicleBrand makes the expression null, which the ?? turns into
						// false, so the brand stays empty.
						if (!vehicleInfo.VehicleBrand?.Value.IsNullOrEmpty() ?? false)
							 vehicleBrand = vehicleInfo.VehicleBrand.Value;
						var vehicleModel = "";
						if (!vehicleInfo.VehicleModel?.Value.IsNullOrEmpty() ?? false)
							vehicleModel = vehicleInfo.VehicleModel.Value;
						var vehicleColor = "";
						if (vehicleInfo.VehicleColor != null)
							vehicleColor = vehicleInfo.VehicleColor.ToLocalizedString();

						if (!vehicleBrand.IsNullOrEmpty() || !vehicleModel.IsNullOrEmpty() || !vehicleColor.IsNullOrEmpty())
						{
							titleLines.Add(vehicleBrand + " " + vehicleModel);
							titleLines.Add(vehicleColor ?? "");
						}
					}
					else if (detail is EListedFaceDetectedInfo detectedFaceInfo)
					{
						if (detectedFaceInfo.ListId != Guid.Empty)
						{
							titleLines.Add(detectedFaceInfo.DetectedInfo.ListName);
							titleLines.Add(detectedFaceInfo.DetectedInfo.Name);
						}
					}
				});
			}

			// Draws the band background in the primary color; it spans the whole box width when
			// there is text, and only a square icon cell otherwise.
			if (titleLines.Any() || tryDrawTrackIcon)
			{
				var	outline = new Rectangle(leftTop.X - widthCorrection, titleY - titleHeight - 2 * widthCorrection,
					titleLines.Any() ? width + 2 * widthCorrection : titleHeight + widthCorrection, titleHeight);

				OpenGLHelper.DisableTexture2D();
				GL.Color4(color);
				GL.Rect(outline);
			}
			if (titleLines.Any())
			{
				// Band height is split evenly across the lines; a 40-pixel band with 2 lines gives
				// 20 pixels per line. The integer division drops any remainder.
				int titleTextHeight = titleHeight/titleLines.Count;
				titleLines.ForEach((titleLine, index) =>
				{
					var titleTextLeftTop = new Rectangle(
						leftTop.X - widthCorrection + (tryDrawTrackIcon ? titleHeight : 0),
						titleY - titleHeight - 2 * widthCorrection + titleTextHeight*index,
						width + 2 * widthCorrection - (tryDrawTrackIcon ? titleHeight : 0),
						titleTextHeight);

					// Auto-sized text is stretched to fill its cell, while fixed text is drawn at
					// the texture's natural image size from the cell origin.
					var title = titleAutoSize
						? textureManager.CreateAutoSizeText(titleLine, titleTextHeight, secondaryColor, FontStyle.Bold, true)
						: textureManager.CreateText(titleLine, titleTextLeftTop.Size, titleTextHeight, secondaryColor, FontStyle.Bold);

					if (title != null && !title.IsEmpty)
					{
						OpenGLHelper.EnableTexture2D();

						GL.Color4(1f, 1f, 1f, 1f);

						title.Draw(new Rectangle(
							titleTextLeftTop.X,
							titleTextLeftTop.Y,
							titleAutoSize ? titleTextLeftTop.Width : title.OriginalImageSize.Width,
							titleAutoSize ? titleTextLeftTop.Height : title.OriginalImageSize.Height), false);
					}
				});
			}

			// Edges are drawn after the band so they stay on top of it; the icon follows so it
			// sits over the band.
			OpenGLHelper.DrawLines(edgesV, color, 4);
			OpenGLHelper.DrawLines(edgesH, secondaryColor, 4);

			if (tryDrawTrackIcon)
			{
				// The icon is chosen by objectType, which vehicle info above may have overridden.
				var icon = textureManager.CreateBySvgResource(titleHeight, titleHeight, secondaryColor, objectType);
				if (icon != null && !icon.IsEmpty)
				{
					OpenGLHelper.EnableTexture2D();

					GL.Color4(1f, 1f, 1f, 1f);

					icon.Draw(new Rectangle(leftTop.X - widthCorrection / 2, leftTop.Y - titleHeight - 2 * widthCorrection, titleHeight, titleHeight), false);
				}
			}
		}

		/// <summary>
		/// Draws skeleton segments as lines with dots at their ends. The line width is a tenth of
		/// the box's on-screen width, never less than BONES_LINE_WIDTH, so a 100-pixel-wide box
		/// gives 10. Only X matters for the width, so y is passed as 0. The caller's colorIndex
		/// must be within the palette on entry, and it is advanced once per object.
		/// </summary>
		public static void DrawBonesTracking(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea, ref int colorIndex)
		{
			Point start = drawingArea.GetZoomedAbsoluteCoord(new PointF((float)trackingObject.CurrentLeft, 0), out _),
						end = drawingArea.GetZoomedAbsoluteCoord(new PointF((float)trackingObject.CurrentRight, 0), out _);

			var lineWidth = Math.Max(BONES_LINE_WIDTH, (end.X - start.X)/10f);
			GL.LineWidth(lineWidth); // ширина линий bbToShow - скелета
			GL.Enable(EnableCap.LineSmooth);
			GL.PointSize(lineWidth*1.1f);

			var color = _detectorTrackingObjectColorList[colorIndex];
			
			foreach (var segment in trackingObject.Segments)
			{
				start = drawingArea.GetZoomedAbsoluteCoord(segment.Start, out bool trackVertexInside);
				// This call overwrites the flag from the start point, so a segment is drawn
				// whenever its end point is inside, whatever its start point does.
				end = drawingArea.GetZoomedAbsoluteCoord(segment.End, out trackVertexInside);

				if (trackVertexInside)
				{
					GL.Color4(color[0], color[1], color[2], NORMAL_BONES_TRACKING_OBJECT_ALPHA);
					GL.Begin(BeginMode.Lines);
					GL.Vertex2(start.X, start.Y);
					GL.Vertex2(end.X, end.Y);
					GL.End();

					// End dots are drawn in white at the same transparency, after the line, so
					// they sit on top of it.
					GL.Color4(1f, 1f, 1f, NORMAL_BONES_TRACKING_OBJECT_ALPHA);

					GL.Begin(BeginMode.Points);
					GL.Vertex2(start.X, start.Y);
					GL.Vertex2(end.X, end.Y);
					GL.End();
				}
			}

			GL.LineWidth(1);
			GL.PointSize(1);
			GL.Disable(EnableCap.LineSmooth);
			// The next object drawn with the same index gets the next palette color, wrapping to 0
			// after the last of the 18.
			colorIndex++;
			if (colorIndex >= _detectorTrackingObjectColorList.Count())// Если больше, то начинаем заново
			{
				colorIndex = 0;
			}
		}

		/// <summary>
		/// Draws a tracked object's grid mask. It returns early unless the object must be masked or
		/// untracked-object blurring is on. Active grid cells are merged into rectangles by
		/// mask2Rects and scaled onto the video rectangle, which falls back to the client rectangle
		/// when empty. With NoPrivacyVideo, rectangles that map back inside the area go through the
		/// mask renderer; all others get a translucent black quad.
		/// </summary>
		public static void DrawPrivacyMask(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea, Rectangle clientRectangle, ITexture freezeTexture, PrivacyVideoShowing allowShowPrivacyVideo, IPrivacyMaskRenderer maskRenderer, bool allowShowPrivacyVideoValue, Security.PrivacyRestrictions restrictions)
		{
			if (!trackingObject.ShouldBeMasked(allowShowPrivacyVideoValue, restrictions) && allowShowPrivacyVideo != PrivacyVideoShowing.UntrackedObjectsBlurringEnabled)
				return;
			
			var videoRectangle = drawingArea.GetVideoRectangle();
			if (videoRectangle.IsEmpty)
				videoRectangle = clientRectangle;

			var privacyMask = trackingObject.ColorMask; // get mask here to prevent excessive locking
			var mask = privacyMask.Mask;
			var maskWidth = privacyMask.Width;
			var maskHeight = privacyMask.Height;

			// Cell size in pixels; for example a 1920-pixel-wide video with a 16-cell mask gives
			// 120 per cell.
			var cellWidth = videoRectangle.Width / (float)maskWidth;
			var cellHeight = videoRectangle.Height / (float)maskHeight;

			var hidePrivacyVideo = allowShowPrivacyVideo == PrivacyVideoShowing.NoPrivacyVideo;

			mask2Rects(maskWidth, maskHeight, mask, allowShowPrivacyVideo).ForEach(rect =>
			{
				var maskRect = new RectangleF(
					videoRectangle.Left + rect.X * cellWidth,
					videoRectangle.Top + rect.Y * cellHeight,
					rect.Width * cellWidth,
					rect.Height * cellHeight);

				// The relative rectangle is used only as an inside test; a null result sends the
				// rectangle to the translucent quad path.
				var relRect = relativeRectangle(drawingArea, maskRect);

				if (hidePrivacyVideo && relRect != null)
				{
					new RectangleMaskRenderer().Draw(maskRect, maskRenderer, drawingArea, freezeTexture);
				}
				else
				{
					GL.Color4(Color.FromArgb(100, 0, 0, 0));
					GL.Begin(BeginMode.Polygon);
					GL.Vertex2(maskRect.X, maskRect.Y);
					GL.Vertex2(maskRect.X + maskRect.Width, maskRect.Y);
					GL.Vertex2(maskRect.X + maskRect.Width, maskRect.Y + maskRect.Height);
					GL.Vertex2(maskRect.X, maskRect.Y + maskRect.Height);
					GL.End();
				}
			});
		}

		/// <summary>
		/// Draws configured polygon masks. Each polygon is triangulated, and each triangle's
		/// vertices are mapped without clamping to the zoom area. One PolygonMaskRenderer is
		/// created on the first drawable triangle and reused for the rest.
		/// </summary>
		public static void DrawPrivacyMask(Camera.IPrivacyMaskSettings privacyMaskSettings, IVideoFrameDrawingArea drawingArea, ITexture freezeTexture, IPrivacyMaskRenderer maskRenderer)
		{
			if (privacyMaskSettings == null || !privacyMaskSettings.Masks.Any())
				return;

			PolygonMaskRenderer polygonRenderer = null;

			privacyMaskSettings.Masks.ForEach(mask =>
			{
				Triangulation2D.Triangulate(new SimplePolygon(mask.Value.Select(v => v).ToList()))
					.ForEach(points =>
					{
						var figure = new List<MaskElement<PointF>>();

						points.ForEach(relPoint =>
						{
							var absPoint = drawingArea.GetZoomedAbsoluteCoord(relPoint, out var pointInside, true /* do not restrict to zoom area bounds */);
							if (pointInside)
							{
								figure.Add(new MaskElement<PointF>(absPoint, relPoint));
							}
						});

						// With any triangle vertex not inside, fewer than three points remain and
						// the triangle is skipped; the return leaves only this lambda, not the
						// method.
						if (figure.Count <= 2)
						{
							return;
						}

						if (polygonRenderer == null)
						{
							polygonRenderer = new PolygonMaskRenderer();
						}

						polygonRenderer.Draw(figure, maskRenderer, drawingArea, freezeTexture);
					});
			});
		}

		/// <summary>
		/// A track counts as unmasked when its source name maps to a set holding its object id; a
		/// null dictionary, a missing source name or a missing key all give false.
		/// </summary>
		private static bool isTrackUnmasked(IDetectorTrackingObject trackingObject, IDictionary<string, ISet<uint>> unmaskedTracks)
		{
			if (unmaskedTracks == null)
				return false;

			var vmdaSourceUnqName = trackingObject.VmdaSource?.UnqualifyName;
			if (vmdaSourceUnqName == null)
				return false;

			return unmaskedTracks.TryGetValue(vmdaSourceUnqName, out var unmaskedTrackIds) && unmaskedTrackIds.Contains((uint)trackingObject.ObjectId);
		}

		/// <summary>
		/// Both corners must map inside the drawing area, or null is returned. Min and Abs
		/// normalise the result, so swapped corners still give a positive size.
		/// </summary>
		public static Rectangle? GetObjectRect(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea)
		{
			var leftTop = drawingArea.GetZoomedAbsoluteCoord(new PointF((float)trackingObject.CurrentLeft, (float)trackingObject.CurrentTop), out var isMouseInside);
			if (isMouseInside)
			{
				var rightBottom = drawingArea.GetZoomedAbsoluteCoord(new PointF((float)trackingObject.CurrentRight, (float)trackingObject.CurrentBottom), out isMouseInside);
				if (isMouseInside)
				{
					return new Rectangle(
						Math.Min(leftTop.X, rightBottom.X),
						Math.Min(leftTop.Y, rightBottom.Y),
						Math.Abs(rightBottom.X - leftTop.X),
						Math.Abs(rightBottom.Y - leftTop.Y));
				}
			}

			return null;
		}

		private static Rectangle getRectVerticesForCustomTracking(IDetectorTrackingObject trackingObject, IVideoFrameDrawingArea drawingArea)
		{
			var vertex = drawingArea.GetZoomedRectForRelativeRect(new RectangleF((float)trackingObject.CurrentLeft, (float)trackingObject.CurrentTop,
				(float)trackingObject.CurrentRight - (float)trackingObject.CurrentLeft,
				(float)trackingObject.CurrentBottom - (float)trackingObject.CurrentTop));

			return vertex;
		}

		/// <summary>
		/// Inverse of the screen mapping: turns a screen rectangle back into relative coordinates,
		/// or null when either corner is not inside.
		/// </summary>
		private static RectangleF? relativeRectangle(IVideoFrameDrawingArea drawingArea, RectangleF absoluteRect)
		{
			var leftTop = drawingArea.GetInputRelativeCoord(absoluteRect.Location.ToPoint(), out var isMouseInside);
			if (isMouseInside)
			{
				var rightBottom = drawingArea.GetInputRelativeCoord((PointF.Add(absoluteRect.Location, absoluteRect.Size).ToPoint()), out isMouseInside);
				if (isMouseInside)
				{
					return new RectangleF(
						Math.Min(leftTop.X, rightBottom.X),
						Math.Min(leftTop.Y, rightBottom.Y),
						Math.Abs(rightBottom.X - leftTop.X),
						Math.Abs(rightBottom.Y - leftTop.Y));
				}
			}

			return null;
		}

		/// <summary>
		/// Scans the grid row by row, with cells stored row-major as y * width + x. A cell is
		/// active when it equals 1, or is above 1 unless AllBlurringEnabled is set. A run opens at
		/// the first active cell not covered by an earlier rectangle and grows right. It is closed
		/// when it meets an inactive or covered cell or reaches the row end, and
		/// fillPrivacyRectangles then extends it down. Example: 3x2 grid with rows 0,0,0 and 0,1,1
		/// gives one rectangle (1,1,2,1).
		/// </summary>
		private static IEnumerable<RectangleF> mask2Rects(int width, int height, IList<byte> mask, PrivacyVideoShowing allowShowPrivacyVideo)
		{
			var privacyRects = new List<RectangleF>();

			var leftTopCorner = PointF.Empty;
			var sizeOfRect = new SizeF(1, 0);
			
			for (int y = 0; y < height; y++)
			{
				for (var x = 0; x < width; x++)
				{
					var cell = mask[y * width + x];
					
					// Same active test as in fillPrivacyRectangles; the two must stay in step, or
					// the run and its height would disagree on which cells are masked.
					if (cell == 0 || cell > 1 && allowShowPrivacyVideo == PrivacyVideoShowing.AllBlurringEnabled)
					{
						if (!leftTopCorner.IsEmpty)
						{
							// finish this rect
							fillPrivacyRectangles(x, y, 1, width, height, mask, allowShowPrivacyVideo,
								privacyRects, ref leftTopCorner, ref sizeOfRect);
						}
					}
					else
					{
						var point = new Point(x, y);
						if (leftTopCorner.IsEmpty && privacyRects.All(rect => !rect.Contains(point)))
						{
							// new rect
							leftTopCorner = point;
						} 
						else if (!leftTopCorner.IsEmpty)
						{
							if (privacyRects.Any(rect => rect.Contains(point)))
							{
								fillPrivacyRectangles(x, y, 1, width, height, mask, allowShowPrivacyVideo,
									privacyRects, ref leftTopCorner, ref sizeOfRect);
							} 
							else
							{
								// add to width of this rect
								sizeOfRect.Width += 1;
							}
						}

						if (!leftTopCorner.IsEmpty && x == width - 1)
						{
							// max width
							fillPrivacyRectangles(x, y, 0, width, height, mask, allowShowPrivacyVideo,
								privacyRects, ref leftTopCorner, ref sizeOfRect);
						}
					}
				}
			}

			return privacyRects;
		}

		/// <summary>
		/// Grows the open run's height by walking down one column, x - offset: the previous column
		/// when the run ended at an inactive or covered cell, or the current column at the row end.
		/// It stops at the first inactive cell or at the last row, then stores the rectangle. Only
		/// that single column is tested, so the height follows it alone.
		/// </summary>
		private static void fillPrivacyRectangles(int x, int y, int offset, int width, int height, IList<byte> mask, PrivacyVideoShowing allowShowPrivacyVideo, List<RectangleF> privacyRects, ref PointF leftTopCorner, ref SizeF sizeOfRect)
		{
			for (var yi = y; yi < height; yi++)
			{
				var yCell = mask[yi * width + x - offset];

				if (yCell == 0 || yCell > 1 && allowShowPrivacyVideo == PrivacyVideoShowing.AllBlurringEnabled)
				{
					addAndClean(privacyRects, ref leftTopCorner, ref sizeOfRect);
					return;
				}

				sizeOfRect.Height += 1;

				if (yi == height - 1)
				{
					addAndClean(privacyRects, ref leftTopCorner, ref sizeOfRect);
					return;
				}
			}
		}

		/// <summary>
		/// Stores the finished rectangle and resets the run; the width restarts at 1 because the
		/// cell that opens the next run already counts.
		/// </summary>
		private static void addAndClean(List<RectangleF> privacyRects, ref PointF leftTopCorner, ref SizeF sizeOfRect)
		{
			privacyRects.Add(new RectangleF(leftTopCorner, sizeOfRect));

			leftTopCorner = Point.Empty;
			sizeOfRect = new SizeF(1, 0);
		}

		/// <summary>
		/// Draws a motion-detector grid. Cells under MinBrightness are skipped. Alpha scales
		/// linearly from 50 at the minimum to 200 at the maximum, or stays 200 when the range is
		/// flat. Cells at or below the user-selected brightness are green and brighter ones red.
		/// Grid lines follow in a single batch. Example: min 10, max 110 and brightness 60 give 50
		/// / 100 * 150 + 50 = 125.
		/// </summary>
		public static void DrawDetectorMask(IVideoFrame videoFrame, IMotionDetectorMask motionDetectorMask, Rectangle videoRectangle)
		{
			var cellWidth = getCellSize(videoFrame.ActualVideoSourceSize.Width, videoRectangle.Width, motionDetectorMask.Width);
			var cellHeight = getCellSize(videoFrame.ActualVideoSourceSize.Height, videoRectangle.Height, motionDetectorMask.Height);

			var dBrightness = Math.Abs(motionDetectorMask.MaxBrightness - motionDetectorMask.MinBrightness);

			for (long j = 0; j < motionDetectorMask.Height; j++)
			{
				for (long i = 0; i < motionDetectorMask.Width; i++)
				{
					var brightness = motionDetectorMask.GetBrightness(i, j);
					if (brightness < motionDetectorMask.MinBrightness)
						continue;

					var intensity = 200;
					if (dBrightness > 0)
					{
						intensity = (int)((brightness - motionDetectorMask.MinBrightness) /
																										(float)dBrightness * 150) + 50;
					}

					GL.Color4(brightness <= motionDetectorMask.UserSelectedBrightness ? Color.FromArgb(intensity, 0, 255, 0) : Color.FromArgb(intensity, 255, 0, 0));
					GL.Begin(BeginMode.Polygon);
					GL.Vertex2(videoRectangle.Left + cellWidth * i, videoRectangle.Top + cellHeight * j);
					GL.Vertex2(videoRectangle.Left + cellWidth * (i + 1), videoRectangle.Top + cellHeight * j);
					GL.Vertex2(videoRectangle.Left + cellWidth * (i + 1), videoRectangle.Top + cellHeight * (j + 1));
					GL.Vertex2(videoRectangle.Left + cellWidth * i, videoRectangle.Top + cellHeight * (j + 1));
					GL.End();
				}
			}

			GL.Color4(Color.FromArgb(50, 153, 146, 146));
			GL.Begin(BeginMode.Lines);
			for (var j = 1L; j <= motionDetectorMask.Width; j++)
			{
				GL.Vertex2(videoRectangle.Left + cellWidth * j, videoRectangle.Top);
				GL.Vertex2(videoRectangle.Left + cellWidth * j, videoRectangle.Top + cellHeight * motionDetectorMask.Height);
			}
			for (var j = 1L; j <= motionDetectorMask.Height; j++)
			{
				GL.Vertex2(videoRectangle.Left, videoRectangle.Top + cellHeight * j);
				GL.Vertex2(videoRectangle.Left + cellWidth * motionDetectorMask.Width, videoRectangle.Top + cellHeight * j);
			}

			GL.End();
		}

		/// <summary>
		/// Fills one quad per cell from the object's color mask. The cursor j advances one byte per
		/// cell for binary masks and three bytes (R, G, B) otherwise, so Mask must hold width *
		/// height or three times as many bytes. In a binary mask, a value of 1 is faint green and
		/// anything else faint black.
		/// </summary>
		public static void DrawColorMask(IDetectorTrackingObject trackingObject, Rectangle videoRectangle)
		{
			var colorMask = trackingObject.ColorMask;
			var cellWidth = videoRectangle.Width / (float)colorMask.Width;
			var cellHeight = videoRectangle.Height / (float)colorMask.Height;

			for (int i = 0, j = 0; i < colorMask.Height; ++i)
			{
				for (int k = 0; k < colorMask.Width; ++k)
				{
					if (trackingObject.IsBinaryMask)
					{
						var red = 0;
						var green = colorMask.Mask[j++] == 1 ? 255 : 0;
						var blue = 0;

						GL.Color4(Color.FromArgb(50, red, green, blue));
					}
					else
					{
						var alpha = colorMask.IsCustomAlpha ? colorMask.CustomAlpha : 150;
						var red = colorMask.Mask[j++];
						var green = colorMask.Mask[j++];
						var blue = colorMask.Mask[j++];

						GL.Color4(Color.FromArgb(alpha, red, green, blue));
					}

					GL.Begin(BeginMode.Polygon);
					
					var xl = videoRectangle.Left + cellWidth * k;
					var yl = videoRectangle.Top + cellHeight * i;
					var xr = xl + cellWidth;
					var yb = yl + cellHeight;

					GL.Vertex2(xl, yl);
					GL.Vertex2(xr, yl);
					GL.Vertex2(xr, yb);
					GL.Vertex2(xl, yb);

					GL.End();
				}
			}

			// Grid lines are optional here, unlike in DrawDetectorMask where they are always
			// drawn.
			if (colorMask.IsGrid)
			{
				GL.Color4(Color.FromArgb(50, 153, 146, 146));
				GL.Begin(BeginMode.Lines);

				for (var j = 1L; j <= colorMask.Width; j++)
				{
					GL.Vertex2(videoRectangle.Left + cellWidth * j, videoRectangle.Top);
					GL.Vertex2(videoRectangle.Left + cellWidth * j, videoRectangle.Top + cellHeight * colorMask.Height);
				}

				for (var j = 1L; j <= colorMask.Height; j++)
				{
					GL.Vertex2(videoRectangle.Left, videoRectangle.Top + cellHeight * j);
					GL.Vertex2(videoRectangle.Left + cellWidth * colorMask.Width, videoRectangle.Top + cellHeight * j);
				}

				GL.End();
			}
		}

		/// <summary>
		/// Draws a vertical smoke gauge at the bottom-left of the video, shifted right by offsetX.
		/// The scale is min(width, height) / 1000 in integer math, so 1920x1080 gives 1,
		/// offsetObject 30 and rectWidth 20. It returns without drawing when the remaining width is
		/// smaller than offsetObject. Levels are pixel heights above the gauge bottom.
		/// </summary>
		public static void DrawSmokeDetectorParams(ISmokeDetectorParams smokeDetectorParams, Rectangle videoRectangle,
																														ref int offsetX)
		{
			const int objectWidth = 20;
			const int objectHeight = 100;

			var lineWidth = Math.Min(videoRectangle.Width / 1000, videoRectangle.Height / 1000);
			var offsetObject = objectWidth + 10 * lineWidth;
			var rectWidth = 10 + 10 * lineWidth;

			if ((videoRectangle.Size.Width - offsetX) < offsetObject)
				return;

			// The gauge height is capped by the horizontal space left, so gauges get shorter as
			// offsetX grows.
			var maxHeight = Math.Min(objectHeight + 100 * lineWidth, videoRectangle.Width - offsetX - offsetObject);
			var objectBottom = videoRectangle.Bottom - offsetObject;
			var objectLeft = videoRectangle.Left + offsetX + offsetObject;

			var fonColor = Color.FromArgb(0x80, 0, 0, 0);

			// From here lineWidth is the margin of the dark background around the gauge, 2 plus
			// twice the scale, not a GL line width.
			lineWidth = 2 + 2 * lineWidth;

			GL.Color4(fonColor);
			GL.Begin(BeginMode.Polygon);
			GL.Vertex2(objectLeft - lineWidth - 1, objectBottom + lineWidth);
			GL.Vertex2(objectLeft - lineWidth - 1, objectBottom - maxHeight - lineWidth - 1);
			GL.Vertex2(objectLeft + rectWidth + lineWidth, objectBottom - maxHeight - lineWidth - 1);
			GL.Vertex2(objectLeft + rectWidth + lineWidth, objectBottom + lineWidth);
			GL.End();

			// Screen Y grows downward, so each level becomes bottom minus level: pos is the off
			// level, tren the on level, and red the current level.
			var pos = objectBottom - smokeDetectorParams.OffLevel;
			var tren = objectBottom - smokeDetectorParams.OnLevel;

			var red = objectBottom - smokeDetectorParams.CurrentLevel;
			var dl = (float)objectLeft;
			var dt = (float)objectBottom;
			var width = rectWidth;

			GL.Color4(Color.FromArgb(200, 0, 200, 0));
			GL.Begin(BeginMode.Polygon);
			GL.Vertex2(dl, dt);
			// The green bar runs from the bottom up to the current level, or only up to the off
			// level once the current level passes it.
			GL.Vertex2(dl, smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OffLevel ? red : pos);
			GL.Vertex2(dl + width, smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OffLevel ? red : pos);
			GL.Vertex2(dl + width, dt);
			GL.End();
			// Above the off level, a yellow band is drawn up to the current level or the on level,
			// whichever is lower, and a red band above the on level.
			if (smokeDetectorParams.CurrentLevel > smokeDetectorParams.OffLevel)
			{
				GL.Color4(Color.FromArgb(200, 200, 200, 0));
				GL.Begin(BeginMode.Polygon);
				GL.Vertex2(dl, pos);
				GL.Vertex2(dl, smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OnLevel ? red : tren);
				GL.Vertex2(dl + width, smokeDetectorParams.CurrentLevel <= smokeDetectorParams.OnLevel ? red : tren);
				GL.Vertex2(dl + width, pos);
				GL.End();
			}

			if (smokeDetectorParams.CurrentLevel > smokeDetectorParams.OnLevel)
			{
				GL.Color4(Color.FromArgb(200, 200, 0, 0));
				GL.Begin(BeginMode.Polygon);
				GL.Vertex2(dl, tren);
				GL.Vertex2(dl, red);
				GL.Vertex2(dl + width, red);
				GL.Vertex2(dl + width, tren);
				GL.End();
			}

			// Graph
			GL.Color4(Color.FromArgb(0xff, 153, 146, 146));
			GL.Begin(BeginMode.Lines);
			// Tick lines every rectWidth pixels up to maxHeight, followed by the two side rails.
			for (var j = 0; j <= maxHeight; j += rectWidth)
			{
				GL.Vertex2(objectLeft - 1, objectBottom - j);
				GL.Vertex2(objectLeft + rectWidth, objectBottom - j);
			}

			GL.Vertex2(objectLeft, objectBottom);
			GL.Vertex2(objectLeft, objectBottom - maxHeight);
			GL.Vertex2(objectLeft + rectWidth, objectBottom);
			GL.Vertex2(objectLeft + rectWidth, objectBottom - maxHeight);

			GL.End();

			GL.Color4(Color.FromArgb(200, 0, 200, 0));
			GL.Begin(BeginMode.Lines);
			GL.Vertex2(objectLeft - 1, pos);
			GL.Vertex2(objectLeft + rectWidth, pos);
			GL.End();
			GL.Color4(Color.FromArgb(200, 200, 0, 0));
			GL.Begin(BeginMode.Lines);
			GL.Vertex2(objectLeft - 1, tren);
			GL.Vertex2(objectLeft + rectWidth, tren);
			GL.End();
			// Moves the shared offset right, so the next gauge drawn with the same variable sits
			// beside this one.
			offsetX += offsetObject + rectWidth;
		}

		/// <summary>
		/// Queue parameters are drawn exactly as a motion-detector brightness grid, being passed
		/// where DrawDetectorMask takes its mask.
		/// </summary>
		public static void DrawQueueDetectorParams(IVideoFrame videoFrame, IQueueDetectorParams queueDetectorParams, Rectangle videoRectangle)
		{
			DrawDetectorMask(videoFrame, queueDetectorParams, videoRectangle);
		}

		/// <summary>
		/// Draws three stacked wave lines as a water symbol. Green means below the warning level,
		/// red at or above the alert level, orange otherwise; the warning check comes first. Each
		/// wave is a sine of amplitude 5 sampled every 40 degrees, with 5 pixels between samples,
		/// and stops at the video's right edge. The same early return and offsetX advance as the
		/// smoke gauge apply.
		/// </summary>
		public static void DrawWaterLevelDetectorParams(IWaterLevelDetectorParams waterLevelParams, Rectangle videoRectangle, ref int offsetX)
		{
			const int objectWidth = 20;
			const int rectWidth = 45;

			var lineWidth = Math.Min(videoRectangle.Width / 1000, videoRectangle.Height / 1000);

			var offsetObject = objectWidth + 10 * lineWidth;

			if ((videoRectangle.Width - offsetX) < offsetObject)
				return;

			if (waterLevelParams.CurrentLevel < waterLevelParams.WarningThresholdLevel)
				GL.Color4(Color.Green);
			else if (waterLevelParams.CurrentLevel >= waterLevelParams.AlertThresholdLevel)
				GL.Color4(Color.Red);
			else
				GL.Color4(Color.Orange);

			GL.LineWidth(BONES_LINE_WIDTH);

			// Three waves, raised 0, 10 and 20 pixels above the baseline.
			for (var i = 0; i != 30; i += 10)
			{
				GL.Begin(BeginMode.LineStrip);

				for (var j = 0; j <= 360; j += 40)
				{
					var x = j / 8f + videoRectangle.Left + offsetX + offsetObject;
					var l = 5 * Math.Sin(j * 2 * Math.PI / 360) + videoRectangle.Bottom - offsetObject - i;

					if (x > videoRectangle.Right)
						break;

					GL.Vertex2(x, l);
				}

				GL.End();
			}

			GL.LineWidth(1);

			offsetX += offsetObject + rectWidth;
		}
		#endregion

		/// <summary>
		/// Pixels per mask cell. The frame-size factors cancel, so both branches give screenSize /
		/// cellCount apart from float rounding; for example 800 pixels over 40 cells gives 20.
		/// </summary>
		private static float getCellSize(int videoFrameSize, int screenSize, long cellCount)
		{
			if (videoFrameSize > 0)
				return screenSize / (float)videoFrameSize * (videoFrameSize / (float)cellCount);

			return screenSize / (float)cellCount;
		}
	}
}
