namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public abstract partial class BaseObjectDescriptor
    {
        /// <summary>
        /// True between BeginUpdate and the matching EndUpdate.
        /// </summary>
        protected bool IsUpdating => _updateLevel > 0;
    }
}
