/*
 * Drag-and-drop rule for moving items that sit under an IP-server camera onto another such camera,
 * which reassigns their selected camera. Every dragged and hovered display item is resolved to its
 * configurable object through the root by Guid, and an item that cannot be resolved rejects the
 * operation. IsDropAvailable reuses IsDragAvailable, and ItemDropped rechecks only the drag
 * condition before updating each component.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class IpDeviceDragableStrategy : IDragableStrategy
    {
        readonly IConfigurableObject _rootObject;

        public IpDeviceDragableStrategy(IConfigurableObject rootObject)
        {
            _rootObject = Guard.ArgumentNotNull(rootObject, "rootObject");
        }

        #region IDragableStrategy Members

        public bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs)
        {
            if (!IsDragAvailable(draggingItems)) { return false; }

            var destinationObject = _rootObject.TryToGetItemBy(hoveringItem.Guid);
            if (destinationObject == null) { return false; }

            foreach (var draggingItem in draggingItems)
            {
                IConfigurableObject sourceObject = _rootObject.TryToGetItemBy(draggingItem.Guid);
                if (sourceObject == null) { return false; }

                var stap = destinationObject.BusinessObject as ICamera;
                bool isDropAvailable = false;
                // Accepts only when the target is an IP-server camera that is a sibling of the
                // source's parent camera: for source S under camera A under node N, camera B is
                // valid when B's parent is N.
                if(stap != null && stap.BelongsToIpServer())
                {
                    isDropAvailable = destinationObject.Parent == sourceObject.Parent.Parent;
                }
                    
                // Effect is written for every item, so with all items valid it ends as Move, while
                // the first invalid item leaves None and ends the check.
                if (eventArgs != null) 
                { 
                    eventArgs.Effect = isDropAvailable ? DragDropEffects.Move : DragDropEffects.None; 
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

                // The source's parent, not the source itself, must be a camera that belongs to an
                // IP server.
                var camera = sourceObject.Parent.BusinessObject as ICamera;
                if(camera == null || !camera.BelongsToIpServer()) { return false; }
            }

            return true;
        }

        public void ItemDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoverringItem)
        {
            if (!IsDragAvailable(draggedItems)) { return; }

            foreach(var item in draggedItems)
            {
                var camera = _rootObject.TryToGetItemBy(hoverringItem.Guid).BusinessObject as ICamera;
                var component = _rootObject.TryToGetItemBy(item.Guid) as IComponentConfigurableObject;
                if(component != null && camera != null)
                {
                    // Reassigning the selected camera is the whole drop; items that are not
                    // components are skipped.
                    component.SelectedCamera = camera;
                }
            }
        }

        #endregion
    }
}
