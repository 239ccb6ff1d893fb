/*
 * Contract for the object managing smart panels; it exposes only a smooth-motion switch.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;

namespace DRAREREX.Framework.UI.Contracts.SmartPanel
{
    public interface ISmartPanelManager
    {
        bool IsSmoothMotionAllowed { get; set; }
    }
}
