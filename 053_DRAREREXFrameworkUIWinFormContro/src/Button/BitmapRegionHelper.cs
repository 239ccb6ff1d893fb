using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.Button
{
	/// <summary>
	/// Region Helper Methods
	/// </summary>
	public class BitmapRegionHelper
	{
		/// <summary>
		/// There is no alpha value 
		/// </summary>
		private const byte COLOR_ALPHA_TRANSPARENT = 0;		
		
		/// <summary>
		/// Sizes the control to the bitmap and clips it to pixels that are neither fully
		/// transparent nor transparentColor. A null control or bitmap leaves the control untouched.
		/// </summary>
		public static void CreateControlRegion(Control control, Bitmap bitmap, Color transparentColor)
		{
			if (control == null || bitmap == null)
			{
				return;
			}

			control.Width = bitmap.Width;
			control.Height = bitmap.Height;

			// Calculate region path
			GraphicsPath pathGraphics = CalculateControlGraphicsPath(bitmap, transparentColor);

			// set control region
			control.Region = new Region(pathGraphics);
		}

		/// <summary>
		/// Calculate the graphics path that representing the figure in the bitmap
		/// excluding fully transparent pixels and pixels of the transparent color.
		/// </summary>
		/// <param name="bitmap">Bitmap</param>
		/// <param name="transparentColor">Transparent color</param>
		/// <returns>calculated System.Drawing.Drawing2D.GraphicsPath</returns>
		private static GraphicsPath CalculateControlGraphicsPath(Bitmap bitmap, Color transparentColor)
		{
			// Create GraphicsPath for our bitmap calculation
			GraphicsPath graphicsPath = new GraphicsPath();

			// This is to store the column value where an opaque pixel is first found.
			// This value will determine where we start scanning for trailing
			// opaque pixels.
			int opaqueStartX;

			// Scan through every single pixel
			for (int y = 0; y < bitmap.Height; y++)
			{
				// Each run of opaque pixels in a row becomes one rectangle one pixel high. For
				// opaque pixels at x = 2..4 the rectangle is (2, y, 3, 1).
				for (int x = 0; x < bitmap.Width; x++)
				{
					Color pixel = bitmap.GetPixel(x, y);
					// Check for a non-transparent color
					if (   pixel.A != COLOR_ALPHA_TRANSPARENT
						&& pixel != transparentColor)
					{
						// Record the X where opaque pixels start
						opaqueStartX = x;

						// Now we're looking for trailing non-transparent pixels
						int x2;
						for (x2 = x; x2 < bitmap.Width; x2++)
						{
							Color pixel2 = bitmap.GetPixel(x2, y);
							// Check for a transparent color
							if (   pixel2.A == COLOR_ALPHA_TRANSPARENT
								|| pixel2 == transparentColor)
							{
								break;
							}
						}

						// got our opaque pixels, now draw a shape
						graphicsPath.AddRectangle(new Rectangle(opaqueStartX, y, x2 - opaqueStartX, 1));

						// x2 is the first transparent pixel or Width. The loop increment then
						// skips it, since it is already known to be transparent.
						x = x2;
					}
				}
			}
			return graphicsPath;
		}

		/// <summary>
		/// Sizes the control to the bitmap and clips it to the given region (the resource
		/// manager's region of that bitmap). A null control or bitmap leaves the control untouched.
		/// </summary>
		public static void SetControlRegion(Control control, Bitmap bitmap, Region region)
		{
			if (control == null || bitmap == null)
			{
				return;
			}

			control.Width = bitmap.Width;
			control.Height = bitmap.Height;
			control.Region = region;
		}
	}
}
