/*
 * Drop-down picker for a Color, using the standard design-time color editor, with its own text
 * formatting.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    [ToolboxBitmap( typeof(ColorPicker))]
	public class ColorPicker : SvcPickerBase<Color, System.Drawing.Design.ColorEditor>
	{
		protected override string FormatValue(Color value)
		{
			// Named colors are split into words ("DarkRed" shows as "Dark Red"); other colors show
			// their hex ARGB name in upper case, such as "FF112233".
			return value.IsNamedColor ? Formatter.InsertSpaces(value.Name) : value.Name.ToUpper();
		}
	}
}
