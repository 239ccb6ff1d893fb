/*
 * Decides whether discovered IP devices may be dragged in the configuration tree and dropped on a
 * host, and on a drop assigns that host to each device. Every check looks items up by Guid through
 * the root configurable object given to the constructor. ItemDropped repeats the drop check itself
 * before changing anything, so it does not depend on the caller having checked first.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    public class DiscoveredIpDeviceDragableStrategy : IDragableStrategy
    {
        private readonly IConfigurableObject _rootObject;

        public DiscoveredIpDeviceDragableStrategy(IConfigurableObject rootObject)
        {
            _rootObject = rootObject.ArgumentNotNull("rootObject");
        }

        #region IDragableStrategy Members

        public bool IsDropAvailable(IEnumerable<IDisplayableObject> draggingItems, IDisplayableObject hoveringItem, DragEventArgs eventArgs)
        {
            // A drop is only possible when every dragged item passes the drag check first.
            if (IsDragAvailable(draggingItems) == false)
            {
                return false;
            }

            // Starts true and is AND-ed per device, so one device whose HostNameCollection lacks
            // the host's name blocks the whole drop. Example: devices listing {A} and {A, B}
            // dropped on host B give false.
            bool isDropAvailable = true;

            foreach (IDisplayableObject displayableObject in draggingItems)
            {
                // Only device-onto-host pairs are checked, so when the hovered item is of any
                // other type the result stays true.
                if (displayableObject.Type == DisplayableObjectType.Device && hoveringItem.Type == DisplayableObjectType.Host)
                {
                    IConfigurableObject hoveredConfigurableObject = _rootObject.TryToGetItemBy(hoveringItem.Guid);

                    // A host that does not allow device children ends the check at once with
                    // false.
                    if (hoveredConfigurableObject.IsChildCreationAvailable(DisplayableObjectType.Device) == false)
                    {
                        return false;
                    }
                    
                    var host = hoveredConfigurableObject.BusinessObject as IHost;
                    var configurableObject = _rootObject.TryToGetItemBy(displayableObject.Guid) as DiscoveredIpDeviceConfigurableObject;

                    if (host != null && configurableObject != null && configurableObject.CanBeCreated)
                    {
                        isDropAvailable &= configurableObject.HostNameCollection.Contains(host.Name);
                    }
                }
            }

            if (eventArgs != null)
            {
                // ItemDropped passes null here, so the drag effect is set only when a caller
                // supplies event args.
                eventArgs.Effect = isDropAvailable ? DragDropEffects.Move : DragDropEffects.None;
            }

            return isDropAvailable;
        }

        public bool IsDragAvailable(IEnumerable<IDisplayableObject> draggingItems)
        {
            // Returns true for an empty selection; otherwise every item must resolve to a
            // DiscoveredIpDeviceConfigurableObject whose CanBeCreated is true.
            foreach (IDisplayableObject displayableObject in draggingItems)
            {
                var deviceConfigurableObject = _rootObject.TryToGetItemBy(displayableObject.Guid) as DiscoveredIpDeviceConfigurableObject;

                if (deviceConfigurableObject == null || deviceConfigurableObject.CanBeCreated == false)
                {
                    return false;
                }
            }

            return true;
        }

        public void ItemDropped(IEnumerable<IDisplayableObject> draggedItems, IDisplayableObject hoverringItem)
        {
            if (IsDropAvailable(draggedItems, hoverringItem, null) == false)
            {
                return;
            }

            foreach (IDisplayableObject displayableObject in draggedItems)
            {
                IConfigurableObject hoveredConfigurableObject = _rootObject.TryToGetItemBy(hoverringItem.Guid);

                var host = hoveredConfigurableObject.BusinessObject as IHost;
                var configurableObject = _rootObject.TryToGetItemBy(displayableObject.Guid) as DiscoveredIpDeviceConfigurableObject;

                if (host != null && configurableObject != null)
                {
                    // Only the device's SelectedHost changes; items whose lookup fails, or a
                    // hovered object that is not a host, are skipped.
                    configurableObject.SelectedHost = host;
                }
            }
        }
        
        #endregion
    }
}
