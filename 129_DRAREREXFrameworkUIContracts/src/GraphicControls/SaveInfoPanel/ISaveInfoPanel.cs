/*
 * Declares a top panel with settable info text that raises an event to request its own closing.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.TopPanel;

using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.SaveInfoPanel
{
    public interface ISaveInfoPanel : IBaseTopPanel
    {
        event EventHandler RequestToClose;
        string Info { get; set; }
    }
}
