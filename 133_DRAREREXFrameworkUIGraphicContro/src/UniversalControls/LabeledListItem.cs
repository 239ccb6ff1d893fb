/*
 * Extends the list item with a second text in slot 1 of the item's button, drawn right-aligned and
 * centered vertically, with the button's text style given a 130-unit right padding.
 */
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	/// <summary>
	/// С подписью
	/// </summary>
	public class LabeledListItem : ListItem
	{
		/// <summary>
		/// Подпись
		/// </summary>
		public string LabelText
		{
			// Write-only: there is no getter, so the label cannot be read back from the item.
			set
			{
				ItemButton.SetText(value, 1, new Alignment(StringAlignment.Far, StringAlignment.Center), Styles.Fonts.FEATURE_TEXT);
				ItemButton.SetTextStyle(new Padding(0, 0, 130, 0));
			}
		}

		public LabeledListItem() : base()
		{
		}
	}
}
