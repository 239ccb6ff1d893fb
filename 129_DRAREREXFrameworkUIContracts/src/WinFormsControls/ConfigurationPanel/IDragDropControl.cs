/*
 * Declares the drag start, drag-over and drop events of a control, with a way to clear its
 * selected nodes.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    using System;
    
    public interface IDragDropControl
    {
        void ClearSelectedNodes();

        event EventHandler<ItemDragEventArgs> ItemDrag;

        event EventHandler<ItemDragOverEventArgs> ItemDragOver;

        event EventHandler<ItemDroppedEventArgs> ItemDropped;
    }
}
