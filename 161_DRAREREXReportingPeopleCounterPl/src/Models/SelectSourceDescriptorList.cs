/*
 * Turns source descriptors into select-tree items for templating, marks those whose ids are in a
 * given selection, and enumerates them. The items are built once in the constructor and stored as
 * a list, so later changes to the inputs don't alter them.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin.Templating;
using DRAREREX.Intellect.Analytics.Contract;

namespace DRAREREX.Reporting.PeopleCounterPlugin.Models
{
    public class SelectSourceDescriptorList : IEnumerable<SelectTreeItem>
    {
        private readonly IEnumerable<SelectTreeItem> _treeItems;
        public SelectSourceDescriptorList(string itemName, IEnumerable<ISourceDescriptor> items, IEnumerable<string> selectedIds)
        {
            DRAREREX.Utility.Guard.ArgumentNotNull(items, "items");
            // Every item gets itemName as its Name, and its Text and Value come from the
            // descriptor's name and id.
            _treeItems = items.Select(cashier =>
                    new SelectTreeItem
                    {
                        Text = cashier.Name,
                        Value = cashier.Id,
                        Name = itemName,
                        Selected = isSelected(cashier, selectedIds)
                    })
                .ToList();
        }

        public IEnumerator<SelectTreeItem> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool isSelected(ISourceDescriptor item, IEnumerable<string> selectedIds)
        {
            // A null selection selects nothing, and ids match only by exact, case-sensitive string
            // equality.
            return selectedIds != null && selectedIds.Any(id => id == item.Id);
        }
    }
}
