/*
 * Builds the context menu items for a channel being edited, extending
 * MonitoringStateMenuItemsBuilder with a channel mode item that holds Live and Archive children.
 * Availability combines the base rules with extra rules that apply only while the connection is
 * up, and the item order comes from a fixed key list.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu
{
    class EditingStateMenuItemsBuilder : MonitoringStateMenuItemsBuilder
    {
        private const string CHANNEL_MODE_MENU_ITEM_KEY = "ChannelModeMenuItem";
        /// <summary>
        /// Both Live and Archive children share this key, so a single click handler can serve them
        /// and tell them apart by their Tag; it is public so other code can bind that handler.
        /// </summary>
        public const string SUB_CHANNEL_MODE_MENU_ITEM_KEY = "SubChannelModeMenuItem";
        /// <summary>
        /// Order in which items are arranged by key; it includes keys that the base builder creates
        /// as well as the channel mode key added here.
        /// </summary>
        private static readonly IEnumerable<string> _menuItemsOrder = new[]
        {
            "DigitalZoomMenuItem",
            "MicrophoneSelectionMenuItem",
            "detectorTrackingItem",
            "detectorMaskingItem",
            "autoTrackingItem",
            "VisualizationMenuItem",
            "QualitySelectionMenuItem",
            CHANNEL_MODE_MENU_ITEM_KEY,
            "SensorItemKey",
            "RealyMenuItemKey",
            "AddToMapItemKey",
            "searchPatternItem",
        };

        public EditingStateMenuItemsBuilder(IVideoChannel videoChannel) : base(videoChannel)
        {
        }

        protected override IEnumerable<IMenuItem> Create()
        {
            var items = new List<IMenuItem>(base.Create());

            // The channel mode item is appended after the base items only when the availability
            // rules below allow it.
            if (IsMenuItemAvailable(CHANNEL_MODE_MENU_ITEM_KEY))
	            items.Add(createChannelModeMenuItem());

            return items;
        }

        protected override bool IsMenuItemAvailable(string menuItemKey)
        {
            // The connection rules can only take items away from what the base allows. While the
            // connection is broken, only the base decides.
            bool result = base.IsMenuItemAvailable(menuItemKey);

            if (!Channel.IsConnectionBroken)
            {
                result &= checkMenuItemAvailabilityIfConnectionEstablished(menuItemKey);
            }

            return result;
        }

        protected override IEnumerable<string> GetMenuItemsOrder()
        {
            return _menuItemsOrder;
        }

        private IMenuItem createChannelModeMenuItem()
        {
            IMenuItem menuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", CHANNEL_MODE_MENU_ITEM_KEY, null, StringResources.MenuItem_SelectChannelMode);
            fillChannelModeMenu(menuItem);
            return menuItem;
        }

        private void fillChannelModeMenu(IMenuItem parentItem)
        {
            // Clearing first keeps a refill from adding the Live and Archive children twice.
            parentItem.Clear();

            createChanelModeItem(parentItem, StringResources.MenuItem_SelectChannelMode_Live, VideoChannelStateType.Live);
            createChanelModeItem(parentItem, StringResources.MenuItem_SelectChannelMode_Archive, VideoChannelStateType.Archive);
        }

        private void createChanelModeItem(IMenuItem parentItem, string name, VideoChannelStateType state)
        {
            // The mode matching the channel's default state gets the FilterOn text appended.
            // Example: with DefaultState Archive, the Archive child gets the suffix and Live keeps
            // its plain name.
            string itemName = Channel.DefaultState == state ? name + " " + StringResources.MenuItem_FilterOn : name;
            IMenuItem newItem = Channel.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SUB_CHANNEL_MODE_MENU_ITEM_KEY, parentItem, itemName);
            parentItem.AddChild(newItem);
            // The state goes in the Tag so a click handler can read which mode was chosen.
            newItem.Tag = state;
        }

        private bool checkMenuItemAvailabilityIfConnectionEstablished(string menuItemKey)
        {
            switch (menuItemKey)
            {
                // With a live connection the freeze item is always hidden in this state.
                case FREEZE_MENU_ITEM_KEY:
                    return false;
                case CHANNEL_MODE_MENU_ITEM_KEY:
                    //Stop show menu if archive isn't available
                    return Channel.IsArchiveAvailable;
                
                default:
                    return true;
            }
        }
    }
}
