/*
 * Draws a privacy mask over a polygon by sampling a texture. MaskElement pairs each screen point
 * with its input-relative coordinate. DrawFigure then emits the pairs as a single GL polygon,
 * using the relative coordinates as texture coordinates.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
internal class PolygonMaskRenderer : BaseMaskRenderer<IList<PointF>,IEnumerable<MaskElement<PointF>>>
{
	protected override void DrawFigure(IEnumerable<MaskElement<PointF>> pairs, float flipTexture, ITexture texture)
	{
		// An empty list returns before the texture is bound or a primitive is begun.
		if (!pairs.Any())
		{
			return;
		}
		texture.Bind();
		GL.Begin(PrimitiveType.Polygon);
		pairs.ForEach(delegate(MaskElement<PointF> pair)
		{
			float textureCoordY = GetTextureCoordY(pair.Relative.Y, flipTexture, texture.TextureDimensions.Height);
			GLSetPointToMaskTexture(pair.Relative.X, textureCoordY, pair.Absolute.X, pair.Absolute.Y, texture.TextureDimensions.Width);
		});
		GL.End();
	}

	protected override IEnumerable<MaskElement<PointF>> MaskElement(IList<PointF> absolutePolygon, IVideoFrameDrawingArea drawingArea)
	{
		List<MaskElement<PointF>> mosaicElement = new List<MaskElement<PointF>>();
		absolutePolygon.ForEach(delegate(PointF point)
		{
			bool succses;
			// Coordinates are truncated to int before conversion. Points that fail to convert are
			// dropped, so the polygon can have fewer vertices than the input.
			PointF inputRelativeCoord = drawingArea.GetInputRelativeCoord((int)point.X, (int)point.Y, out succses, fit: true, useCameraTransform: false);
			if (succses)
			{
				mosaicElement.Add(new MaskElement<PointF>(point, inputRelativeCoord));
			}
		});
		return mosaicElement;
	}
}
