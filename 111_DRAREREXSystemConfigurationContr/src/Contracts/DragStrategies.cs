using global::System.Collections.Generic;
using global::System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.System.Configuration.Contracts
{
    /// <summary>
    /// Which tree nodes may be dragged and dropped where, and what a drop does (DragDropPresenter).
    /// </summary>
    public interface IDraggableStrategy
    {
        bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems);

        bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs);

        void ItemsDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoveringItem);
    }

    /// <summary>
    /// The older form of IDraggableStrategy, as DragablePresenter uses it.
    /// </summary>
    public interface IDragableStrategy
    {
        bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems);

        bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs);

        void ItemDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoverringItem);
    }
}
