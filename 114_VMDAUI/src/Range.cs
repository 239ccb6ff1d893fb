using System;
using System.Drawing;
using System.Text;

namespace VMDA_UI
{
	/// <summary>
	/// Описывает прямоугольную область
	/// </summary>
	public class Range
	{
		/// <summary>
		/// тип обнаружения точки
		/// </summary>
		public enum Part { LeftTopCorner, TopRightCorner, RightBottomCorner, BottomLeftCorner,
			LeftBorder, TopBorder, RightBorder, BottomBorder, Inside, Outside, None };

		/// <summary>
		/// Создаёт объект класса 'Регион'
		/// </summary>
		/// <param name="x">X-координата левого верхнего угла региона</param>
		/// <param name="y">Y-координата левого верхнего угла региона</param>
		/// <param name="width">Ширина региона</param>
		/// <param name="height">Высота региона</param>
		public Range(float x, float y, float width, float height)
		{
			rect = new RectangleF(x, y, width, height);
			captured = Part.None;
		}

		/// <summary>
		/// Создаёт объект класса 'Регион'
		/// </summary>
		/// <param name="location">Точка левого верхнего угла региона</param>
		/// <param name="size">Размер</param>
		public Range(PointF location, SizeF size)
		{
			rect = new RectangleF(location, size);
			captured = Part.None;
		}

		#region Color information
		/// <summary>
		/// Основной цвет
		/// </summary>
		public Color Colour
		{
			set { color = value; }
			get { return color; }
		}
		#endregion

		#region Change methods
		/// <summary>
		/// Захват точки
		/// </summary>
		/// <param name="point">Точка для захвата</param>
		public Range Capture(PointF point)
		{
			Range captured = null;
			// The captured part is kept for later Change calls; a point outside the frame returns
			// null.
			this.captured = WhatAt(point);
			if (this.captured != Part.Outside)
				captured = this;

			if (this.captured == Part.Inside)
			{
				// Stores the offset from the top-left corner so that dragging keeps the grab point
				// under the cursor.
				capturedInsidePoint.X = point.X - rect.X;
				capturedInsidePoint.Y = point.Y - rect.Y;
			}

			return captured;
		}

		/// <summary>
		/// Захват части
		/// </summary>
		/// <param name="part">Часть для захвата</param>
		public void Capture(Part part)
		{
			captured = part;
		}

