/*
 * Holds a window's position and size as x, y, w, h, read from a configuration root element, zero
 * by default.
 */
using System.Xml.Serialization;

namespace VMDA_UI
{
	[XmlRoot("configuration")]
	public class LayoutConfig
	{
		public int x;
		public int y;
		public int w;
		public int h;

		/// <summary>
		/// Cоздаёт объект 'Конфигурация'
		/// </summary>
		public LayoutConfig()
		{
			x = 0;
			y = 0;
			w = 0;
			h = 0;
		}
	}
}
