/*
 * Drag-and-drop rule for cameras and groups dropped onto a group within the same domain group,
 * choosing between copy and move. Dragged and hovered display items are resolved through the root
 * by Guid. During hover, IsDropAvailable records the chosen effect on each dragged item as
 * CopyPasteState. ItemDropped later reads those states and hands the resolved objects with their
 * effects to the target GroupConfigurableObject, which performs the camera or group drop.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using garvito.ngp.BusinessLayer.Global;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class IpDeviceToGroupDragableStrategy : IDragableStrategy
    {
        readonly IConfigurableObject _rootObject;

        public IpDeviceToGroupDragableStrategy(IConfigurableObject rootObject)
        {
            _rootObject = Guard.ArgumentNotNull(rootObject, "rootObject");
        }

        #region IDragableStrategy Members

        public bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs)
        {
            if (!IsDragAvailable(draggingItems)) { return false; }

            foreach (var draggingItem in draggingItems)
            {
                IConfigurableObject sourceObject = _rootObject.TryToGetItemBy(draggingItem.Guid);
                if (sourceObject == null) { return false; }

                IConfigurableObject targetObject = _rootObject.TryToGetItemBy(hoveringItem.Guid);
                if (targetObject == null) { return false; }

                // The target must hold a Group. When its parent is also a Group, its DomainGroup
                // ancestor is compared, otherwise the target itself is, against the source's
                // DomainGroup ancestor, so drops stay inside one domain group.
                bool isDropAvailable = targetObject.BusinessObject is Group &&
                                       (targetObject.Parent.BusinessObject is Group
                                            ? targetObject.GetParentOfType(Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.DomainGroup, true)
                                            : targetObject) ==
                                       sourceObject.GetParentOfType(Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.DomainGroup, true);

                if (eventArgs != null)
                {
                    if (isDropAvailable)
                    {
                        // Copy is chosen when bit 8 of KeyState, the Ctrl key, is set, or when a
                        // camera is dragged out of the root's first DomainGroup child; otherwise
                        // Move. Example: dragging a camera from any other group with Ctrl up gives
                        // Move.
                        var unattachedGroup = _rootObject.Children.FirstOrDefault(item => item.Type == Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.DomainGroup);
                        eventArgs.Effect = (eventArgs.KeyState & 8) == 8 || 
                                            (sourceObject.Type == Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Camera 
                                            && sourceObject.Parent == unattachedGroup) ? DragDropEffects.Copy : DragDropEffects.Move;
                    }
                    else { eventArgs.Effect = DragDropEffects.None; }

                    // Stored on the item because ItemDropped receives no event args and uses this
                    // value for each dragged object.
                    draggingItem.CopyPasteState = eventArgs.Effect;
                }

                if (!isDropAvailable) { return false; }
            }

            return true;
        }

        public bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems)
        {
            foreach (var draggingItem in draggingItems)
            {
                IConfigurableObject sourceObject = _rootObject.TryToGetItemBy(draggingItem.Guid);
                if (sourceObject == null) { return false; }
                if (sourceObject.Type != Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Camera)
                {
                    // Cameras are always draggable; any other item is rejected when it is the
                    // root's first DomainGroup child.
                    var unattachedGroup = _rootObject.Children.FirstOrDefault(item => item.Type == Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.DomainGroup);
                    if (sourceObject == unattachedGroup) { return false; }
                }
            }

            return true;
        }

        public void ItemDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoverringItem)
        {
            // An empty selection does nothing, and mixed selections fail below, because one drop
            // method is chosen from the first item's type.
            if (draggedItems.Count() == 0 || !IsDragAvailable(draggedItems)) { return; }

            var objectTypeToDrag = draggedItems.FirstOrDefault().Type;
            
            if (draggedItems.Count(item => item.Type != objectTypeToDrag) > 0) 
            {
                Guard.LogAndFail("Trying Drag&Drop operation for list with different type objects");
                return;
            }

            var groupObject = _rootObject.TryToGetItemBy(hoverringItem.Guid) as GroupConfigurableObject;
            if (groupObject == null) { return; }

            // The pairs are built lazily, so each lookup runs only when the group object
            // enumerates them.
            var draggedItemCollection = draggedItems.Select(item => new KeyValuePair<IConfigurableObject, DragDropEffects>
                                            (_rootObject.TryToGetItemBy(item.Guid), item.CopyPasteState));
            if (objectTypeToDrag == Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType.Camera)
            {                
                groupObject.DropDraggedCamera(draggedItemCollection);
            }
            else
            {                
                groupObject.DropDraggedGroup(draggedItemCollection);
            }
        }

        #endregion
    }
}
