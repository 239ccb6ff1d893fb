namespace DRAREREX.Framework.UI.WinFormControls.Button
{
   using System.Drawing;
   using System.Windows.Forms;

   using DRAREREX.Framework.UI.Contracts.WinFormsControls.Buttons;

   /// <summary>
   /// Button that draws a title in its top TitleHeight pixels (the whole button while TitleHeight is 0) and a
   /// description below it, each with its own font, colour, padding and alignment.
   /// </summary>
   public class CustomFontsButton : System.Windows.Forms.Button, ICustomFontsButton
   {
      public string Title { get; set; } = string.Empty;

      public string Description { get; set; } = string.Empty;

      public Font TitleFont { get; set; }

      public Font DescriptionFont { get; set; }

      public StringFormatFlags DescriptionStringFormatFlags { get; set; }

      public Padding TitlePadding { get; set; }

      public StringAlignment TitleAlignment { get; set; }

      public Padding DescriptionPadding { get; set; }

      public StringAlignment DescriptionAlignment { get; set; }

      public int TitleHeight { get; set; }

      public Color TitleForeColor { get; set; } = SystemColors.ControlText;

      public Color DescriptionForeColor { get; set; } = SystemColors.ControlText;

      protected override void OnPaint(PaintEventArgs pevent)
      {
         base.OnPaint(pevent);
         DrawCustomText(pevent.Graphics);
      }

      protected void DrawCustomText(Graphics graphics)
      {
         var titleHeight = TitleHeight > 0 ? TitleHeight : Height;
         drawText(graphics, Title, TitleFont, TitleForeColor, TitleAlignment, 0, new Rectangle(0, 0, Width, titleHeight), TitlePadding);
         drawText(graphics, Description, DescriptionFont, DescriptionForeColor, DescriptionAlignment, DescriptionStringFormatFlags,
            new Rectangle(0, titleHeight, Width, Height - titleHeight), DescriptionPadding);
      }

      private void drawText(Graphics graphics, string text, Font font, Color color, StringAlignment alignment, StringFormatFlags flags, Rectangle area, Padding padding)
      {
         if (string.IsNullOrEmpty(text) || area.Height <= 0)
            return;
         var bounds = new Rectangle(area.X + padding.Left, area.Y + padding.Top, area.Width - padding.Horizontal, area.Height - padding.Vertical);
         using (var format = new StringFormat(flags) { Alignment = alignment, LineAlignment = StringAlignment.Center })
         using (var brush = new SolidBrush(color))
         {
            graphics.DrawString(text, font ?? Font, brush, bounds, format);
         }
      }
   }
}
