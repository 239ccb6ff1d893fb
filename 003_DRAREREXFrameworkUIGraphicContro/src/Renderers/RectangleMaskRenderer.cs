/*
 * Draws a privacy mask over a rectangle by sampling a texture. MaskElement converts the two
 * corners of the screen rectangle into an input-relative rectangle. DrawFigure draws a textured
 * quad over the screen rectangle, taking its texture coordinates from that relative rectangle.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using OpenTK.Graphics.OpenGL;
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
internal class RectangleMaskRenderer : BaseMaskRenderer<RectangleF,MaskElement<RectangleF>>
{
	protected override void DrawFigure(MaskElement<RectangleF> pair, float flipTexture, ITexture texture)
	{
		// An empty relative rectangle is what MaskElement returns when a corner fails to convert,
		// so nothing is drawn.
		if (pair.Relative == RectangleF.Empty)
		{
			return;
		}
		texture.Bind();
		GL.Begin(PrimitiveType.Quads);
		// Vertices are emitted top-left, top-right, bottom-right, bottom-left. The Y texture
		// coordinate is computed once for the top edge and once for the bottom edge.
		float textureCoordY = GetTextureCoordY(pair.Relative.Y, flipTexture, texture.TextureDimensions.Height);
		GLSetPointToMaskTexture(pair.Relative.X, textureCoordY, pair.Absolute.Left, pair.Absolute.Top, texture.TextureDimensions.Width);
		GLSetPointToMaskTexture(pair.Relative.Right, textureCoordY, pair.Absolute.Right, pair.Absolute.Top, texture.TextureDimensions.Width);
		textureCoordY = GetTextureCoordY(pair.Relative.Bottom, flipTexture, texture.TextureDimensions.Height);
		GLSetPointToMaskTexture(pair.Relative.Right, textureCoordY, pair.Absolute.Right, pair.Absolute.Bottom, texture.TextureDimensions.Width);
		GLSetPointToMaskTexture(pair.Relative.X, textureCoordY, pair.Absolute.Left, pair.Absolute.Bottom, texture.TextureDimensions.Width);
		GL.End();
	}

	protected override MaskElement<RectangleF> MaskElement(RectangleF absoluteRectangle, IVideoFrameDrawingArea drawingArea)
	{
		bool succses;
		PointF inputPt = drawingArea.GetInputRelativeCoord(absoluteRectangle.Location.ToPoint(), out succses, fit: true, useCameraTransform: false);
		if (!succses)
		{
			// On failure the screen rectangle is kept but the relative one is empty, which
			// DrawFigure skips.
			return new MaskElement<RectangleF>(absoluteRectangle, RectangleF.Empty);
		}
		PointF inputRelativeRightBottom = drawingArea.GetInputRelativeCoord(PointF.Add(absoluteRectangle.Location, absoluteRectangle.Size).ToPoint(), out succses, fit: true, useCameraTransform: false);
		if (!succses)
		{
			return new MaskElement<RectangleF>(absoluteRectangle, RectangleF.Empty);
		}
		// Min and Abs keep the size non-negative even when the converted corners come out in
		// reverse order. Example: corners (0.6,0.2) and (0.4,0.5) give X 0.4, Y 0.2, width 0.2,
		// height 0.3.
		return new MaskElement<RectangleF>(absoluteRectangle, new RectangleF(Math.Min(inputPt.X, inputRelativeRightBottom.X), Math.Min(inputPt.Y, inputRelativeRightBottom.Y), Math.Abs(inputRelativeRightBottom.X - inputPt.X), Math.Abs(inputRelativeRightBottom.Y - inputPt.Y)));
	}
}
