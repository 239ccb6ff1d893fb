/*
 * Paints a control's background onto an IGraphics and exposes InvalidateStyle. Being IDisposable,
 * the renderer can be released when it is no longer needed.
 */
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IGraphicControlRenderer : IDisposable
	{
		void DrawBackground(IGraphicControl control, IGraphics graphics);

		void InvalidateStyle();
	}
}