		/// <summary>
		/// Можно ли изменить ширину
		/// </summary>
		private bool IsValidChangeWidth(float delta)
		{
			// The width is changed before it is tested; when it falls below the minimum it is
			// clamped and the caller leaves X where it was.
			rect.Width += delta;
			if (rect.Width < MinWidth)
			{
				rect.Width = MinWidth;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Можно ли изменить высоту
		/// </summary>
		private bool IsValidChangeHeight(float delta)
		{
			rect.Height += delta;
			if (rect.Height < MinHeight)
			{
				rect.Height = MinHeight;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Изменение сторон (координат)
		/// </summary>
		public void Change(PointF point)
		{
			switch (captured)
			{
				case Part.Inside:
					rect.X = point.X - capturedInsidePoint.X;
					rect.Y = point.Y - capturedInsidePoint.Y;
					break;

				case Part.LeftBorder:
					// Dragging the left edge left by d widens the rectangle by d; X moves only
					// when the new width stays at or above MinWidth.
					if (IsValidChangeWidth(rect.X - point.X))
						rect.X = point.X;
					break;
				case Part.RightBorder:
					// The right and bottom edges set the size directly; negative values are
					// clamped by the final Max calls.
					rect.Width = point.X - rect.X;
					break;
				case Part.TopBorder:
					if (IsValidChangeHeight(rect.Y - point.Y))
						rect.Y = point.Y;
					break;
				case Part.BottomBorder:
					rect.Height = point.Y - rect.Y;
					break;
				case Part.LeftTopCorner:
					if (IsValidChangeWidth(rect.X - point.X))
						rect.X = point.X;
					if (IsValidChangeHeight(rect.Y - point.Y))
						rect.Y = point.Y;
					break;
				case Part.TopRightCorner:
					rect.Width = point.X - rect.X;
					if (IsValidChangeHeight(rect.Y - point.Y))
						rect.Y = point.Y;
					break;
				case Part.RightBottomCorner:
					rect.Width = point.X - rect.X;
					rect.Height = point.Y - rect.Y;
					break;
				case Part.BottomLeftCorner:
					if (IsValidChangeWidth(rect.X - point.X))
						rect.X = point.X;
					rect.Height = point.Y - rect.Y;
					break;
			}

			// Guarantees a size of at least MinWidth by MinHeight after any drag.
			rect.Width = Math.Max(rect.Width, MinWidth);
			rect.Height = Math.Max(rect.Height, MinHeight);
		}

		/// <summary>
		/// Определение части по точке
		/// </summary>
		public Part WhatAt(PointF point)
		{
			float x = point.X, y = point.Y;

			// Anything more than FrameWidth outside the rectangle is outside; upper bounds are
			// exclusive.
			if (x < rect.Left - FrameWidth || x >= rect.Right + FrameWidth || y < rect.Top - FrameWidth || y >= rect.Bottom + FrameWidth)
				return Part.Outside;

			// The inner area excludes a band FrameWidth wide along each edge, so edges can be
			// grabbed.
			if (x >= rect.Left + FrameWidth && x < rect.Right - FrameWidth && y >= rect.Top + FrameWidth && y < rect.Bottom - FrameWidth)
				return Part.Inside;

			// Corners are tested before edges, so a point in both bands counts as a corner.
			if (x >= rect.Left - FrameWidth && x < rect.Left + FrameWidth && y >= rect.Top - FrameWidth && y < rect.Top + FrameWidth)
				return Part.LeftTopCorner;
			if (x >= rect.Left + FrameWidth && x < rect.Right - FrameWidth && y >= rect.Top - FrameWidth && y < rect.Top + FrameWidth)
				return Part.TopBorder;
			if (x >= rect.Right - FrameWidth && x < rect.Right + FrameWidth && y >= rect.Top - FrameWidth && y < rect.Top + FrameWidth)
				return Part.TopRightCorner;

			if (x >= rect.Right - FrameWidth && x < rect.Right + FrameWidth && y >= rect.Top + FrameWidth && y < rect.Bottom - FrameWidth)
				return Part.RightBorder;

			if (x >= rect.Right - FrameWidth && x < rect.Right + FrameWidth && y >= rect.Bottom - FrameWidth && y < rect.Bottom + FrameWidth)
				return Part.RightBottomCorner;
			if (x >= rect.Left + FrameWidth && x < rect.Right - FrameWidth && y >= rect.Bottom - FrameWidth && y < rect.Bottom + FrameWidth)
				return Part.BottomBorder;
			if (x >= rect.Left - FrameWidth && x < rect.Left + FrameWidth && y >= rect.Bottom - FrameWidth && y < rect.Bottom + FrameWidth)
				return Part.BottomLeftCorner;

			if (x >= rect.Left - FrameWidth && x < rect.Left + FrameWidth && y >= rect.Top + FrameWidth && y < rect.Bottom - FrameWidth)
				return Part.LeftBorder;

			// A rectangle thinner than twice FrameWidth leaves points that match no band and land
			// here.
			return Part.Outside;
		}
		#endregion

		#region Draw
		/// <summary>
		/// Рисование
		/// </summary>
		/// <param name="dc">Контекст</param>
		/// <param name="size">Размер окна</param>
		public void Draw(Graphics dc, Size size)
		{
			// Coordinates are percentages of the window. Example: Left 25 in a 400-pixel-wide
			// window gives x 100.
			Rectangle r = new Rectangle(
				(int)(size.Width * rect.Left / 100.0f),
				(int)(size.Height * rect.Top / 100.0f),
				(int)(size.Width * rect.Width / 100.0f),
				(int)(size.Height * rect.Height / 100.0f));

			// Fills with alpha 30 so the video stays visible under the region.
			SolidBrush br = new SolidBrush(Color.FromArgb(30, color));
			dc.FillRectangle(br, r);

			Pen pn = new Pen(color, 2.0f);
			dc.DrawRectangle(pn, r);
		}
		#endregion

		#region Tree utilits
		/// <summary>
		/// X-координата левого верхнего угла
		/// </summary>
		public float Left
		{
			get { return rect.Left; }
		}

		/// <summary>
		/// Y-координата левого верхнего угла
		/// </summary>
		public float Top
		{
			get { return rect.Top; }
		}

		/// <summary>
		/// Ширина
		/// </summary>
		public float Width
		{
			get { return rect.Width; }
		}

		/// <summary>
		/// Высота
		/// </summary>
		public float Height
		{
			get { return rect.Height; }
		}

		/// <summary>
		/// X-координата правого верхнего угла
		/// </summary>
		public float Right
		{
			get { return rect.Right; }
		}

		/// <summary>
		/// Y-координата правого нижнего угла
		/// </summary>
		public float Bottom
		{
			get { return rect.Bottom; }
		}

		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// Coordinates are truncated to whole numbers, for example "(25;25;75;75)".
			sb.AppendFormat("({0};{1};{2};{3})", (int)rect.Left, (int)rect.Top, (int)rect.Right, (int)rect.Bottom);
			return sb.ToString();
		}

		/// <summary>
		/// Описание в текстовом виде (узел дерева)
		/// </summary>
		public static string ToString(Range[] rects)
		{
			string res = "";
			foreach (Range rect in rects)
			{
				if (res.Length > 0)
					res += 'U';

				res += rect.ToString();
			}

			return res;
		}
		#endregion

		/// <summary>
		/// Представляет собой часть прямоугольника
		/// </summary>
		private System.Drawing.RectangleF rect;

		/// <summary>
		/// Точка попадания курсора мыши в прямоугольник, поэтому сравнение производится с разницей
		/// </summary>
		private System.Drawing.PointF capturedInsidePoint;

		/// <summary>
		/// Захваченная часть
		/// </summary>
		private Part captured;

		/// <summary>
		/// Цвет
		/// </summary>
		Color color = Color.Blue;

		#region Constants
		/// <summary>
		/// Ширина области для захвата границы
		/// </summary>
		const float FrameWidth = 1.0f;
		/// <summary>
		/// Минимальная ширина прямоугольника
		/// </summary>
		const float MinWidth = 4.0f;
		/// <summary>
		/// Минимальная высота прямоугольника
		/// </summary>
		const float MinHeight = 4.0f;
		#endregion
	}
}
