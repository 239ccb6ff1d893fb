/*
 * Fixes a layout item's size by making minimum and maximum equal on each axis. An axis is left
 * unchanged when its value is zero, negative or at least UNLIMITED.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.LayoutManager
{
	public static class LayoutItemExtensions
	{
		public const int UNLIMITED = 1000000;

		public static void SetFixedSize(this ILayoutItem item, Size size)
		{
			Size minSize = item.MinimumSize;
			Size maxSize = item.MaximumSize;

			if (size.Width > 0 && size.Width < UNLIMITED)
				minSize.Width = maxSize.Width = size.Width;
			if (size.Height > 0 && size.Height < UNLIMITED)
				minSize.Height = maxSize.Height = size.Height;

			item.MinimumSize = minSize;
			item.MaximumSize = maxSize;
		}

	}
}
