using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	/// <summary>
	/// Flags combine; All covers descriptions, order and data but leaves SlideshowLayouts out, so
	/// All is 7 and not 15.
	/// </summary>
	[Flags]
	public enum LayoutsChangeOptions
	{
		/// <summary>
		/// Нет изменений
		/// </summary>
		None = 0x00,

		/// <summary>
		/// Изменения в LayoutDescription
		/// </summary>
		LayoutDescriptions = 0x01,

		/// <summary>
		/// Изменения в LayoutsOrder
		/// </summary>
		LayoutsOrder = 0x02,

		/// <summary>
		/// Изменения в данных
		/// </summary>
		LayoutData = 0x04,

		/// <summary>
		/// Changes to slideshow layouts.
		/// </summary>
		SlideshowLayouts = 0x08,

		/// <summary>
		/// Изменения в описаниях, порядке и данных
		/// </summary>
		All = (LayoutDescriptions | LayoutsOrder | LayoutData),
	}
}
