using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
    /// <summary>
    /// Provides helpers for <see cref="IContextMenu"/> and <see cref="IMenuItem"/>.
    /// </summary>
    public static class ContextMenuExtensions
    {
        /// <summary>
        /// Safe add item to the collection. If the item is <code>null</code>, just does nothing.
        /// </summary>
        /// <param name="list">Collection.</param>
        /// <param name="item">Item to add or <code>null</code>.</param>
        public static void SafeAdd(this IList<IMenuItem> list, IMenuItem item)
        {
            // Only a null list throws. A null item is silently ignored.
            Guard.ArgumentNotNull(list, "list");
            if(item != null) list.Add(item);
        }
    }
}
