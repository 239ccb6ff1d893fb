/*
 * Picks which graphic control gets focus within a widget tree. Forward and backward moves step
 * through a linked list of controls and wrap to the widget's first or last control when the list
 * runs out. The first control is found by a depth-first walk that tests the widget itself, then
 * its children, descending into nested widgets that are not focus cycle roots.
 */
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.FocusManagement
{
    public partial class ChainFocusTraversalPolicy : IFocusTraversalPolicy
    {
        /// <summary>
        /// Sets the traversal order: a control's neighbours in this list are its next and previous
        /// controls, and a control absent from the list gets null from both moves.
        /// </summary>
        private readonly LinkedList<IGraphicControl> _internalList = new LinkedList<IGraphicControl>();

        public IGraphicControl GetDefaultControl(IWidget widget)
        {
            return GetFirstControl(widget);
        }

        public IGraphicControl GetControlAfter(IWidget widget, IGraphicControl control)
        {
            // Find scans from the head with default equality and returns the first matching node,
            // so a duplicate entry always resolves to its earliest position.
            var current = _internalList.Find(control);
            if (current == null)
            {
                return null;
            }
            var next = current.Next;
            // Wraps around: when the control is the last node, Next is null and the search
            // restarts at the widget's first acceptable control.
            return next == null ? GetFirstControl(widget) : next.Value;
        }

        public IGraphicControl GetControlBefore(IWidget widget, IGraphicControl control)
        {
            var current = _internalList.Find(control);
            if (current == null)
            {
                return null;
            }
            var prev = current.Previous;
            // Mirrors the forward move: from the head node, Previous is null and the widget's last
            // control is used.
            return prev == null ? GetLastControl(widget) : prev.Value;
        }

        public IGraphicControl GetFirstControl(IWidget widget)
        {
            // Gives up when the widget is invisible or not displayable; either one
            // alone stops the search.
            if (!widget.IsVisible || !widget.IsDisplayable)
            {
                return null;
            }
            // The widget itself is tested before its children, so a focusable widget wins over
            // anything inside it.
            if (Accept(widget))
            {
                return widget;
            }
            foreach (IGraphicControl item in widget.Controls)
            {
                var childWidget = item as IWidget;
                // A focus cycle root is not descended into; it is only tested as a single control,
                // which keeps the walk inside the current cycle.
                if (childWidget != null && !childWidget.IsFocusCycleRoot)
                {
                    IGraphicControl control = GetFirstControl(childWidget);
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
            return null;
        }

        /// <summary>
        /// All four flags must be true; subclasses can override this to narrow or widen which
        /// controls qualify.
        /// </summary>
        protected virtual bool Accept(IGraphicControl control)
        {
            return control.IsVisible && control.IsDisplayable && control.IsEnabled && control.IsFocusable;
        }
    }
}
