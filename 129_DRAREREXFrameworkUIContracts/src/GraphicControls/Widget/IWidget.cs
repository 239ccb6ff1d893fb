/*
 * Contract for a container control that holds child controls, arranges them through a settable
 * layout manager and takes part in focus traversal. It reports children added or removed, and
 * layout manager changes, through its three events. Layout is declared both here and on
 * ILayoutableContainer with the same type, so one public property on an implementing class serves
 * both.
 */
using System;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    public interface IWidget : IGraphicControl, ILayoutableContainer
    {
        IGraphicControlCollection Controls { get; }
        IFocusTraversalPolicy FocusTraversalPolicy { get; }
        bool IsFocusCycleRoot { get; }
        /// <summary>
        /// The layout manager that arranges the children; setting it raises LayoutManagerChanged.
        /// </summary>
        IControlLayoutManager Layout { get; set; }

        event EventHandler<ControlEventArgs> ControlAdded;
        event EventHandler<ControlEventArgs> ControlRemoved;
        event EventHandler LayoutManagerChanged;
    }
}
