/*
 * Decides whether configuration-tree items may be dropped onto a hovered item, and carries out the
 * drop by passing the items to a GroupTreeBuilder. During a drag, IsDropAvailable sets the
 * DragEventArgs effect and copies it into each item's CopyPasteState. A call without event args
 * reads that stored state back. ItemsDropped repeats the IsDragAvailable check, finds the host
 * group and calls the builder. It then clears the state of items that were not marked for copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using System.Diagnostics.CodeAnalysis;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class IpDeviceToGroupDraggableStrategy : IDraggableStrategy
    {
        #region IDraggableStrategy implementations

        /// <summary>
        /// Builder that does the tree change for a drop; ItemsDropped is its only user.
        /// </summary>
        private readonly GroupTreeBuilder _builder;

        public IpDeviceToGroupDraggableStrategy(GroupTreeBuilder builder)
        {
            _builder = builder;
        }

        /// <summary>
        /// Checks the list of items first, then each item against the hovered item. It returns
        /// false at the first item that fails, so items after it keep their earlier CopyPasteState.
        /// </summary>
        public bool IsDropAvailable(
            IEnumerable<IDisplayableObject> draggingItems,
            IDisplayableObject hoveringItem,
            DragEventArgs eventArgs)
        {
            // Materialised once, because the sequence is enumerated several times and items are
            // changed in place.
            var dragItems = draggingItems.ToList();
            if (!IsDragAvailable(dragItems) || !isValidHoveringItem(hoveringItem, dragItems))
            {
                // With no event args, nothing is written, so stored states stay as they were.
                if (eventArgs != null)
                {
                    eventArgs.Effect = DragDropEffects.None;
                    dragItems.ForEach(item => item.CopyPasteState = eventArgs.Effect);
                }

                return false;
            }

            // Проверка возможности перетаскивания элементов в ноду
            foreach (var draggingItem in dragItems)
            {
                var hoveringObject = (IConfigurableObject)hoveringItem;
                var hoveringParentObject = hoveringObject.Parent;
                var hoveringBusinessObject = ((IConfigurableObject)hoveringItem).BusinessObject;
                var hoveringGroupTypeDescriptor = hoveringBusinessObject as GroupTypeDescriptor;
                var hoveringUnitTypeDescriptor = hoveringBusinessObject as IUnitTypeDescriptor;

                var draggingObject = (IConfigurableObject)draggingItem;
                var draggingParentObject = draggingObject.Parent;
                var draggingBusinessObject = draggingObject.BusinessObject;
                var draggingGroupTypeDescriptor = draggingBusinessObject as GroupTypeDescriptor;
                var draggingUnitTypeDescriptor = draggingBusinessObject as IUnitTypeDescriptor;

                // Either side can hold a group descriptor or a unit descriptor; if neither, the
                // domain is null, and two nulls still compare equal.
                var hoveringDomain = hoveringGroupTypeDescriptor?.Domain ?? hoveringUnitTypeDescriptor?.Domain;
                var draggingDomain = draggingGroupTypeDescriptor?.Domain ?? draggingUnitTypeDescriptor?.Domain;

                // In WinForms KeyState, bit 8 is the Ctrl key, so holding Ctrl or dragging a
                // matching object from under a group means copy. Without event args the decision
                // made during the drag is reused.
                var fromDifference = eventArgs != null 
                    ? (eventArgs.KeyState & 8) == 8 || fromSpecialRootGroup(draggingItem) 
                    : draggingItem.CopyPasteState == DragDropEffects.Copy;

                // The domains must match. The parents must differ unless the hovered item has a
                // group descriptor. The item must not already be a child of the hovered item,
                // unless it is a group being copied.
                var isValid = (hoveringDomain == draggingDomain && (hoveringParentObject != draggingParentObject || hoveringGroupTypeDescriptor != null) && (draggingObject.Parent != hoveringObject || (draggingItem.Type == DisplayableObjectType.Group & fromDifference)));

                if (eventArgs != null)
                {
                    if (isValid)
                    {
                        // A valid drop copies when Ctrl or the group-origin rule applies;
                        // otherwise it moves.
                        eventArgs.Effect = fromDifference
                            ? DragDropEffects.Copy 
                            : DragDropEffects.Move;
                    }
                    else
                    {
                        eventArgs.Effect = DragDropEffects.None;
                    }

                    // Stored so that a later call without event args, and ItemsDropped, can see
                    // the chosen effect.
                    draggingItem.CopyPasteState = eventArgs.Effect;
                }

                if (!isValid)
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// True only for a logical device, node template or ACFA unit that has an ancestor of a
        /// group type.
        /// </summary>
        private bool fromSpecialRootGroup(IDisplayableObject draggingObject) => 
            draggingObject is IConfigurableObject draggingConfigurableObject 
            && isValidDraggingObject(draggingConfigurableObject) 
            && draggingConfigurableObject?.GetParentOfTypes(DisplayableObjectTypeHelper.GroupTypes) != null;

        /// <summary>
        /// A null object is rejected; otherwise the object must be a logical device or node
        /// template, or carry a unit descriptor whose type is in the AcfaDevices or Acfa sets.
        /// </summary>
        private bool isValidDraggingObject(IConfigurableObject configurableObject)
        {
            if (configurableObject == null)
                return false;

            return configurableObject.Type.In(DisplayableObjectType.LogicalDevice, DisplayableObjectType.NodeTemplate)
                || configurableObject.BusinessObject is IUnitTypeDescriptor unitTypeDescriptor
                && unitTypeDescriptor.Type.In(UnitType.AcfaDevices.Concat(UnitType.Acfa).ToArray());
        }

        /// <summary>
        /// A root group host accepts nothing that is not a Group. Any other target must not be of a
        /// group type and must have no group-type ancestor.
        /// </summary>
        private bool isValidHoveringItem(IDisplayableObject hoveringItem, IEnumerable<IDisplayableObject> draggingItems)
        {
            // Only the root form of GroupConfigurableObject is checked here; a non-root group
            // falls through to the type test below.
            var rootHostItem = hoveringItem as GroupConfigurableObject;
            if (rootHostItem != null 
                && rootHostItem.BusinessObject.IsRoot 
                && draggingItems.Any(x => !x.Type.In(DisplayableObjectType.Group)))
            {
                return false;
            }
            
            return !hoveringItem.Type.In(DisplayableObjectTypeHelper.GroupTypes)
                && ((IConfigurableObject)hoveringItem).GetParentOfTypes(DisplayableObjectTypeHelper.GroupTypes) == null;
        }
        
        /// <summary>
        /// Fails as soon as any item is a root group or of a group type; an empty list passes.
        /// </summary>
        public bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems)
        {
            foreach (var item in draggingItems)
            {
                // Group нельзя перетаскивать 
                if (item is GroupConfigurableObject configurableObject && configurableObject.BusinessObject.IsRoot
                    || item.Type.In(DisplayableObjectTypeHelper.GroupTypes))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// An empty or not-draggable list does nothing, and CopyPasteState is left untouched.
        /// </summary>
        public void ItemsDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoveringItem)
        {
            var items = draggedItems.ToList();

            if (items.Count == 0
                || !IsDragAvailable(items))
            {
                return;
            }

            // The host is the hovered group itself, or else its nearest Group ancestor; if neither
            // is a GroupConfigurableObject, nothing is dropped.
            var hostItem = (hoveringItem as GroupConfigurableObject ?? ((IConfigurableObject)hoveringItem).GetParentOfType(DisplayableObjectType.Group)) as GroupConfigurableObject;
            try
            {
                if (hostItem != null)
                {
                    _builder.DropDraggedObjects(hostItem, items);
                }
            }
            finally
            {
                // Runs even if the builder throws: Copy states stay set and every other state is
                // reset to None.
                items.ForEach(o =>
                {
                    if (o.CopyPasteState != DragDropEffects.Copy)
                    {
                        o.CopyPasteState = DragDropEffects.None;
                    }
                });
            }
        }

        #endregion IDraggableStrategy implementations    
    }
}
