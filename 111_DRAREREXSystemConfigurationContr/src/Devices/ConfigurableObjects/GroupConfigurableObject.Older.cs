using IConfigurableObject = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// The older drop of dragged devices and groups on a group node (IpDeviceToGroupDragableStrategy), done as the
    /// tree builder does it (DomainGroupedCamerasTreeBuilder.DropDraggedObjects): a device joins this group, and leaves
    /// the group it came from when moved; a moved group takes this group as its parent; a copied group is made anew
    /// under this one, with its subgroups and its devices' memberships.
    /// </summary>
    public sealed partial class GroupConfigurableObject
    {
        public void DropDraggedCamera(IEnumerable<KeyValuePair<IConfigurableObject, DragDropEffects>> draggedItems)
        {
            foreach (var item in draggedItems)
            {
                var groupMembership = item.Key?.BusinessObject.As<IGroupMemberUnitTypeDescriptor>()?.GroupMembership;
                if (groupMembership == null || BusinessObject.IsRoot
                    || Children.Any(child => child.GetUnitUid() == item.Key.GetUnitUid()))
                    continue;

                if (item.Value == DragDropEffects.Move && item.Key.Parent is GroupConfigurableObject currentGroup)
                    groupMembership.RemoveGroup(currentGroup.BusinessObject.Uid);
                groupMembership.AddGroup(BusinessObject.Uid);
            }
        }

        public void DropDraggedGroup(IEnumerable<KeyValuePair<IConfigurableObject, DragDropEffects>> draggedItems)
        {
            foreach (var item in draggedItems)
            {
                var droppedGroup = item.Key as GroupConfigurableObject;
                if (droppedGroup == null)
                    continue;

                if (item.Value == DragDropEffects.Copy)
                    copyGroup(droppedGroup, this);
                else if (!Children.OfType<GroupConfigurableObject>().Any(child => child.BusinessObject.Uid == droppedGroup.BusinessObject.Uid))
                    droppedGroup.BusinessObject.Parent = BusinessObject.Uid;
            }
        }

        private static void copyGroup(GroupConfigurableObject group, GroupConfigurableObject parent)
        {
            var copy = new GroupConfigurableObject(new GroupTypeDescriptor(group.BusinessObject.Domain,
                group.BusinessObject.DisplayName, group.BusinessObject.Description, parent.BusinessObject.Uid));
            parent.AddChild(copy);
            foreach (var kid in group.Children.ToList())
            {
                if (kid is GroupConfigurableObject childGroup)
                    copyGroup(childGroup, copy);
                else if (kid.BusinessObject is IGroupMemberUnitTypeDescriptor unit)
                    unit.GroupMembership.AddGroup(copy.BusinessObject.Uid);
            }
        }
    }
}
