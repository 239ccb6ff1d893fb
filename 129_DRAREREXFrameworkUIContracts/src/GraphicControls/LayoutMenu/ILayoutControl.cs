/*
 * Widget of layout buttons: Add returns a button for a skin id and a layout Guid, toggling by
 * default, and LayoutSelected reports a Guid.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutMenu {
    public interface ILayoutControl : IWidget {
        event DataEventHandler<Guid> LayoutSelected;
        ISimpleButton Add(string skinId, Guid id, bool toggle = true, string toolip = "");
    }
}
