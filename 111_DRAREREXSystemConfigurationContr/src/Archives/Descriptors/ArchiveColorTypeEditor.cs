/*
 * Property-grid editor that paints a value's preview area in the color given by the property's
 * ColorAttribute.
 */
using DRAREREX.Framework.Utility.Attributes;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
  public class ArchiveColorTypeEditor : UITypeEditor
  {
    public override bool GetPaintValueSupported(ITypeDescriptorContext context) => true;

    public override void PaintValue(PaintValueEventArgs e)
    {
      // Without a property descriptor, or without a ColorAttribute on it, nothing is painted.
      if (!(e.Context.PropertyDescriptor?.Attributes[typeof(ColorAttribute)] is ColorAttribute colorAttribute)) return;

      using (Brush brush = new SolidBrush(colorAttribute.Color))
      {
        e.Graphics.FillRectangle(brush, e.Bounds);
      }
    }
  }
}
