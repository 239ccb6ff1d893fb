/*
 * Gives a checked list box a bitmap look once NormalImage is set. Each item is drawn as
 * CheckedImage when checked and NormalImage otherwise, followed by its ToString text. The text is
 * drawn through TextToBitmapConverterGDI with a top-left StringFormat.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls
{
	public class CustomCheckedListBox : CheckedListBox, ICustomCheckBox, IManualColoring
	{
        public Bitmap NormalImage { get; set; }

        public Bitmap HoverImage { get; set; }

        public Bitmap PressedImage { get; set; }

        public Bitmap CheckedImage { get; set; }

        public Bitmap IndeterminateImage { get; set; }

        public bool ManualColoring { get; set; }
        private StringFormat getStringFormat()
        {
            StringFormat result = new StringFormat();
            result.LineAlignment = StringAlignment.Near;
            result.Alignment = StringAlignment.Near;
            return result;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // A negative index means there is no item to read, so that case and the no-bitmap case
            // use the standard drawing.
            if (NormalImage == null || e.Index < 0)
            {
                base.OnDrawItem(e);
                return;
            }
            // Clears the item's background, including the selection colour, before the bitmap goes
            // on top.
            e.DrawBackground();
            // A null CheckedImage with a checked item falls back to NormalImage.
            Bitmap btn = GetItemChecked(e.Index) ? CheckedImage : NormalImage;
            btn = btn ?? NormalImage;
            e.Graphics.DrawImage(btn, new Rectangle(e.Bounds.X, e.Bounds.Y, btn.Width, btn.Height));
            // draw text
            Rectangle textBound = new Rectangle((e.Bounds.X + btn.Width + 3), e.Bounds.Y, (Width - btn.Width - 3), Height);
            StringFormat stringFormat = getStringFormat();
            try
            {
                TextToBitmapConverterGDI.DrawTextOnRect(Items[e.Index].ToString(), textBound, RectangleF.Empty, stringFormat, TextFormatFlags.Default, Font, ForeColor, e.Graphics,
                                                            TextToBitmapConverterGDI.GDIPlusPreferred);
            }
            finally
            {
                // Disposed in finally, so the StringFormat made for each item is released even if
                // drawing throws.
                stringFormat?.Dispose();
            }
        }
    }
}
