using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapSearchDialog
{
    /// <summary>
    /// Dialog for editing the search keywords of a geographic map.
    /// </summary>
    public interface IMapSearchDialog : IBaseContextDialog
    {
    }
}
