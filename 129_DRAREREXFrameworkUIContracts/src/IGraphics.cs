/*
 * A drawing surface with a clip rectangle, offset and window bounds; coordinates can be
 * translated, the offset cleared, and graphics areas of a requested type created.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IGraphics
	{
		bool SupportBuffering { get; }

		Rectangle ClipRectangle { get; set; }
		Size Offset { get; }
		Rectangle WindowRect { get; }

		void Clear();
		void ClearOffset();
		void TranslateCoords(int deltaX, int deltaY, bool isLayerActive);
		void SetClipRectangleFromControlClipBounds(Rectangle controlClipBounds);

		TArea CreateArea<TArea>() where TArea : class, IGraphicsArea;
	}
}
