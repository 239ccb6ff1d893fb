using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	/// <summary>
	/// The global mouse event arguments.
	/// </summary>
	public class GlobalMouseEventArgs : MouseEventArgs
	{
		/// <summary>
		/// The control with the mouse.
		/// </summary>
		public readonly IMouseSupport ControlWithMouse;

		/// <summary>
		/// Defines the control with the mouse.
		/// </summary>
		public readonly Control WinFormControlWithMouse;

		/// <summary>
		/// Creates an instance of the GlobalMouseEventArgs class
		/// </summary>
		public GlobalMouseEventArgs(IMouseSupport controlWithMouse, MouseButtons button, int clicks, int x, int y, int delta)
		  : this(controlWithMouse, null, button, clicks, x, y, delta)
		{ }

		/// <summary>
		/// Creates an instance of the GlobalMouseEventArgs class
		/// </summary>
		public GlobalMouseEventArgs(IMouseSupport controlWithMouse, Control winFormControl, MouseButtons button, int clicks, int x, int y, int delta)
			: base(button, clicks, x, y, delta)
		{
			// Both controls are stored as given. The shorter constructors pass null for the
			// Windows Forms control, so consumers must allow it to be missing. A null
			// mouseEventArgs fails in the chained call before this point.
			ControlWithMouse = controlWithMouse;
			WinFormControlWithMouse = winFormControl;
		}

		/// <summary>
		/// Creates an instance of the GlobalMouseEventArgs class
		/// </summary>
		public GlobalMouseEventArgs(IMouseSupport controlWithMouse, MouseEventArgs mouseEventArgs)
			: this(controlWithMouse, mouseEventArgs.Button, mouseEventArgs.Clicks, mouseEventArgs.X, mouseEventArgs.Y, mouseEventArgs.Delta)
		{
		}
	}
}
