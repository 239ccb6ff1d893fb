/*
 * A disposable graphics area that also hands out a System.Drawing Graphics.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IDrawingArea : IGraphicsArea, IDisposable
	{
		Graphics GetGraphics();
	}
}
