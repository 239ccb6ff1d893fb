/*
 * Flattens IItem trees lazily in pre-order: each item comes before its descendants, and a null
 * Items list marks a leaf.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

namespace DRAREREX.Framework.UI.Contracts
{
    public static class IItemCollectionExtensions
    {
        public static IEnumerable<IItem> AllItems(this IItem item)
        {
            return new[] {item}
                .Concat((item.Items == null)
                    ? Enumerable.Empty<IItem>()
                    : item.Items.SelectMany(i => i.AllItems()));
        }

        public static IEnumerable<IItem> AllItems(this IList<IItem> items)
        {
            // AsEnumerable is needed here: calling AllItems on the list directly would select this
            // same overload and recurse without end.
            return items.AsEnumerable().AllItems();
        }

        public static IEnumerable<IItem> AllItems(this IEnumerable<IItem> items)
        {
            return items.SelectMany(i => i.AllItems());
        }
    }
}
