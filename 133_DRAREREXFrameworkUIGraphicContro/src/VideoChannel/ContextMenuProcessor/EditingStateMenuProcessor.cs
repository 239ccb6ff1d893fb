using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    /// <summary>
    /// Context menu providing for video channel in editing status.
    /// </summary>
    public class EditingStateMenuProcessor : MonitoringStateMenuProcessor
    {
        /// <summary>Initializes a new instance of the
        /// <see cref="EditingStateMenuProcessor"/> class.
        /// </summary>
        /// <param name="channel">Video channel object.</param>
        /// <param name="menu">Context menu object.</param>
        public EditingStateMenuProcessor(VideoChannel channel, IContextMenu menu)
            : base(channel, menu)
        {
        }

        /// <summary> Unsubscribe event for menu item. </summary>
        protected override void UnsubscribeMenuItemEvent()
        {
            // Keys and handlers must match SubscribeMenuItemEvent exactly, or the handlers stay
            // attached.
            base.UnsubscribeMenuItemEvent();
            UnsubscribeClickMenuItemEvent(
                "AddToMapItemKey",
                addToMapMenuItem_Click);
            UnsubscribeClickMenuItemEvent(
                "SubChannelModeMenuItem",
                channelModeMenuItem_Click);
        }

        /// <summary> Subscribe event for menu item. </summary>
        protected override void SubscribeMenuItemEvent()
        {
            base.SubscribeMenuItemEvent();
            SubscribeClickMenuItemEvent(
                "AddToMapItemKey",
                addToMapMenuItem_Click);
            SubscribeClickMenuItemEvent(
                "SubChannelModeMenuItem",
                channelModeMenuItem_Click);
        }

        /// <summary> Build MenuItem. </summary>
        /// <returns> MenuItem enumerator object. </returns>
        protected override global::System.Collections.Generic.IEnumerable<IMenuItem> BuildMenuItems()
        {
            // Editing mode builds its own item set, so it also needs the add-to-map and
            // channel-mode items that are subscribed above.
            var menuItemsBuilder = new Menu.EditingStateMenuItemsBuilder(Channel);
            return menuItemsBuilder.Build();
        }

        /// <summary>Handle an event when user clicked on the channel mode menu item.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments object.</param>
        private void channelModeMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag of a channel-mode item is expected to hold a VideoChannelStateType; any
            // other boxed type throws on the cast.
            var menuItem = sender as IMenuItem;
            if (menuItem == null || Channel == null)
            {
                return;
            }

            // This changes only the default state, not the state the channel is in now.
            Channel.DefaultState =
                (VideoChannelStateType)menuItem.Tag;
        }

        /// <summary>Handle an event when user clicked on the add to map menu item.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments object.</param>
        private void addToMapMenuItem_Click(object sender, EventArgs e)
        {
            // Channel is not checked for null here, unlike the channel-mode handler.
            Channel.AddToMap();
        }
    }
}
