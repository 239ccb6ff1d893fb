/*
 * A WinForms GroupBox that draws its own frame and caption so that the frame can take a custom
 * color. base.OnPaint is not called, so the standard group box drawing is replaced entirely.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Utility
{
    public class GroupBoxWithBorderColor : GroupBox
    {
        private Color _borderColor = SystemColors.Control;

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                // Repaints only on a real change of color.
                if (_borderColor != value)
                {
                    _borderColor = value;
                    this.Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Size textSize = TextRenderer.MeasureText(Text, this.Font);
            // Based on the client rectangle, so a partial repaint still draws the border around
            // the whole control.
            Rectangle borderRect = this.ClientRectangle;
            // Moves the frame's top edge down by half the caption height. Example: with a 16-pixel
            // caption, the top moves down 8 and the height shrinks by 8, so the top line runs
            // through the caption's middle.
            borderRect.Y = (borderRect.Y + (textSize.Height / 2));
            borderRect.Height = (borderRect.Height - (textSize.Height / 2));
            ControlPaint.DrawBorder(e.Graphics, borderRect, BorderColor, ButtonBorderStyle.Solid);
            Rectangle textRect = this.ClientRectangle;
            textRect.X = (textRect.X + 6);
            textRect.Width = textSize.Width;
            textRect.Height = textSize.Height;
            // Filling the caption box with BackColor hides the frame line behind the text, which
            // starts 6 pixels from the left.
            e.Graphics.FillRectangle(new SolidBrush(this.BackColor), textRect);
            e.Graphics.DrawString(Text, this.Font, new SolidBrush(this.ForeColor), textRect);
        }
    }

}
