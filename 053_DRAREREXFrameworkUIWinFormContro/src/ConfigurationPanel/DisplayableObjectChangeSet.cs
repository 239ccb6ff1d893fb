/*
 * Wraps a DynamicData change set of Guid-keyed displayable objects, tagging it with a parent Guid
 * and, for sorted sources, keeping their sorted items.
 */
using DynamicData;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using System;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class DisplayableObjectChangeSet :
        ChangeSet<IDisplayableObject, Guid>,
        IDisplayableObjectChangeSet,
        ISortedChangeSet<IDisplayableObject, Guid>
    {
        public IKeyValueCollection<IDisplayableObject, Guid> SortedItems { get; }

        public DisplayableObjectChangeSet(ISortedChangeSet<IDisplayableObject, Guid> items, Guid parentId) : base(items)
        { 
           ParentId = parentId;
           // Reused from the sorted source, so ISortedChangeSet consumers see its ordering.
           SortedItems = items.SortedItems;
        }

        /// <summary>
        /// For unsorted sources, SortedItems is never set and stays null.
        /// </summary>
        public DisplayableObjectChangeSet(IChangeSet<IDisplayableObject, Guid> items, Guid parentId) : base(items)
        { ParentId = parentId; }

        public Guid ParentId { get; }
    }
}
