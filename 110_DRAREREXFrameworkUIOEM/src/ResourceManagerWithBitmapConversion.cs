using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;

namespace DRAREREX.Framework.UI.OEM
{
   public class ResourceManagerWithBitmapConversion : ResourceManager
   {
      readonly ImageConverter _converter = new ImageConverter();

      /// <param name="baseName">A root name that is the prefix of the resource files without the extension or the culture suffix.</param>
      /// <param name="assembly">The main assembly for the resources.</param>
      public ResourceManagerWithBitmapConversion(string baseName, Assembly assembly)
         : base(baseName, assembly)
      {
      }

      public override object GetObject(string name)
      {
         object resource = base.GetObject(name);
         var bm = resource as Bitmap;
         // Only Bitmap results are rebuilt. Icons, strings and null come back untouched.
         return bm != null ? convertBitmap(name, bm) : resource;
      }

      public override object GetObject(string name, CultureInfo culture)
      {
         object resource = base.GetObject(name, culture);
         var bm = resource as Bitmap;
         // Both overloads must convert, because the generated properties call the culture
         // overload.
         return bm != null ? convertBitmap(name, bm) : resource;
      }

      Bitmap convertBitmap(string name, Bitmap bm)
      {
         // Only 24bpp RGB bitmaps are rebuilt. All other pixel formats come back as the exact
         // object that was stored.
         if (bm == null || bm.PixelFormat != PixelFormat.Format24bppRgb)
            return bm;
         // Saves the bitmap to an encoded byte array, then decodes it. The Bitmap that comes back
         // is therefore a new object built from that decoded image.
         var bytes = (byte[])_converter.ConvertTo(bm, typeof(byte[]));
         // The new Bitmap copies the decoded image, and the intermediate Image is not disposed
         // here.
         return new Bitmap((Image)_converter.ConvertFrom(bytes));
      }
   }
}
