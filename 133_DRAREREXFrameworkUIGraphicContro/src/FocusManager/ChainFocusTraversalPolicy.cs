/*
 * Picks the control that should get focus first in a widget by a depth-first search over children
 * in their Controls order.
 */
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.FocusManager
{
    public class ChainFocusTraversalPolicy : IFocusTraversalPolicy
    {
        public IGraphicControl GetDefaultControl(IWidget widget)
        {
            return getFirstControl(widget);
        }

        /// <summary>
        /// A widget that is acceptable itself wins before its children; child widgets that are
        /// focus cycle roots are only tested, never searched into. E.g. if the first child is an
        /// unfocusable widget holding a focusable button, that button is returned before any later
        /// sibling.
        /// </summary>
        private IGraphicControl getFirstControl(IWidget widget)
        {
            // A widget is skipped when it is invisible or not displayable.
            if (!widget.IsVisible || !widget.IsDisplayable)
            {
                return null;
            }

            if (accept(widget))
            {
                return widget;
            }

            foreach (IGraphicControl cmp in widget.Controls)
            {
                var w = cmp as IWidget;
                if (w != null && !w.IsFocusCycleRoot)
                {
                    IGraphicControl c = getFirstControl(w);
                    if (c != null)
                    {
                        return c;
                    }
                }
                else if (accept(cmp))
                {
                    return cmp;
                }
            }

            return null;
        }

        private bool accept(IGraphicControl control)
        {
            return control.IsVisible && control.IsDisplayable && control.IsEnabled && control.IsFocusable;
        }
    }
}
