/*
 * Renders a label into a named Axiom texture. It paints the label's composite background parts
 * into a bitmap of the label's size, overlays a centered text image, then copies the bitmap into a
 * newly created manual texture. Resource and texture managers come from the service locator on
 * first use and are cached.
 */
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
	internal class LabelRenderer
	{
		#region Fields

		private IResourceManager _resourceManager;
		private ITextureManager _textureManager;

		#endregion

		#region Properties

		private IResourceManager resourceManager
		{
			get { return _resourceManager ?? (_resourceManager = ServiceLocator.GetInstance<IResourceManager>()); }
		}

		private ITextureManager textureManager
		{
			get { return _textureManager ?? (_textureManager = ServiceLocator.GetInstance<ITextureManager>()); }
		}

		#endregion

		#region Public methods

		public void RenderToTexture(ILabel label, string textureName)
		{
			// HACK: buffer needs size!=0 (in Axiom.Core.TextureManager.CreateTexture)
			var size = label.Size.ToSize();
			// Returns without creating any texture when the label has zero width and height.
			if (size.IsEmpty)
			{
				return;
			}

			using (var bitmap = new Bitmap(size.Width, size.Height))
			{
				if (label.BackgroundImage != null)
				{
					label.BackgroundImage.Size = size;

					// Enum.GetValues yields the alignments sorted by value: top row first, then
					// middle, then bottom. Parts are copied rather than blended, so a later part
					// overwrites an earlier one where they overlap.
					foreach (ContentAlignment alignment in Enum.GetValues(typeof(ContentAlignment)))
					{
						drawPartOfBackground(alignment, bitmap, label.BackgroundImage);
					}
				}

				// Text is drawn after the background so it blends on top. It is skipped when the
				// text is empty or no style is set.
				if (!String.IsNullOrEmpty(label.Text) && label.Style != null)
				{
					overlayToBackgroundInCenter(textureManager.CreateTextImage(label.Text, label.TextSize,
						label.Style.FontParams.Font, label.Style.FontParams.Color, TextFormatFlags.EndEllipsis, false), bitmap);
				}

				var texture = Axiom.Core.TextureManager.Instance.CreateManual(
					textureName, size, Axiom.Graphics.TextureUsage.StaticWriteOnly);

				texture.GetBuffer().WriteData(bitmap);
				texture.IsUniqueForEntity = true;
			}
		}

		#endregion

		#region Private methods

		private static void overlayToBackgroundInCenter(IBitmapWrapper layer, Bitmap background)
		{
			// Integer division centers the layer: a 60-pixel layer on a 100-pixel background
			// starts at x = 20, while a wider layer gets a negative offset.
			var x = (background.Width - layer.Width)/2;
			var y = (background.Height - layer.Height)/2;

			overlayBitmap(layer, background, CompositingMode.SourceOver, x, y);
		}

		private void drawPartOfBackground(ContentAlignment alignment, Bitmap background, ICompositeBackgroundImage compositeImage)
		{
			string image;
			if (!compositeImage.GetImageAt(alignment, out image))
			{
				return;
			}

			Rectangle rect = new Rectangle();
			compositeImage.GetImageRect(alignment, out rect);

			var bitmap = resourceManager.GetResource(image);
			var size = resourceManager.GetResourceSize(image);

			// Tiles the part along one row at rect.Y, stepping by the resource width: with rect.X
			// = 0, width 30 and a 10-pixel image, copies land at x = 0, 10 and 20.
			for (var x = rect.X; x < rect.Right; x += size.Width)
			{
				overlayBitmap(new BitmapWrapper(image, bitmap, true), background, CompositingMode.SourceCopy, x, rect.Y);
			}
		}

		private static void overlayBitmap(IBitmapWrapper layer, Bitmap background, CompositingMode mode, int x, int y)
		{
			using (Graphics graphics = Graphics.FromImage(background))
			{
				graphics.CompositingMode = mode;
				graphics.DrawImageUnscaled(layer.Bitmap, x, y);
			}
		}

		#endregion
	}
}
