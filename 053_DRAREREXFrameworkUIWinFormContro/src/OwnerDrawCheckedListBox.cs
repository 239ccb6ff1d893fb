/*
 * Draws disabled CheckedListBoxItem entries with a greyed checkbox glyph and grey text. Enabled
 * items, items of other types and a negative index are left to the standard drawing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace DRAREREX.Framework.UI.WinFormControls
{
	internal class OwnerDrawCheckedListBox : CheckedListBox
	{
		#region Overrides

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			var item = e.Index >= 0 ? Items[e.Index] as CheckedListBoxItem : null;

			if (item == null || item.IsEnable )
			{
                base.OnDrawItem(e);
            }
			else
			{
				e.DrawBackground();

				var checkBoxState = GetItemChecked(e.Index)
					? CheckBoxState.CheckedDisabled
					: CheckBoxState.UncheckedDisabled;
				// The glyph width is used as both sides of the box and as the text's left offset.
				var boxSize = CheckBoxRenderer.GetGlyphSize(e.Graphics, checkBoxState).Width;

				// With Font.Height 15 and a 13-pixel box, middle is (17 - 13) / 2 = 2. Negative
				// results clamp to 0, and the next check keeps the box within the item's height.
				var middle = Math.Max((Font.Height + 2 - boxSize) / 2, 0);
				if (middle + boxSize > e.Bounds.Height)
					middle = e.Bounds.Height - boxSize;
				var checkboxRect = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + middle, boxSize, boxSize);
				CheckBoxRenderer.DrawCheckBox(e.Graphics, checkboxRect.Location, checkBoxState);

				var textRect = new Rectangle(e.Bounds.X + boxSize + 2, e.Bounds.Y, e.Bounds.Width - (boxSize + 2),
					e.Bounds.Height);
				// Selected items use the highlight text colour so the text stays readable on the
				// selection background.
				var textColor = (e.State & DrawItemState.Selected) == DrawItemState.Selected
					? SystemColors.HighlightText
					: SystemColors.GrayText;
				TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), e.Font, textRect, textColor,
					TextFormatFlags.VerticalCenter);

				// The focus rectangle is drawn last so it sits over the glyph and text.
				e.DrawFocusRectangle();
			}
		}

		#endregion
	}
}
