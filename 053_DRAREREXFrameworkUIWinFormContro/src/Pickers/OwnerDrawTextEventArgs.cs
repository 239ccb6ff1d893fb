/*
 * Event data handing an owner-draw handler the Graphics to draw with and the rectangle the text
 * should fill; both are read-only after construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    public class OwnerDrawTextEventArgs : EventArgs
    {
        private Graphics graphics;
        private Rectangle textRectangle;

        public OwnerDrawTextEventArgs(Graphics graphics, Rectangle textRectangle)
        {
            this.graphics = graphics;
            this.textRectangle = textRectangle;
        }

        public Graphics Graphics
        {
            get { return graphics; }
        }

        public Rectangle TextRectangle
        {
            get { return textRectangle; }
        }
    }
}
