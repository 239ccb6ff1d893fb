/*
 * Extends the marker context menu with device-specific operation items taken from a key-to-name
 * dictionary. Their keys are listed ahead of the base items, each item is created through the
 * controls factory and subscribed to a shared click handler, and a click raises
 * RequestToProcessOperation with the current component name and the item key. Replacing Operations
 * remembers the previous keys so that handlers attached under them can still be detached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.System.Map.Contracts;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    public class DeviceNodeContextMenuProcessor : MarkerEntityContextMenuProcessor, IDeviceNodeContextMenuProcessor
    {
        private const string MENU_ITEM_BACK_GROUND = "54806B93-32FA-4873-9C7C-A63FFF475D30";
        /// <summary>
        /// Write-only, and it hides the base Operations member. It stores the old dictionary's Keys
        /// before the swap, and only this one previous set is kept.
        /// </summary>
        public new IDictionary<string, string> Operations
        {
            set
            {
                _previewOperationKeys = _operations.Keys;
                _operations = value;
            }
        }

        public event KeyValueDataEventHandler<String, String> RequestToProcessOperation;

        /// <summary>
        /// Starts empty, so an unsubscribe before any replacement goes over the current keys only.
        /// </summary>
        private IEnumerable<string> _previewOperationKeys = new List<String>();
        private IDictionary<string, string> _operations = new Dictionary<string, string>();
        

        public DeviceNodeContextMenuProcessor(IContextMenu contextMenu, IVideoMonitorView videoMonitorView, IUIControlsFactory controlsFactory, IMapScene mapScene)
        : base(contextMenu, videoMonitorView, controlsFactory)
        {
        }

        /// <summary>
        /// Возвращает список ключей для пунктов меню, описанных в порядке, в котором они должны отображаться.
        /// </summary>
        /// <returns>Список ключей для пунктов меню, описанных в порядке, в котором они должны отображаться.</returns>
        protected override IEnumerable<string> GetOrderedMenuItemsKeyList()
        {
            // Operation keys come first, in the dictionary's enumeration order, followed by the
            // base keys.
            var orderedList = _operations.Keys.ToList();
            orderedList.AddRange(base.GetOrderedMenuItemsKeyList());
            return orderedList;
        }

        public override void CreateMenuItems(IList<IMenuItem> menuItems)
        {
            base.CreateMenuItems(menuItems);

            foreach (KeyValuePair<string, string> operation in _operations)
            {
                string key = operation.Key;
                string name = operation.Value;
                // key and name are copied to locals, so each factory lambda builds the item for
                // its own operation.
                AddMenuItemIfAvailable(key, () => createOperationMenuItem(key, name), menuItems);
            }
        }

        protected override void SubscribeToMenuItems()
        {
            base.SubscribeToMenuItems();

            // Подписаться на события нажатий по кнопкам операций.
            foreach (string operationKey in _operations.Keys)
            {
                SubscribeMenuItemClickEvent(operationKey, operationMenuItem_Click);
            }
        }

        /// <summary>
        /// Unsubscribes using both the saved previous keys and the current _operations keys, because
        /// handlers may have been attached under either set.
        /// </summary>
        protected override void UnsubscribeFromMenuItems()
        {
            base.UnsubscribeFromMenuItems();

            // Проверка необходима, если обработчик подписался предыдущим значением _operations.
            foreach (string operationKey in _previewOperationKeys.Union(_operations.Keys))
            {
                // Union drops keys found in both sets, so each key is unsubscribed once.
                UnsubscribeMenuItemClickEvent(operationKey, operationMenuItem_Click);
            }
        }

        private IMenuItem createOperationMenuItem(string key, string name)
        {
            return ControlsFactory.CreateMenuItem(MENU_ITEM_BACK_GROUND, key, (IMenuItem)null, name);
        }

        private void operationMenuItem_Click(object sender, EventArgs e)
        {
            var item = sender as IMenuItem;
            // Clicks from a sender that is not an IMenuItem, or made while no component name is
            // set, are ignored; otherwise the component name and the clicked item's Key are passed
            // on.
            if (item != null && !String.IsNullOrEmpty(CurrentComponentName))
            {
                CallHelper.Call(RequestToProcessOperation, this, CurrentComponentName, item.Key);
            }
        }
    }
}
