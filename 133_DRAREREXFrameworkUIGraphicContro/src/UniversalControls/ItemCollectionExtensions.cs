using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public static class ItemCollectionExtensions
    {
        /// <summary>
        /// Adds each of the items, in their order (the older tree panel, MapObjectTreePanel, adds a built collection at
        /// once).
        /// </summary>
        public static void Add(this IList<IItem> list, IEnumerable<IItem> items)
        {
            foreach (var item in items.ToList())
                list.Add(item);
        }
    }
}
