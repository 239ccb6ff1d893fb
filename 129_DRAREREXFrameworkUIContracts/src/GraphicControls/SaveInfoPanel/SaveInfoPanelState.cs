/*
 * Names the save info panel's states, including waits before opening and before closing.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel
{
    public enum SaveInfoPanelState
    {
        None,
        WaitToOpen,
        Opened,
        Closed,
        WaitToClose,
        EndPointsAnimation
    }
}
