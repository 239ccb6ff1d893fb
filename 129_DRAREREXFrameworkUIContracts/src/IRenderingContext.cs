/*
 * Wraps an OpenTK graphics context and window, set or cleared on demand; drawing is bracketed by
 * BeginDraw and EndDraw with matching events, and bounds, buffer, graphics and a synchronize
 * context are exposed.
 */
using System;
using System.Drawing;
using OpenTK.Graphics;
using OpenTK.Platform;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IRenderingContext
	{
		event EventHandler ContextDestroyed;
		event EventHandler DrawStarted;
		event EventHandler DrawEnded;

		Rectangle Bounds { get; }
		IRenderBuffer Buffer { get; }
		ISynchronizeContext SynchronizeContext { get; }
		IGraphics Graphics { get; }
		bool SupportBuffering { get; }

		void SetContext(IGraphicsContext context, IWindowInfo windowInfo);
		void ClearContext();

		void BeginDraw();
		void EndDraw();
		void SetRenderingAreaBounds(Rectangle bounds);
	}
}
