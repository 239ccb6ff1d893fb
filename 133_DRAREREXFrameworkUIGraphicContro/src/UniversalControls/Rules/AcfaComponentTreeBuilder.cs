namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Builds the tree of access-control components the macro editor's ACFA views pick from
    /// (MacroDataSource.AcfaTreeBuilder). Its LoadAcfaItemsAsync comes with its caller,
    /// AcfaComponentPropertyView, which still waits.
    /// </summary>
    public class AcfaComponentTreeBuilder
    {
    }
}
