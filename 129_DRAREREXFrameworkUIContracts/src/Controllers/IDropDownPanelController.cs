/*
 * Raises an event carrying the new visible state of a drop-down panel.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Controllers
{
    public interface IDropDownPanelController
    {
        event DataEventHandler<bool> DropDownPanelVisibleChanged;
    }
}
