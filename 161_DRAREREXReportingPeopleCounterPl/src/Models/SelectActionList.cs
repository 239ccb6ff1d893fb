using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.Analytics.Contract;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    /// <summary>
    /// The choice tree of the action counter report: each counter with its actions under it; a counter is chosen
    /// when all its actions are.
    /// </summary>
    public class SelectActionList : IEnumerable<SelectTreeItem>
    {
        private readonly IEnumerable<SelectTreeItem> _treeItems;

        public SelectActionList(string itemName, IEnumerable<IAction> actions, IEnumerable<ISourceDescriptor> sourceDescriptors, IEnumerable<string> selectedIds)
        {
            DRAREREX.Utility.Guard.ArgumentNotNull(actions, "actions");
            _treeItems = sourceDescriptors.Select(sd =>
            {
                var children = actions.Where(a => a.SourceDescriptorId == sd.Id).Select(a => new SelectTreeItem
                {
                    Text = a.Name,
                    Value = a.Id,
                    Name = itemName,
                    Selected = selectedIds != null && selectedIds.Contains(a.Id)
                }).ToList();
                return new SelectTreeItem
                {
                    Text = sd.Name,
                    Value = sd.Id,
                    Name = itemName,
                    Selected = children.Count > 0 && children.All(c => c.Selected),
                    Children = children
                };
            }).ToList();
        }

        public IEnumerator<SelectTreeItem> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
