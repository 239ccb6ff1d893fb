/*
 * A disposable area with settable float bounds that draws itself onto an IGraphics.
 */
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts
{
	public interface IGraphicsArea : IDisposable
	{
		RectangleF Bounds { get; set; }
		void Draw(IGraphics graphics);
	}
}
