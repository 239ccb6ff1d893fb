/*
 * Describes a background image made of pieces addressed by ContentAlignment, with a settable Size
 * alongside read-only minimum and maximum sizes.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface ICompositeBackgroundImage
	{
		Size Size { get; set; }

		Size MinimumSize { get; }

		Size MaximumSize { get; }

		ResizeDirection ResizeDirection { get; }

		bool IsDirty { get; set; }

		ImageLayoutType ImageLayout { get; }

		/// <summary>
		/// Both lookups return a bool and hand the value back through an out parameter, keyed by a
		/// ContentAlignment position.
		/// </summary>
		bool GetImageAt(ContentAlignment position, out string image);

		bool GetImageRect(ContentAlignment position, out Rectangle imageRect);

		ICompositeBackgroundImage Clone();
	}
}
