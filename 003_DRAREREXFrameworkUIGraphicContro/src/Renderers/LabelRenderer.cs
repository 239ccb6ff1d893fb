/*
 * Draws a label by turning its visible text into a texture image and recording the drawing in an
 * OpenGL display list. After Invalidate, the next Draw rebuilds the list in CompileAndExecute
 * mode, so it paints while recording; later calls only replay the list. Invalidate(true) also
 * clears the cached text size so the position is measured again. A rotation by 90 or 270 swaps
 * width and height, both for the text image and for Measure's result. Dispose frees the list and
 * the texture.
 */
using System;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Label;
using DRAREREX.Framework.Utility;
using OpenTK.Graphics.OpenGL;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers
{
	public class LabelRenderer : GraphicControlRenderer, ILabelRenderer
	{
		/// <summary>
		/// -1 means no list is allocated; deleteList checks for it before deleting.
		/// </summary>
		private int _glListId = -1;
		private ITexture _texture;

		/// <summary>
		/// Set by Invalidate and cleared in Draw's finally block once the list is recorded.
		/// </summary>
		private bool _isInvalidated;
		/// <summary>
		/// Size.Empty means the text has not been measured since the last size change.
		/// </summary>
		private Size _textSize;


		private ITexture texture
		{
			get { return _texture ?? (_texture = CreateTexture()); }
		}

		public void Invalidate(bool sizeChanged)
		{
			_isInvalidated = true;
			if (sizeChanged)
			{
				_textSize = Size.Empty;
			}
		}

		public void Draw(ILabel label)
		{
			if (IsDisposed) return;
			Guard.ArgumentNotNull(label, "label");

			if (_isInvalidated)
			{
				// Создание display-list
				deleteList();

				_glListId = GL.GenLists(1);
				// CompileAndExecute records the commands and also runs them, so this frame is
				// painted without a separate replay.
				GL.NewList(_glListId, ListMode.CompileAndExecute);

				try
				{
					// The image is built unrotated at swapped size: a 40x100 label turned by 90
					// gives a 100x40 image, which drawTexture then rotates.
					Size size = convertSizeToRotateType(label.Size, label.RotateType);
					using (IBitmapWrapper image = TextureManager.CreateTextImage(label.VisibleText, size, label.Style.FontParams.Font, label.Style.TextFormat, false))
					{
						texture.LoadImage(image, false);
						drawTexture(label);
						// Returning skips the replay below, because the commands have already run.
						// The finally block still ends the list and clears the flag, even if image
						// creation throws.
						return;
					}
				}
				finally
				{
					GL.EndList();
					_isInvalidated = false;
				}
			}

			// Отрисовка display-list
			OpenGLHelper.TryCallList(_glListId);
		}

		private void drawTexture(ILabel label)
		{
			OpenGLHelper.SetColor4(label.Style.FontParams.Color);

			Point location = calculateLocation(label);
			bool hastRotate = label.RotateType != RotateType.None;

			// Rotates about the label centre. It translates to the centre of the label box, turns
			// by 90 degrees times the enum's integer value, then moves back by half the texture
			// size so the texture's centre lands on the label's centre.
			if (hastRotate)
			{
				GL.PushMatrix();
				// Переносим в точку поворота
				GL.Translate(location.X + 0.5f * label.Width, location.Y + 0.5f * label.Height, 0f);
				GL.Rotate(90 * (int)label.RotateType, 0, 0, 1);
				// Возвращаем назад
				GL.Translate(-location.X - 0.5f * _texture.OriginalImageSize.Width, -location.Y - 0.5f * _texture.OriginalImageSize.Height, 0f);
			}

			// Uses the field directly; Draw has already created it through the texture getter.
			_texture.Draw(new Rectangle(location, _texture.OriginalImageSize));

			if (hastRotate)
				GL.PopMatrix();
		}

		/// <summary>
		/// Returns Size.Empty for null or empty text, or once disposed. Otherwise it measures
		/// within maxSize and swaps the result for 90 and 270 rotations.
		/// </summary>
		public Size Measure(ILabel label, string text, Size maxSize)
		{
			Guard.ArgumentNotNull(label, "label");

			if (IsDisposed || String.IsNullOrEmpty(text))
				return Size.Empty;

			// измерение размера текста
			Size textSize = MeasureText(text, label.Style.FontParams.Font, label.Style.TextFormat, maxSize);

			textSize = convertSizeToRotateType(textSize, label.RotateType);

			return textSize;
		}

		public override void Dispose()
		{
			deleteList();

			if (_texture != null)
			{
				_texture.Dispose();
				_texture = null;
			}

			base.Dispose();
		}

		private void deleteList()
		{
			if (_glListId == -1)
				return;

			OpenGLHelper.DeleteCallList(_glListId);
			_glListId = -1;
		}

		private Size convertSizeToRotateType(Size size, RotateType rotateType)
		{
			if (rotateType == RotateType.Rotate270 || rotateType == RotateType.Rotate90)
			{
				// Если произведен поворот на 90 или 270 - то ширина становится = высоте, высота = ширине. 
				return new Size(size.Height, size.Width);
			}

			return size;
		}

		private Point calculateLocation(ILabel label)
		{
			// Вычисление размера текста с учетом всех параметров
			if (_textSize == Size.Empty)
			{
				// Auto-sized or rotated labels are measured with no size limit; other labels take
				// TextSize from the concrete Label class.
				_textSize = label.AutoSize || label.RotateType != RotateType.None
					? Measure(label, label.VisibleText, new Size(Int32.MaxValue, Int32.MaxValue))
					: (label as Label.Label).TextSize;
			}

			int dstX = getHorizontalAlignX(label, _textSize);
			int dstY = getVerticalAlignY(label, _textSize);

			return new Point(dstX, dstY);
		}

		/// <summary>
		/// Left (the default) gives 0. With a client width of 100 and text width 60, Center gives
		/// 20 and Right gives 40. Text wider than the client would give a negative value, which is
		/// clamped to 0.
		/// </summary>
		private int getHorizontalAlignX(ILabel label, Size textSize)
		{
			int posX;
			switch (label.Style.TextAlign)
			{
				case HorizontalAlign.Center:
					posX = (label.ClientSize.Width - textSize.Width) / 2;
					break;
				case HorizontalAlign.Right:
					posX = label.ClientSize.Width - textSize.Width;
					break;
				default:
					posX = 0;
					break;
			}

			// Если положение картинки отбрасывает её частично или полностью за пределы контрола,
			// то мы должны сдвинуть её, чтобы она отображалась ВСЯ и влезала в контрол полностью
			return MathHelper.FitToInterval(posX, 0, Int32.MaxValue);
		}

		/// <summary>
		/// Top and Bottom honour padding. The centred case ignores padding and is not clamped, so a
		/// height of 30 with 40-pixel text gives -5.
		/// </summary>
		private int getVerticalAlignY(ILabel label, Size textSize)
		{
			switch (label.Style.VerticalTextAlign)
			{
				case VerticalAlignment.Top:
					return label.Padding.Top;

				case VerticalAlignment.Bottom:
					return label.ClientSize.Height - textSize.Height - label.Padding.Bottom;

				default:
					return (label.ClientSize.Height - textSize.Height) / 2;
			}
		}

	}
}
