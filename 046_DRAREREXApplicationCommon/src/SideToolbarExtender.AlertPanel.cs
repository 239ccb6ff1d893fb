namespace DRAREREX.Application.Common
{
    /// <summary>
    /// The older side toolbar extender serves what the alert panel extender reads of it.
    /// </summary>
    public partial class SideToolbarExtender : FormExtenders.IAlertPanelSideToolbars
    {
    }
}
