using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// Menu items kept by key, for the processors of the older generation (DeviceNodeContextMenuProcessor)
    /// that add their own items and subscribe to their clicks by key; Show unsubscribes them before the
    /// menu is filled again and subscribes them after. The current processors key no items.
    /// </summary>
    public partial class MarkerEntityContextMenuProcessor
    {
        private readonly Dictionary<string, IMenuItem> _keyedMenuItems = new Dictionary<string, IMenuItem>();

        /// <summary>
        /// The keys of the keyed items, in the order they are shown.
        /// </summary>
        protected virtual IEnumerable<string> GetOrderedMenuItemsKeyList()
        {
            return Enumerable.Empty<string>();
        }

        protected virtual void SubscribeToMenuItems()
        {
        }

        protected virtual void UnsubscribeFromMenuItems()
        {
        }

        /// <summary>
        /// Adds the item the factory makes, kept under its key; a null item is not added.
        /// </summary>
        protected void AddMenuItemIfAvailable(string key, Func<IMenuItem> createMenuItem, IList<IMenuItem> menuItems)
        {
            var menuItem = createMenuItem();
            if (menuItem == null)
            {
                return;
            }

            _keyedMenuItems[key] = menuItem;
            menuItems.Add(menuItem);
        }

        protected void SubscribeMenuItemClickEvent(string key, EventHandler handler)
        {
            IMenuItem menuItem;
            if (_keyedMenuItems.TryGetValue(key, out menuItem))
            {
                menuItem.Click += handler;
            }
        }

        protected void UnsubscribeMenuItemClickEvent(string key, EventHandler handler)
        {
            IMenuItem menuItem;
            if (_keyedMenuItems.TryGetValue(key, out menuItem))
            {
                menuItem.Click -= handler;
            }
        }
    }
}
