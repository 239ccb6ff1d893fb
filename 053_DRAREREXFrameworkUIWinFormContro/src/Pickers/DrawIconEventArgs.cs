/*
 * Event data that carries a Graphics surface and the rectangle an icon should be drawn into.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
	public class DrawIconEventArgs : System.EventArgs
	{
		private Graphics graphics;
		private Rectangle iconRectangle;

		public DrawIconEventArgs(Graphics graphics, Rectangle textRectangle)
		{
			this.graphics = graphics;
			// The rectangle passed as textRectangle is the one IconRectangle returns.
			iconRectangle = textRectangle;
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public Rectangle IconRectangle
		{
			get { return iconRectangle; }
		}
	}
}
