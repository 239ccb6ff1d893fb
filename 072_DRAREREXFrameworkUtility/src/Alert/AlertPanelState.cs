/*
 * Names the two alert panel views, one for archived alerts and one for current alerts.
 */
namespace DRAREREX.Framework.Utility.Alert
{
    public enum AlertPanelState
    {
        ArchiveAlert,
        CurrentAlert
    }
}
