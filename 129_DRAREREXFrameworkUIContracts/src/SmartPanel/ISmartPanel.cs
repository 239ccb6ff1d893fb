/*
 * Contract for a widget panel that can be pinned, collapsed and expanded between two sizes, and
 * that carries a tabbed toolbar and raises minimize-to-tray requests.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TabbedToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;

namespace DRAREREX.Framework.UI.Contracts.SmartPanel
{
    public interface ISmartPanel: IWidget, IGraphicControl
    {
        bool IsFixed { get; set; }
        bool IsCollapsed { get; set; }
        bool CanCollapse { get; set; }
        int CollapsedSize { get; }
        int ExpandedSize { get; }
        int Step { get; set; }
        bool CanMinimizeButtonBeVisible { get; set; }
        ITabbedToolbar TabbedToolbar { get; set; }
        event System.EventHandler MinimizeToTrayRequested;
        event System.EventHandler CanCollapseChanged; 
    }

    /// <summary>
    /// Values are +1 and -1, so a direction can be used directly as a sign factor.
    /// </summary>
    public enum CloseDirection
    {
        Increased = 1,
        Decreased = -1
    }
}
