/*
 * Declares two UI Automation provider types for graphic controls; each only passes its control to
 * the GraphicControl_UIAProvider base constructor and adds nothing.
 */
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.CustomUIA
{
    public class ItemList_UIAProvider: GraphicControl_UIAProvider
    {
        public ItemList_UIAProvider(GraphicControl control) : base(control) { }
    }

    public class ListItem_UIAProvider : GraphicControl_UIAProvider
    {
        public ListItem_UIAProvider(GraphicControl control) : base(control) { }
    }
}
