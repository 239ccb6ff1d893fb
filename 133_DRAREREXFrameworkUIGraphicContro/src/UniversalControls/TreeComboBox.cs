using DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class TreeComboBox : ComboBox, ITreeComboBox
	{
		public TreeComboBox(ItemsComparerDelegate comparer=null, string textBoxImageKey = null, string dropDownButtonImageKey = null, string popupImageKey = null) : base(comparer, textBoxImageKey, dropDownButtonImageKey, popupImageKey)
		{
		}

		/// <summary>
		/// Popup showing items as a tree; parents stay visible so levels can be navigated.
		/// </summary>
		protected override PopupMenu CreatePopupMenu()
		{
			return new PopupMenu(new ItemTreeView(false, "Button.ItemsBackground")
			{
				AutoSize = true,
				HandleNavigationButtons = false//when set to true key down navigation leads to scroll up\down in tree instead of list item\level change
			})
			{
				AutoSize = true,
				HideParents = false
			};
		}

		public event global::System.EventHandler ItemExpanded
		{
			// Items must be the ItemTreeView made by CreatePopupMenu, or the cast throws.
			add { ((ItemTreeView)Items).ItemExpanded += value; }
			remove { ((ItemTreeView)Items).ItemExpanded -= value; }
		}
	}
}
