namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public partial class TreeItem
    {
        /// <summary>
        /// The older tree's list of an item's children (the older ObjectTreePanel's items override it); the current item
        /// makes its children through CreateChildItems and calls this nowhere.
        /// </summary>
        protected virtual ItemTree CreateItem(bool isChild)
        {
            return new ItemTree(isChild);
        }
    }
}
