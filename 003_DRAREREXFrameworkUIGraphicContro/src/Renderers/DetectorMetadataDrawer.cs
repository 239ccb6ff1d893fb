/*
 * Draws detector overlays on a video frame with OpenGL: outlines for detected objects and license
 * plates, detector lines with direction arrows, polygon zones, and a dark translucent veil outside
 * an export area and inside export mask polygons. Every input point is converted with
 * DrawingArea.GetZoomedAbsoluteCoord. A point that fails to convert is dropped, and a rectangle is
 * skipped if either of its corners fails. DrawDetectorMetadata draws one frame's metadata in a
 * fixed order: export area, export mask, rectangles, lines, then zones, so each later layer covers
 * the earlier ones. Object rectangles and license plates share drawMetadataObject, and masked
 * rectangles also go to a RectangleMaskRenderer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Bookmark.Primitive.Renderer;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.GraphicEditorPrimitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
using Norvivio.Bl.Events;
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
public class DetectorMetadataDrawer : BaseGraphicRenderer
{
	/// <summary>
	/// Outline width in pixels. drawMetadataObject also uses it to pull edges that lie on the frame
	/// border inward by this amount.
	/// </summary>
	private const int METADATA_LINE_WIDTH = 4;

	/// <summary>
	/// Red at alpha 150 of 255 for the primary stroke, with white as the secondary colour; both are
	/// passed to DetectorObjectDrawer.DrawVmdaRectangle.
	/// </summary>
	private static readonly Color _metadataColor = Color.FromArgb(150, 255, 0, 0);

	private static readonly Color _metadataSecondaryColor = Color.White;

	private readonly DetectorMetadataDrawParams _drawParams;
    /// <summary>
    /// Lazy, so the mask renderer is only built when the first masked rectangle is drawn.
    /// </summary>
    private readonly Lazy<RectangleMaskRenderer> _rectangleMaskRenderer = new Lazy<RectangleMaskRenderer>(() => new RectangleMaskRenderer());

    public IVideoFrameDrawingArea DrawingArea { get; }

    public DetectorMetadataDrawer(IVideoFrameDrawingArea drawingArea, DetectorMetadataDrawParams drawParams)
	{
		DrawingArea = Guard.ArgumentNotNull(drawingArea, "drawingArea");
		_drawParams = Guard.ArgumentNotNull(drawParams, "drawParams");
	}

	/// <summary>
	/// A null collection draws nothing. All plates are converted first and then drawn, each with
	/// the LicensePlateCollection type.
	/// </summary>
	public void DrawLprCollection(IList<LprMetadata> lprCollection)
	{
		if (lprCollection == null)
		{
			return;
		}
		List<(Rectangle absoluteRect, DetectorEventArgs eventArgs)> metadataObjects = new List<(Rectangle, DetectorEventArgs)>();
		foreach (LprMetadata item in lprCollection)
		{
			RectangleF plateRectangle = item.PlateRectangle;
			// Rectangles whose width or height does not compare above zero are skipped.
			if (!(MathHelper.FloatCompare(plateRectangle.Width, 0f, 4) > 0.0 && MathHelper.FloatCompare(plateRectangle.Height, 0f, 4) > 0.0))
			{
				continue;
			}
			bool succses;
			Point zoomedLinePointPosition = DrawingArea.GetZoomedAbsoluteCoord(plateRectangle.Location, out succses);
			if (!succses)
			{
				continue;
			}
			Point point = DrawingArea.GetZoomedAbsoluteCoord(new PointF(plateRectangle.Right, plateRectangle.Bottom), out succses);
			if (succses)
			{
				// Example: corners that convert to (100,50) and (180,90) give a rectangle at
				// (100,50) with size 80×40.
				metadataObjects.Add((new Rectangle(zoomedLinePointPosition.X, zoomedLinePointPosition.Y, point.X - zoomedLinePointPosition.X, point.Y - zoomedLinePointPosition.Y), item.EventArgs));
			}
		}
		Rectangle videoRectangle = DrawingArea.GetVideoRectangle();
		foreach (var (absoluteRect, eventArgs) in metadataObjects)
		{
			drawMetadataObject(videoRectangle, absoluteRect, VmdaObjectType.LicensePlateCollection, eventArgs);
		}
	}

	/// <summary>
	/// Converts rectangles the same way as DrawLprCollection, and also draws a mask for each masked
	/// item and works out the object type from the event details.
	/// </summary>
	private void drawDetectorRectangleCollection(ICollection<RectangleMetadata> detectorRectangleCollection, IPrivacyMaskRenderer maskRenderer)
	{
		List<(Rectangle absoluteRect, DetectorEventArgs eventArgs)> metadataObjects = new List<(Rectangle, DetectorEventArgs)>();
		foreach (RectangleMetadata item in detectorRectangleCollection)
		{
			RectangleF rectangleWithoutHands = item.Rectangle;
			if (!(MathHelper.FloatCompare(rectangleWithoutHands.Width, 0f, 4) > 0.0 && MathHelper.FloatCompare(rectangleWithoutHands.Height, 0f, 4) > 0.0))
			{
				continue;
			}
			bool succses;
			Point zoomedLinePointPosition = DrawingArea.GetZoomedAbsoluteCoord(rectangleWithoutHands.Location, out succses);
			if (!succses)
			{
				continue;
			}
			Point point = DrawingArea.GetZoomedAbsoluteCoord(new PointF(rectangleWithoutHands.Right, rectangleWithoutHands.Bottom), out succses);
			if (!succses)
			{
				continue;
			}
			Rectangle rectangle = new Rectangle(zoomedLinePointPosition.X, zoomedLinePointPosition.Y, point.X - zoomedLinePointPosition.X, point.Y - zoomedLinePointPosition.Y);
			metadataObjects.Add((rectangle, item.EventArgs));
			if (item.IsMasked)
			{
				// The screen rectangle is paired with the item's original rectangle. Masks are
				// drawn during conversion, so every mask lies under the outlines drawn in the loop
				// below.
				_rectangleMaskRenderer.Value.Draw(new MaskElement<RectangleF>(rectangle, item.Rectangle), maskRenderer, DrawingArea);
			}
		}
		Rectangle videoRectangle = DrawingArea.GetVideoRectangle();
		foreach (var (absoluteRect, eventArgs) in metadataObjects)
		{
			// The type stays -1 when eventArgs is null or no detail matches. If several details
			// match, the last one in Details decides the type.
			VmdaObjectType objectType = (VmdaObjectType)(-1);
			eventArgs?.Details.ForEach(delegate(DetectorEventDetail detail)
			{
				switch (detail)
				{
				case EVehicleInfo value:
					if (value.VehicleClass != null)
					{
						// Vehicle classes other than passenger vehicle and motorcycle become
						// Undefined. A null VehicleClass leaves the current value unchanged.
						objectType = value.VehicleClass.Value switch
						{
							DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass.PASSENGER_VEHICLE => VmdaObjectType.Car, 
							DetectorEvent.Types.AutoRecognitionResult.Types.EVehicleClass.MOTORCYCLE => VmdaObjectType.Motorcycle, 
							_ => VmdaObjectType.Undefined, 
						};
					}
					break;
				case QueuedDetectorInfo _:
					objectType = VmdaObjectType.Person;
					break;
				case FaceRecognitionResult _:
				case EListedFaceDetectedInfo _:
					objectType = VmdaObjectType.Face;
					break;
				}
			});
			drawMetadataObject(videoRectangle, absoluteRect, objectType, eventArgs);
		}
	}

	/// <summary>
	/// Edges that touch the frame are moved inward so the full stroke stays visible. Example: a
	/// left edge at X=0 becomes X=4, and a bottom edge equal to videoRectangle.Bottom moves up by
	/// 4.
	/// </summary>
	private void drawMetadataObject(Rectangle videoRectangle, Rectangle absoluteRect, VmdaObjectType objectType, DetectorEventArgs eventArgs)
	{
		Point leftTop = new Point(absoluteRect.Left, absoluteRect.Top);
		Point rightBottom = new Point(absoluteRect.Right, absoluteRect.Bottom);
		if (leftTop.Y == 0)
		{
			leftTop.Y = METADATA_LINE_WIDTH;
		}
		if (leftTop.X == 0)
		{
			leftTop.X = METADATA_LINE_WIDTH;
		}
		if (rightBottom.Y == videoRectangle.Bottom)
		{
			rightBottom.Y -= METADATA_LINE_WIDTH;
		}
		if (rightBottom.X == videoRectangle.Right)
		{
			rightBottom.X -= METADATA_LINE_WIDTH;
		}
		DetectorObjectDrawer.DrawVmdaRectangle(base.TextureManager, videoRectangle, leftTop, rightBottom, _metadataColor, _metadataSecondaryColor, METADATA_LINE_WIDTH, objectType, false, eventArgs);
	}

	/// <summary>
	/// Each line is drawn as a dashed polyline. When the line has no PrimaryColor of its own,
	/// InclusionZoneLineColor is used.
	/// </summary>
	private void drawDetectorLines(IEnumerable<LineMetadata> detectorLineCollection)
	{
		if (!detectorLineCollection.Any())
		{
			return;
		}
		Color inclusionZoneLineSecondaryColor = _drawParams.InclusionZoneLineSecondaryColor;
		foreach (LineMetadata detectorLine in detectorLineCollection)
		{
			Color color = (detectorLine.PrimaryColor.IsEmpty ? _drawParams.InclusionZoneLineColor : detectorLine.PrimaryColor);
			LineDirection lineDirection = detectorLine.LineDirection;
			List<PointF> dashLine = new List<PointF>();
			foreach (PointF linePoint in detectorLine.Points)
			{
				bool succses;
				Point zoomedLinePointPosition = DrawingArea.GetZoomedAbsoluteCoord(linePoint, out succses);
				if (succses)
				{
					dashLine.Add(zoomedLinePointPosition);
				}
			}
			OpenGLHelper.DrawDashedPolyline(_drawParams.LineDashMask, dashLine, color, inclusionZoneLineSecondaryColor, _drawParams.LineWidth);
			// Arrows need exactly one segment. Lines with any other number of converted points,
			// including two-point lines that lost a point during conversion, get no arrow.
			if (dashLine.Count != 2)
			{
				continue;
			}
			// Linear lines get arrows perpendicular to the segment, and Stroke lines get arrows
			// along it. RightToLeft draws from point 1 toward point 0, LeftToRight from point 0
			// toward point 1, and Both draws both arrows.
			if (detectorLine.Type == LineType.Linear)
			{
				if (lineDirection == LineDirection.RightToLeft || lineDirection == LineDirection.Both)
				{
					OpenGLHelper.DrawPerpendicularDashedArrow(_drawParams.LineDashMask, DrawingArea.GetVideoSize(), dashLine[1], dashLine[0], color, inclusionZoneLineSecondaryColor, _drawParams.LineWidth, 0.05f, 0.025f);
				}
				if (lineDirection == LineDirection.LeftToRight || lineDirection == LineDirection.Both)
				{
					OpenGLHelper.DrawPerpendicularDashedArrow(_drawParams.LineDashMask, DrawingArea.GetVideoSize(), dashLine[0], dashLine[1], color, inclusionZoneLineSecondaryColor, _drawParams.LineWidth, 0.05f, 0.025f);
				}
			}
			else if (detectorLine.Type == LineType.Stroke)
			{
				if (lineDirection == LineDirection.RightToLeft || lineDirection == LineDirection.Both)
				{
					OpenGLHelper.DrawArrow(_drawParams.LineDashMask, DrawingArea.GetVideoSize(), dashLine[1], dashLine[0], color, inclusionZoneLineSecondaryColor, _drawParams.LineWidth, 0.05f, 0.025f);
				}
				// Bilateral draws only the 0→1 arrow on Stroke lines and no arrow at all on Linear
				// lines.
				if (lineDirection == LineDirection.LeftToRight || lineDirection == LineDirection.Both || lineDirection == LineDirection.Bilateral)
				{
					OpenGLHelper.DrawArrow(_drawParams.LineDashMask, DrawingArea.GetVideoSize(), dashLine[0], dashLine[1], color, inclusionZoneLineSecondaryColor, _drawParams.LineWidth, 0.05f, 0.025f);
				}
			}
		}
	}

	private void drawDetectorZone(ICollection<ZoneMetadata> detectorZoneCollection)
	{
		foreach (ZoneMetadata detectorZone in detectorZoneCollection)
		{
			List<Point> pointList = new List<Point>();
			foreach (PointF item in detectorZone.Points)
			{
				bool succses;
				Point point = DrawingArea.GetZoomedAbsoluteCoord(item, out succses);
				if (succses)
				{
					pointList.Add(point);
				}
			}
			// A zone needs at least three mapped points to form a polygon. The front edge index
			// refers to all the zone's points, so it is marked only when none was left out.
			if (pointList.Count >= 3)
			{
				var frontEdge = pointList.Count == detectorZone.Points.Count() ? detectorZone.FrontEdge : -1;
				PolygonPrimitiveRenderer.DrawZone(pointList, true, getZonePrimaryColor(detectorZone), getZoneSecondaryColor(detectorZone), _drawParams.LineDashMask, _drawParams.LineWidth, true, getFillColor(detectorZone), frontEdge);
			}
		}
	}

	/// <summary>
	/// An explicit PrimaryColor takes priority. Otherwise unfilled zones use the inclusion line
	/// colour and filled zones use the ignore line colour. IsFilled also selects the secondary
	/// colour and the fill.
	/// </summary>
	private Color getZonePrimaryColor(ZoneMetadata zone)
	{
		if (!zone.PrimaryColor.IsEmpty)
		{
			return zone.PrimaryColor;
		}
		if (!zone.IsFilled)
		{
			return _drawParams.InclusionZoneLineColor;
		}
		return _drawParams.IgnoreZoneLineColor;
	}

	private Color getZoneSecondaryColor(ZoneMetadata zone)
	{
		if (!zone.IsFilled)
		{
			return _drawParams.InclusionZoneLineSecondaryColor;
		}
		return _drawParams.IgnoreZoneLineSecondaryColor;
	}

	/// <summary>
	/// Null means the zone is drawn unfilled.
	/// </summary>
	private Color? getFillColor(ZoneMetadata zone)
	{
		if (!zone.IsFilled)
		{
			return null;
		}
		return _drawParams.InsideColor;
	}

	/// <summary>
	/// Dims everything outside the area with four rectangles that do not overlap; an empty area
	/// draws nothing. Example: with an 800×600 video and an area at (100,50) of size 200×100, the
	/// fills are (0,0)-(800,50), (0,50)-(100,600), (100,150)-(800,600) and (300,50)-(800,150).
	/// </summary>
	private void drawExportArea(RectangleF area)
	{
		if (!area.IsEmpty)
		{
			Rectangle exportAreaAbsolute = PrimitiveHelper.GetAbsoluteRectangleByDrawingArea(area, DrawingArea);
			Size videoSize = DrawingArea.GetVideoSize();
			Color exportAreaColor = Color.FromArgb(100, 0, 0, 0);
			OpenGLHelper.FillRectangle(new Point(0, 0), new Point(videoSize.Width, exportAreaAbsolute.Y), exportAreaColor);
			OpenGLHelper.FillRectangle(new Point(0, exportAreaAbsolute.Y), new Point(exportAreaAbsolute.X, videoSize.Height), exportAreaColor);
			OpenGLHelper.FillRectangle(new Point(exportAreaAbsolute.X, exportAreaAbsolute.Bottom), new Point(videoSize.Width, videoSize.Height), exportAreaColor);
			OpenGLHelper.FillRectangle(new Point(exportAreaAbsolute.Right, exportAreaAbsolute.Y), new Point(videoSize.Width, exportAreaAbsolute.Bottom), exportAreaColor);
		}
	}

	private void drawExportMask(IEnumerable<PointF[]> mask)
	{
		// Each mask polygon is filled with the same dark translucent colour. Points that fail to
		// convert are dropped, and the polygon is still filled with the points that remain.
		foreach (PointF[] maskPart in mask)
		{
			List<Point> pointList = new List<Point>();
			foreach (PointF point in maskPart)
			{
				bool succses;
				Point zoomedPoint = DrawingArea.GetZoomedAbsoluteCoord(point, out succses);
				if (succses)
				{
					pointList.Add(zoomedPoint);
				}
			}
			OpenGLHelper.FillNonConvexPolygon(Color.FromArgb(100, 0, 0, 0), pointList);
		}
	}

	/// <summary>
	/// Collections are passed on without null checks, so every collection must be non-null.
	/// </summary>
	public void DrawDetectorMetadata(IVideoDataMetadata videoDataMetadata, IPrivacyMaskRenderer maskRenderer)
	{
		drawExportArea(videoDataMetadata.ExportArea);
		drawExportMask(videoDataMetadata.ExportMaskCollection);
		drawDetectorRectangleCollection(videoDataMetadata.DetectorRectangleCollection, maskRenderer);
		drawDetectorLines(videoDataMetadata.DetectorLineCollection);
		drawDetectorZone(videoDataMetadata.DetectorZoneCollection);
	}

	public void DrawOverlayText(Rectangle area, ITexture overlayTexture)
	{
		// Sets the current colour to opaque white so a colour left by earlier drawing does not
		// tint the overlay texture.
		GL.Color4(1f, 1f, 1f, 1f);
		overlayTexture.Draw(area, false);
	}

	public void DrawPrivacyMaskIfNeeded(IVideoFrame videoFrame, ITexture texture, IPrivacyMaskRenderer maskRenderer)
	{
		// Draws only when the texture exists, is not empty, and at least one mask is configured.
		if (texture != null && !texture.IsEmpty && videoFrame.PrivacyMaskSettings != null && videoFrame.PrivacyMaskSettings.Masks.Count != 0)
		{
			DetectorObjectDrawer.DrawPrivacyMask(videoFrame.PrivacyMaskSettings, DrawingArea, texture, maskRenderer);
		}
	}
}
