namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Service a property grid site offers so that editors can ask the grid to redraw.
    /// </summary>
    public interface IPropertyGridRefreshRequest
    {
        void RequestRefresh();
    }
}
