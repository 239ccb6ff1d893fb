/*
 * Draws separator images for a rollup panel. Column separators go at each cell's left edge,
 * centred vertically. Row separators are strips the width of the panel, placed just above each
 * cell. Both methods return early when the cell bounds are null or empty.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers;
public class RollupPanelRenderer : GraphicControlRenderer, IRollupPanelRenderer, IGraphicControlRenderer, IDisposable
{
	private const int ROW_SEPARATOR_PADDING = 2;

	public void DrawColumnSeparators(string separatorImage, IList<Rectangle> cellBounds)
	{
		if (cellBounds == null || !cellBounds.Any())
		{
			return;
		}
		// The texture manager keeps resource textures by name; an expiring one is released by the manager.
		ITexture texture = CreateExpiringTextureFromResource(separatorImage);
		cellBounds.ForEach(delegate(Rectangle cellBound)
		{
			int x = cellBound.X;
			// Centres the image in the cell. Example: a cell at Y 10 with height 30 and an image
			// 10 high gives y = 10 + 10 = 20.
			int y = cellBound.Y + (cellBound.Height - texture.OriginalImageSize.Height) / 2;
			RectangleF rectangle = new RectangleF(x, y, texture.OriginalImageSize.Width, texture.OriginalImageSize.Height);
			texture.Draw(rectangle);
		});
	}

	public void DrawRowSeparators(string separatorImage, Rectangle bounds, IEnumerable<Rectangle> cellBounds)
	{
		if (cellBounds == null || !cellBounds.Any())
		{
			return;
		}
		ITexture texture = CreateExpiringTextureFromResource(separatorImage);
		// Cells whose top plus the texture height is not below bounds.Height get no separator.
		// Each strip sits directly above its cell and is inset by ROW_SEPARATOR_PADDING on both
		// sides, which is why the width is reduced by 4.
		cellBounds.Where((Rectangle cellBound) => cellBound.Y + texture.TextureSize.Height < bounds.Height).ForEach(delegate(Rectangle cellBound)
		{
			texture.Draw(new RectangleF(2f, (float)cellBound.Y - (float)texture.TextureSize.Height, bounds.Width - 4, texture.TextureSize.Height));
		});
	}
}
