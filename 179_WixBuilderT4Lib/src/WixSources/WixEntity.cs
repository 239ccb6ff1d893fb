namespace WixBuilderT4Lib.WixSources
{
    /// <summary>
    /// A generated WiX item; the tree-orderable items (directories, features) are such entities.
    /// </summary>
    public interface IWixEntity
    {
    }

    /// <summary>
    /// Base of the tree-orderable items: a WixItem, built with the id prefix and the user text.
    /// </summary>
    public abstract class WixEntity : WixItem, IWixEntity
    {
        protected WixEntity(string idPrefix, WxsTagsAdditionalText wxsTagsAdditionalText)
            : base(idPrefix, wxsTagsAdditionalText)
        {
        }
    }
}
