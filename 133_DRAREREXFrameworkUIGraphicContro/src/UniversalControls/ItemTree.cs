/*
 * Configures an item list so every item is built as a check tree item, with its checked state
 * taken from the item description.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class ItemTree : ItemList
    {
        public ItemTree(bool isChild = false, bool check = false, string image = "Button.CheckBox")
            : base(isChild)
        {
            SetCheck(check, image);
        }

        public virtual void SetCheck(bool check, string image = "Button.CheckBox")
        {
            // Uses the check argument when the item is null or not an ItemDescription, or has no
            // Checked value.
            SetItemConstructor(item => new Views.CheckTreeItem(_isChild, (item as ItemDescription)?.Checked ?? check, image, "Button.ItemsBackground", true));
        }
    }
}
