/*
 * Turns source descriptors into a flat list of select-tree items, one per descriptor, each
 * carrying its Name, Id and a "selected" flag. The list is built once in the constructor and
 * replayed on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Reporting.Plugin;
using DRAREREX.Reporting.Plugin.Templating;

namespace DRAREREX.Reporting.CustomerBehaviorPlugin.Models
{
    public class SelectSourceDescriptorList : IEnumerable<SelectTreeItem2>
    {
        private readonly IEnumerable<SelectTreeItem2> _treeItems;

        public SelectSourceDescriptorList(string itemName, IEnumerable<DRAREREX.Intellect.Analytics.Contract.ISourceDescriptor> items, IEnumerable<string> selectedIds)
        {
            DRAREREX.Intellect.DataTypes.Guard.ArgumentNotNull(items, "items");

            // ToList runs the selection check once, here, rather than on every enumeration.
            _treeItems = items
                .Select(cashier => new SelectTreeItem2
                {
                    text = cashier.Name,
                    id = cashier.Id,
                    state = new Dictionary<string, bool> { { "selected", isSelected(cashier, selectedIds) } }
                })
                .ToList();
        }

        public IEnumerator<SelectTreeItem2> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static bool isSelected(DRAREREX.Intellect.Analytics.Contract.ISourceDescriptor item, IEnumerable<string> selectedIds)
        {
            // Uses an exact, case-sensitive string match. A null selectedIds means nothing is
            // selected.
            return selectedIds != null && selectedIds.Any(id => id == item.Id);
        }
    }
}
