using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor
{
    /// <summary>
    /// Context menu providing for video channel in monitoring status.
    /// </summary>
    public abstract class MonitoringStateMenuProcessor : AbstractStateMenuProcessor
    {
        /// <summary>Initializes a new instance of the
        /// <see cref="MonitoringStateMenuProcessor"/> class.
        /// </summary>
        /// <param name="channel">Video channel object.</param>
        /// <param name="menu">Context menu object.</param>
        protected MonitoringStateMenuProcessor(VideoChannel channel, IContextMenu menu)
            : base(channel, menu)
        {
        }

        /// <summary> Unsubscribe event for menu item. </summary>
        protected override void UnsubscribeMenuItemEvent()
        {
            // Each key here must match the one used when subscribing, including the
            // "RealyMenuItemKey" spelling, or the handler is left attached.
            base.UnsubscribeMenuItemEvent();
            UnsubscribeClickMenuItemEvent(
                "SubQualitySelectionMenuItem",
               qualitySelectionMenuItem_Click);
            UnsubscribeClickMenuItemEvent(
                "SensorItemKey",
                sensorMenuItem_Click);
            UnsubscribeClickMenuItemEvent(
                "RealyMenuItemKey",
                relayMenuItem_Click);
            UnsubscribeClickMenuItemEvent(
                "SubStreamSelectionMenuItem",
                streamMenuItem_Click);
        }

        /// <summary> Subscribe event for menu item. </summary>
        protected override void SubscribeMenuItemEvent()
        {
            base.SubscribeMenuItemEvent();
            SubscribeClickMenuItemEvent(
                "SubQualitySelectionMenuItem",
                qualitySelectionMenuItem_Click);
            SubscribeClickMenuItemEvent(
                "SensorItemKey",
                sensorMenuItem_Click);
            SubscribeClickMenuItemEvent(
                "RealyMenuItemKey",
                relayMenuItem_Click);
            SubscribeClickMenuItemEvent(
                "SubStreamSelectionMenuItem",
                streamMenuItem_Click);
        }

        /// <summary>Handle an event when user clicked on the sensor menu item.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments object.</param>
        private void sensorMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles visibility, so each click flips sensors between shown and hidden whatever
            // the item's own checked state says.
            Channel.EquipmentMonitorController.IsSensorsVisible = !Channel.EquipmentMonitorController.IsSensorsVisible;
        }

        /// <summary>Handle an event when user clicked on the relay menu item.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments object.</param>
        private void relayMenuItem_Click(object sender, EventArgs e)
        {
            Channel.EquipmentMonitorController.IsRelaysVisible = !Channel.EquipmentMonitorController.IsRelaysVisible;
        }

        /// <summary>Handle an event when user select the quality
        /// from context menu.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments object.</param>
        private void qualitySelectionMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag of a quality item must hold a boxed CameraStreamResolution, or the cast
            // below throws.
            var menuItem = sender as IMenuItem;
            if (menuItem == null || Channel == null)
            {
                return;
            }

            // A preset quality clears any manually chosen stream access point.
            setChannelStreamSettings(
                (CameraStreamResolution)menuItem.Tag,
                string.Empty);
        }

        /// <summary>Handle an event when user select the stream path from context menu.</summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments object.</param>
        private void streamMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag holds the stream access point; a Tag that is not a string ends up as a null
            // access point.
            var menuItem = sender as IMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // A chosen stream always uses the Custom resolution, so it replaces any preset
            // quality.
            setChannelStreamSettings(
                CameraStreamResolution.Custom,
                menuItem.Tag as string);
        }

        /// <summary>Set manual stream setting and restart channel.</summary>
        /// <param name="streamResolution">Stream resolution.</param>
        /// <param name="accessPoint">Access point</param>
        private void setChannelStreamSettings(CameraStreamResolution streamResolution, string accessPoint)
        {
            // The resolution is set before the access point; any handling that reacts to the first
            // assignment sees the old access point.
            Channel.ManualStreamResolution = streamResolution;
            Channel.ManualStreamAccessPoint = accessPoint;
        }
    }
}
