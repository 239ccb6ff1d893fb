/*
 * Declares five mouse events, each carrying ChainedMouseEventArgs. Double-click is declared
 * separately on IGraphicControl, which inherits this interface.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IMouseEvents
	{
		event EventHandler<ChainedMouseEventArgs> MouseDown;

		event EventHandler<ChainedMouseEventArgs> MouseUp;

		event EventHandler<ChainedMouseEventArgs> MouseMove;

		event EventHandler<ChainedMouseEventArgs> MouseWheel;

		event EventHandler<ChainedMouseEventArgs> MouseClick;
	}
}
