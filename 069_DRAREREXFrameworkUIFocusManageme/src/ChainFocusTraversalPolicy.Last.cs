using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.FocusManagement
{
    public partial class ChainFocusTraversalPolicy
    {
        /// <summary>
        /// Mirror of GetFirstControl: children are searched depth-first from the last one back,
        /// and the widget itself is taken only when none of its children can take focus.
        /// </summary>
        public IGraphicControl GetLastControl(IWidget widget)
        {
            if (!widget.IsVisible || !widget.IsDisplayable)
            {
                return null;
            }
            foreach (IGraphicControl item in widget.Controls.Reverse())
            {
                var childWidget = item as IWidget;
                if (childWidget != null && !childWidget.IsFocusCycleRoot)
                {
                    IGraphicControl control = GetLastControl(childWidget);
                    if (control != null)
                    {
                        return control;
                    }
                }
                else
                {
                    if (Accept(item))
                    {
                        return item;
                    }
                }
            }
            return Accept(widget) ? widget : null;
        }
    }
}
