using System.Collections.Generic;
using System.Linq;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Plugin
{
    using Templating;

    /// <summary> NamedObjectSelectTree type. </summary>
    public class NamedObjectSelectTree : IEnumerable<SelectTreeItem2>
    {
        /// <summary> The _tree items. </summary>
        private readonly IEnumerable<SelectTreeItem2> _treeItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedObjectSelectTree"/> class.
        /// </summary>
        /// <param name="childTreeItemName">The child tree item name.</param>
        /// <param name="parentTreeItemName">The parent tree item name.</param>
        /// <param name="items">The items.</param>
        /// <param name="selectedChildIds">The selected child ids.</param>
        public NamedObjectSelectTree(string childTreeItemName, string parentTreeItemName, IEnumerable<IChildNamedObject> items, IEnumerable<string> selectedChildIds)
        {
            Guard.ArgumentNotNull(items, @"items");

            _treeItems = items
                .GroupBy(child => child.Parent, child => new SelectTreeItem2
                                                         {
                                                             text = child.Name,
                                                             id = child.Id,
                                                             state = new Dictionary<string, bool> { { @"selected", isChildSelected(child, selectedChildIds) } }
                                                         }, (parent, children) => new SelectTreeItem2
                                                         {
                                                             text = parent.Name,
                                                             id = parent.Id,
                                                             children = children.ToList(),
                                                             state = new Dictionary<string, bool> { { @"selected", isParentSelected(children, selectedChildIds) } }
                                                         })
                                                         .ToList();
        }

        /// <summary>
        /// Determines whether [is child selected] [the specified child].
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="selectedChildIds">The selected child ids.</param>
        /// <returns>
        ///   <c>true</c> if [is child selected] [the specified child]; otherwise, <c>false</c>.
        /// </returns>
        private static bool isChildSelected(IChildNamedObject child, IEnumerable<string> selectedChildIds)
        {
            return selectedChildIds != null && selectedChildIds.Any(id => id == child.Id);
        }

        /// <summary>
        /// Determines whether [is parent selected] [the specified children].
        /// </summary>
        /// <param name="children">The children.</param>
        /// <param name="selectedChildIds">The selected child ids.</param>
        /// <returns>
        ///   <c>true</c> if [is parent selected] [the specified children]; otherwise, <c>false</c>.
        /// </returns>
        private static bool isParentSelected(IEnumerable<SelectTreeItem2> children, IEnumerable<string> selectedChildIds)
        {
            bool isSelected;
            return selectedChildIds != null && children.All(item => item.state.TryGetValue(@"selected", out isSelected) && isSelected);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1"/> that can be used to iterate through the collection.</returns>
        /// <filterpriority>1</filterpriority>
        public IEnumerator<SelectTreeItem2> GetEnumerator()
        {
            return _treeItems.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="T:System.Collections.IEnumerator"/> object that can be used to iterate through the collection.</returns>
        /// <filterpriority>2</filterpriority>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
