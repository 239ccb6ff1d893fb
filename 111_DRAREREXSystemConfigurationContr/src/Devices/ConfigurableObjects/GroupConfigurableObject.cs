/*
 * Wraps a group descriptor as a configurable object for the configuration panel. A group that is
 * still being created counts as changed until it is saved. The object's removing state is copied
 * onto the descriptor, and the descriptor is saved before the base apply step runs. The class also
 * offers lookups over the group tree: finding a group by unit uid within the same domain, and
 * collecting the groups that directly contain a given unit.
 */
using IConfigurableObject = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.IConfigurableObject;
using DRAREREX.BusinessLayer.Model.Folder;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using System.Threading.Tasks;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    /// Configurable object representing a single system group
    /// </summary>
    public sealed partial class GroupConfigurableObject : NamedConfigurableObject<GroupTypeDescriptor>
    {
        public GroupConfigurableObject(GroupTypeDescriptor group)
            : base(group, DisplayableObjectType.Group)
        {
            // A new group has no saved baseline, so its status is refreshed at once and HasChanges
            // reports it as changed.
            if (group.IsCreating)
                UpdateEditingStatus();
        }

        public override string FullDisplayName => DisplayName;

        /// <summary>
        /// Display id
        /// </summary>
        public override DisplayId DisplayId
        {
            get => BusinessObject.DisplayId;
            // The setter ignores assignments, so the display id always comes from the descriptor.
            set
            { }
        }

        public override string GetUnitUid()
        {
            return BusinessObject.Key;
        }

        public GroupConfigurableObject GetGroupByUid(string unitUid)
        {
            // The raw uid becomes a folder key in this group's domain before the lookup; the as
            // cast gives null when the match is not a group.
            return GetItemByUid(Folder.GetKey(unitUid, BusinessObject.Domain)) as GroupConfigurableObject;
        }

        public List<GroupConfigurableObject> FindGroupsContainingUnit(string uid)
        {
            var result = new List<GroupConfigurableObject>();
            // Depth-first walk with an explicit stack, starting at this group. At each group only
            // direct children are matched, so a group that holds the unit only through a subgroup
            // is not listed.
            var cache = new Stack<GroupConfigurableObject>();
            cache.Push(this);
            while (cache.Count > 0)
            {
                var item = cache.Pop();
                if (item.Children.Any(child => child.MatchByUid(uid)))
                    result.Add(item);
                foreach (var child in item.Children.OfType<GroupConfigurableObject>())
                {
                    cache.Push(child);
                }
            }

            return result;
        }

        protected override EditingStatus HasChanges()
        {
            var result = base.HasChanges();
            // Only Unchanged is upgraded; any other base status is kept as it is.
            if (result == EditingStatus.Unchanged
                && BusinessObject.IsCreating)
            {
                result = EditingStatus.Changed;
            }

            return result;
        }

        protected override void OnCurrentStateChanged()
        {
            // Keeps the descriptor's removing flag in step with the state, so leaving Removing
            // clears it again.
            BusinessObject.IsRemoving = (CurrentState == ConfigurableObjectState.Removing);
            base.OnCurrentStateChanged();
        }

        protected override async Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
        {
            // A pending removal keeps its Removing state; any other state becomes Critical while
            // the save runs.
            if (CurrentState != ConfigurableObjectState.Removing)
            {
                CurrentState = ConfigurableObjectState.Critical;
            }

            BusinessObject.Save();
            await base.ProcessApplyChanges(progressTracker);

            // The status is recomputed only after both the descriptor save and the base apply have
            // finished.
            UpdateEditingStatus();
        }

        protected override IBaseObjectDescriptor CreateDescriptor()
        {
            return BusinessObject;
        }
    }
}
