/*
 * Row contract: an image index, sub item strings, an untyped Tag, read-only tooltip info and UI
 * Automation support.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.ListView {
    public interface IListViewRow : IUIAObjectGuidSupport, IUIAHelpTextSupport {
        int ImageIndex { get; set; }
        IEnumerable<string> SubItems { get; set; }
        object Tag { get; set; }
        ToolTipInfo ToolTipInfo { get; }
    }
}
