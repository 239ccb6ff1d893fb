/*
 * Drag-and-drop contract for a control that raises requests to drag an item and to drop it.
 * ItemDropped pairs a collection of displayable objects with a single one, and ItemDropAfter
 * carries one object.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    /// <summary>
    /// Предоставляет функциональность контрола должен отображать функциональность перемещения объекта для DnD.
    /// </summary>
    public interface IDragableControl
    {
        event EventHandler<ItemDragRequestedEventArgs> ItemDragRequested;

        event EventHandler<ItemDropRequestedEventArgs> ItemDropRequested;

        event KeyValueDataEventHandler<IEnumerable<IDisplayableObject>, IDisplayableObject> ItemDropped;
        event EventHandler<DataEventArgs<IDisplayableObject>> ItemDropAfter;
    }
}
