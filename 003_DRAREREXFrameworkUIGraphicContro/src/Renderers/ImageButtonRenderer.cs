using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Layouts;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class ImageButtonRenderer : GraphicControlRenderer, IImageButtonRenderer
	{
		/// <summary>
		/// Inset in pixels of the focus outline from each button edge; on a 100x40 button the
		/// outline starts at (3,3) and is 94x34.
		/// </summary>
		private const int FOCUS_PADDING = 3;

		private ControlStateStyleAlpha _styleAlpha;

		private ITexture _textureNormal;
		private ITexture _textureHovered;
		private ITexture _texturePressed;
		private ITexture _textureDisabled;

		/// <summary>
		/// Bitmaps last uploaded to the matching textures, compared by reference so an unchanged
		/// style causes no reload.
		/// </summary>
		private Bitmap _imageNormal;
		private Bitmap _imageHovered;
		private Bitmap _imagePressed;
		private Bitmap _imageDisabled;

		/// <summary>
		/// Each getter creates its texture on first access. The hovered, pressed and disabled
		/// getters are reached only when their bitmap is set, so states without an image allocate
		/// no texture.
		/// </summary>
		private ITexture textureNormal
		{
			get { return _textureNormal ?? (_textureNormal = CreateTexture()); }
		}

		private ITexture textureHovered
		{
			get { return _textureHovered ?? (_textureHovered = CreateTexture()); }
		}

		private ITexture texturePressed
		{
			get { return _texturePressed ?? (_texturePressed = CreateTexture()); }
		}

		private ITexture textureDisabled
		{
			get { return _textureDisabled ?? (_textureDisabled = CreateTexture()); }
		}

		#region IImageButtonRenderer Members

		public void Draw(IImageButton button)
		{
			Guard.ArgumentNotNull(button, "button");

			if (IsDisposed || !checkStyle(button))
				return;

			byte alpha;
			ITexture imageTexture = getCurrentTextureAndAlpha(button, out alpha);

			// Scales the 0..255 state alpha to 0..1 (128 gives about 0.502) and sets it with white
			// as the current colour before the texture is drawn.
			GL.Color4(1f, 1f, 1f, alpha / 255f);

			Rectangle imageBounds = GetImageBounds(button, imageTexture.OriginalImageSize);
			DrawImage(button, imageTexture, imageBounds);

			// The outline uses button-local coordinates: its origin is (FOCUS_PADDING,
			// FOCUS_PADDING), not Bounds.Location.
			if (button.IsFocusOwner && button.SimpleButtonStyle.ShowFocusCues)
				drawFocusCues(new Rectangle(FOCUS_PADDING, FOCUS_PADDING, button.Bounds.Width - FOCUS_PADDING * 2, button.Bounds.Height - FOCUS_PADDING * 2));
		}

		public Rectangle GetImageBounds(IImageButton button)
		{
			Guard.ArgumentNotNull(button, "button");

			if (IsDisposed || !checkStyle(button))
				return Rectangle.Empty;

			byte alpha;
			ITexture imageTexture = getCurrentTextureAndAlpha(button, out alpha);

			GL.Color4(1f, 1f, 1f, alpha / 255f);

			return GetImageBounds(button, imageTexture.OriginalImageSize);
		}

		/// <summary>
		/// Overridable drawing step; the default draws the texture into the given bounds.
		/// </summary>
		protected virtual void DrawImage(IImageButton button, ITexture imageTexture, Rectangle imageBounds)
		{
			imageTexture.Draw(imageBounds);
		}

		/// <summary>
		/// The rectangle keeps the image's original size; only its location comes from ImageAlign
		/// within ClientSize.
		/// </summary>
		protected virtual Rectangle GetImageBounds(IImageButton button, Size imageSize)
		{
			return new Rectangle(LayoutUtils.GetImageLocation(button.ImageButtonStyle.ImageAlign, button.ClientSize, imageSize), imageSize);
		}

		#endregion // IImageButtonRenderer Members

		/// <summary>
		/// A bitmap that becomes null updates its field but leaves the old texture content in
		/// place. That content is not shown, because selection checks the bitmap field and not the
		/// texture.
		/// </summary>
		private bool checkStyle(IImageButton button)
		{
			if (button.ImageButtonStyle == null)
				return false;

			_styleAlpha = button.ImageButtonStyle.StateAlpha;

			if (!ReferenceEquals(_imageNormal, button.ImageButtonStyle.NormalImage))
			{
				_imageNormal = button.ImageButtonStyle.NormalImage;
				if (_imageNormal != null)
					textureNormal.LoadImage(button.ImageButtonStyle.NormalImage, false);
			}

			if (!ReferenceEquals(_imageHovered, button.ImageButtonStyle.HoveredImage))
			{
				_imageHovered = button.ImageButtonStyle.HoveredImage;
				if (_imageHovered != null)
					textureHovered.LoadImage(button.ImageButtonStyle.HoveredImage, false);
			}

			if (!ReferenceEquals(_imagePressed, button.ImageButtonStyle.PressedImage))
			{
				_imagePressed = button.ImageButtonStyle.PressedImage;
				if (_imagePressed != null)
					texturePressed.LoadImage(button.ImageButtonStyle.PressedImage, false);
			}

			if (!ReferenceEquals(_imageDisabled, button.ImageButtonStyle.DisabledImage))
			{
				_imageDisabled = button.ImageButtonStyle.DisabledImage;
				if (_imageDisabled != null)
					textureDisabled.LoadImage(button.ImageButtonStyle.DisabledImage, false);
			}

			// The normal image is required because getCurrentTextureAndAlpha falls back to the
			// normal texture.
			return _imageNormal != null;
		}

		private ITexture getCurrentTextureAndAlpha(IImageButton button, out byte alpha)
		{
			// On an enabled button, pressed wins over hovered. A state whose image is missing
			// falls back to the normal texture and the Normal alpha, so a pressed button without a
			// pressed image gets the normal look. A disabled button uses the disabled image when
			// it has one.
			alpha = _styleAlpha.Normal;
			if (button.IsEnabled)
			{
				if ((button.State & ButtonState.Pressed) == ButtonState.Pressed && _imagePressed != null)
				{
					alpha = _styleAlpha.Pressed;
					return texturePressed;
				}
				if ((button.State & ButtonState.Hovered) == ButtonState.Hovered && _imageHovered != null)
				{
					alpha = _styleAlpha.Hovered;
					return textureHovered;
				}
			}
			else if (_imageDisabled != null)
			{
				alpha = _styleAlpha.Disabled;
				return textureDisabled;
			}

			return textureNormal;
		}

		/// <summary>
		/// Leaves black as the current GL colour, and turns stippling off again so later lines are
		/// solid.
		/// </summary>
		private static void drawFocusCues(Rectangle focusRect)
		{
			GL.Color4(Color.Black);

			GL.Enable(EnableCap.LineStipple);
			GL.LineStipple(1, 0xAAAA);
			GL.Begin(PrimitiveType.LineLoop);
			{
				GL.Vertex2(focusRect.Left, focusRect.Top);
				GL.Vertex2(focusRect.Right, focusRect.Top);
				GL.Vertex2(focusRect.Right, focusRect.Bottom);
				GL.Vertex2(focusRect.Left, focusRect.Bottom);
			}
			GL.End();
			GL.Disable(EnableCap.LineStipple);
		}
	}
}
