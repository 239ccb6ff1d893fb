/*
 * Adds a small remove button at the right of a list item. InitLayout creates the button, routes
 * its clicks to ElementClick and adds it to the controls; ValidateLayout pins it to the right edge
 * with 2-unit padding; the UI Automation child list includes it. The button exists only after
 * InitLayout, so that call must come before ValidateLayout, RemoveButton or UIAChildControls are
 * used.
 */
using System.Drawing;
using DRAREREX.Framework.Utility.CustomUIA;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Layouts;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	/// <summary>
	/// Дополнительный элемент - кнопка удаления
	/// </summary>
	public class RemovableListItem : ListItem
	{
		Button _removeButton;

		public RemovableListItem(bool isMultiline = false)
			: base(isMultiline)
		{
		}

		public override void InitLayout(IItem itemDescription)
		{
			base.InitLayout(itemDescription);
			_removeButton = new Button("Rules.RemoveItemMini", false, false, false, true);
			_removeButton.Click += CallElementClick;
			Controls.Add(_removeButton);
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();
			_removeButton.BoundsF = LayoutUtils.GetBounds(ClientRectangleF, _removeButton.MinimumSize, Alignment.RIGHT, new Padding(2));
		}

		public Button RemoveButton
		{
			get { return _removeButton; }
		}

		public Size TextSize
		{
			get { return TextRenderer.MeasureText(Text, Styles.Fonts.THEME_DEFAULT.GetFont()); }
		}

		public void UpdateItemSize(Size maxSize, bool needRecalculateTextSize)
		{
			ItemButton.Invalidate();
			var textSize = needRecalculateTextSize ? TextRenderer.MeasureText(Text, Styles.Fonts.THEME_DEFAULT.GetFont(), maxSize, TextFormatFlags.WordBreak) : TextSize;
			// Height is text height plus 13 and width leaves 20 for a scroll bar, e.g. a max width
			// of 300 and text height 15 give a 280 by 28 button.
			ItemButton.FixedSize = new Size(maxSize.Width - SCROLL_BAR_WIDTH, textSize.Height + 13);
			ItemButton.MaximumSize = maxSize;
			ItemButton.ValidateLayout();
		}

		public override List<IUIAProviderSupport> UIAChildControls
		{
			get
			{
				var res = base.UIAChildControls;
				res.Add(RemoveButton);
				return res;
			}
		}
	}
}
