/*
 * Column contract with width, padding and a flexible-width flag, plus UI Automation GUID and help
 * text support.
 */
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ListView
{
    public interface IListViewColumn: DRAREREX.Framework.Utility.CustomUIA.IUIAObjectGuidSupport, DRAREREX.Framework.Utility.CustomUIA.IUIAHelpTextSupport {
        int Width { get; set; }

        bool IsFlexibleWidth { get; }
        Padding Padding { get; set; }
    }
}
