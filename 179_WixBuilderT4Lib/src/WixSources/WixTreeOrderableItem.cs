/*
 * Abstract base for items arranged in a tree by a shared TreeOrderNavigator. Subclasses supply
 * their tree path and clones that stand for their root and their parent.
 */
namespace WixBuilderT4Lib.WixSources
{
  public abstract class WixTreeOrderableItem<T> : WixItem, IWixTreeOrderableItem<T> where T : class, IWixTreeOrderableItem<T>
  {
    protected readonly TreeOrderNavigator<T> TreeOrderNavigator;

    public abstract string TreeOrderPath { get; }
    public abstract T CloneToTreeOrderRoot();
    public abstract T CloneToTreeOrderParent();


    protected WixTreeOrderableItem(string idPrefix, WxsTagsAdditionalText wxsTagsAdditionalText, 
      TreeOrderNavigator<T> treeOrderNavigator) : base(idPrefix, wxsTagsAdditionalText)
    {
      TreeOrderNavigator = treeOrderNavigator;
    }
  }
}
