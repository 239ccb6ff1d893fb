using System;
using System.Xml.Serialization;

namespace VMDA_UI
{
	/// <summary>
	/// Прямоугольник
	/// </summary>
	public struct XmlRect
    {
		/// <summary>
		/// координаты левого верхнего угла
		/// </summary>
		[XmlAttribute] public float x, y;
        /// <summary>
        /// ширина
        /// </summary>
		[XmlAttribute] public float width;
		/// <summary>
		/// высота
		/// </summary>
		[XmlAttribute] public float height;

		/// <summary>
		/// Создаёт объект 'Прямоугольник'
		/// </summary>
		public XmlRect(Range r)
		{
			// Copies the region's coordinates into floats so they can be written as XML
			// attributes.
			x = r.Left;  y = r.Top;  width = r.Width;  height = r.Height;
		}

		/// <summary>
		/// Перевод в объект класса Range
		/// </summary>
		public Range ToRect()
		{
			return new Range(x, y, width, height);
		}
	}
}
