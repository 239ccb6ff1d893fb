/*
 * Builds the monitoring-mode part of a video channel's context menu on top of the shared base
 * builder. Create takes the base items and appends up to three more (quality selection, sensor
 * toggle and relay toggle), each only when IsMenuItemAvailable passes for its key. That check
 * joins the base rule with a camera-based rule per key. The quality menu is a tree whose children
 * carry their resolution or stream access point in Tag, with the channel's current manual choice
 * marked in its caption.
 */
namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu
{
    using global::System.Collections.Generic;

    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
    using DRAREREX.Framework.UI.LocalizableResources;

    /// <summary>
    /// Абстрактный строитель пунктов меню видеоканала для режима мониторинга
    /// </summary>
    internal abstract class MonitoringStateMenuItemsBuilder : BaseMenuItemsBuilder
    {
        #region Constants

        protected const string QUALITY_SELECTION_MENU_ITEM_KEY = "QualitySelectionMenuItem";

        public const string SUB_QUALITY_SELECTION_MENU_ITEM_KEY = "SubQualitySelectionMenuItem";

        public const string SENSOR_ITEM_KEY = "SensorItemKey";

        public const string RELAY_MENU_ITEM_KEY = "RealyMenuItemKey";

        private const string STREAM_SELECTION_MENU_ITEM_KEY = "StreamSelectionMenuItem";

        public const string SUB_STREAM_SELECTION_MENU_ITEM_KEY = "SubStreamSelectionMenuItem";

        #endregion Constants

        #region Constructors and Destructor

        protected MonitoringStateMenuItemsBuilder(IVideoChannel videoChannel)
            : base(videoChannel)
        {
        }

        #endregion Constructors and Destructor

        #region Methods

        protected override IEnumerable<IMenuItem> Create()
        {
            // Copies the base items into a new list so the monitoring items are appended after
            // them, in the fixed order quality, sensor, relay.
            var result = new List<IMenuItem>(base.Create());
            if (IsMenuItemAvailable(QUALITY_SELECTION_MENU_ITEM_KEY))
            {
                result.Add(this.createQualitySelectionMenuItem());
            }
            if (IsMenuItemAvailable(SENSOR_ITEM_KEY))
            {
                result.Add(this.createSensorMenuItem());
            }
            if (IsMenuItemAvailable(RELAY_MENU_ITEM_KEY))
            {
                result.Add(createRelayMenuItem());
            }

            return result;
        }

        protected override bool IsMenuItemAvailable(string menuItemKey)
        {
            // Uses the non-short-circuit & so the per-key check runs even when the base rule
            // already returns false; a key is available only when both agree.
            return base.IsMenuItemAvailable(menuItemKey) & this.checkMenuItemAvailability(menuItemKey);
        }

        private IMenuItem createSensorMenuItem()
        {
            return this.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SENSOR_ITEM_KEY, default(IMenuItem), getSensorItemTest());
        }

        private string getSensorItemTest()
        {
            // Picks the caption from current sensor visibility: hidden sensors give the Show text,
            // visible ones the Hide text; the caption is fixed when the item is created.
            return !this.Channel.EquipmentMonitorController.IsSensorsVisible ? StringResources.VideoChannel_SensorInformation_Show : StringResources.VideoChannel_SensorInformation_Hide;
        }

        private IMenuItem createRelayMenuItem()
        {
            return this.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", RELAY_MENU_ITEM_KEY, default(IMenuItem), getRelayText());
        }

        private string getRelayText()
        {
            // Same toggle rule as the sensor caption, driven by relay visibility.
            return !this.Channel.EquipmentMonitorController.IsRelaysVisible ? StringResources.VideoChannel_RelayInformation_Show : StringResources.VideoChannel_RelayInformation_Hide;
        }

        private bool checkAvailableRelays()
        {
            // The relay item is offered only when the camera has an activated relay, as decided by
            // the base helper HasActivatedComponent.
            return HasActivatedComponent<IRelay>(this.Channel.Camera.Relays);
        }

        private bool checkMenuItemAvailability(string menuItemKey)
        {
            var result = false;
            switch (menuItemKey)
            {
                case QUALITY_SELECTION_MENU_ITEM_KEY:
                    result = checkAvailableQualitySelectionMenuItem();
                    break;
                case RELAY_MENU_ITEM_KEY:
                    result = this.checkAvailableRelays();
                    break;
                case SENSOR_ITEM_KEY:
                    result = this.checkAvailableRays();
                    break;
                // Keys with no camera-specific rule fall through to true, leaving their
                // availability to the base check alone.
                default:
                    result = true;
                    break;
            }

            return result;
        }

        private bool checkAvailableRays()
        {
            // Sensor availability is tied to the camera's Rays collection.
            return HasActivatedComponent<IRay>(this.Channel.Camera.Rays);
        }

        private IMenuItem createQualitySelectionMenuItem()
        {
            IMenuItem qualitySelection = this.ControlsFactory.CreateMenuItem(
                "54806B93-32FA-4873-9C7C-A63FFF475D30",
                QUALITY_SELECTION_MENU_ITEM_KEY,
                default(IMenuItem),
                StringResources.MenuItem_QualitySelection);

            this.fillQualitySelectionMenu(qualitySelection);

            return qualitySelection;
        }

        private void fillQualitySelectionMenu(IMenuItem parentItem)
        {
            // Removes any existing children first, so filling the same parent again does not
            // duplicate entries.
            parentItem.Clear();

            // With separate streams the menu gets Auto, High and Low items followed by the
            // other-streams submenu; otherwise a single default item tagged Auto.
            if (this.Channel.Camera.IsSeparateStreamSupported)
            {
                this.createQualityItem(parentItem, StringResources.MenuItem_QualitySelectionAuto, StringResources.MenuItem_QualitySelectionAuto_ToolTip, CameraStreamResolution.Auto);
                this.createQualityItem(parentItem, StringResources.MenuItem_QualitySelectionHigh, StringResources.MenuItem_QualitySelectionHigh_ToolTip, CameraStreamResolution.High);
                this.createQualityItem(parentItem, StringResources.MenuItem_QualitySelectionLow, StringResources.MenuItem_QualitySelectionLow_ToolTip, CameraStreamResolution.Low);
                this.createStreamsSelectionMenu(parentItem);
            }
            else
            {
                this.createQualityItem(parentItem, StringResources.MenuItem_QualitySelectionDefault, StringResources.MenuItem_QualitySelectionDefault, CameraStreamResolution.Auto);
            }
        }

        private void createQualityItem(IMenuItem parentItem, string name, string toolTip, CameraStreamResolution resolutionType)
        {
            // Marks the current choice: if the channel's manual resolution is High, only the High
            // caption becomes its name, a space and the FilterOn text.
            string optionalFilterOn = this.Channel.ManualStreamResolution == resolutionType ? name + " " + StringResources.MenuItem_FilterOn : name;
            IMenuItem item = this.Channel.ControlsFactory.CreateMenuItem(
                "54806B93-32FA-4873-9C7C-A63FFF475D30",
                SUB_QUALITY_SELECTION_MENU_ITEM_KEY,
                parentItem,
                optionalFilterOn);
            parentItem.AddChild(item);

            // All quality items share the sub key, so the stored resolution in Tag is what tells
            // them apart.
            item.Tag = resolutionType;
            item.ToolTipInfo.Title = toolTip;
        }

        private void createStreamsSelectionMenu(IMenuItem parentItem)
        {
            IMenuItem streamsParentSubMenuItem = this.ControlsFactory.CreateMenuItem(
                "54806B93-32FA-4873-9C7C-A63FFF475D30",
                STREAM_SELECTION_MENU_ITEM_KEY,
                parentItem,
                StringResources.MenuItem_QualitySelectionOther);
            streamsParentSubMenuItem.ToolTipInfo.Title = StringResources.MenuItem_QualitySelectionOther_ToolTip;

            foreach (Norvivio.Bl.Domain.VideoStreaming stream in this.Channel.Camera.Camera.VideoStreams)
            {
                // The stream matching the channel's manual access point gets the FilterOn text;
                // others get an empty string, so their caption still ends with the joining space.
                string optionalFilterOn = this.Channel.ManualStreamAccessPoint == stream.StreamAcessPoint ? StringResources.MenuItem_FilterOn : string.Empty;
                IMenuItem subMenuItem = this.Channel.ControlsFactory.CreateMenuItem(
                    "54806B93-32FA-4873-9C7C-A63FFF475D30",
                    SUB_STREAM_SELECTION_MENU_ITEM_KEY,
                    streamsParentSubMenuItem,
                    stream.DisplayName + " " + optionalFilterOn);
                // As with quality items, all stream children share one key and differ only by the
                // access point stored in Tag.
                subMenuItem.Tag = stream.StreamAcessPoint;
                streamsParentSubMenuItem.AddChild(subMenuItem);
            }

            // Attached after the three resolution items, so the stream submenu appears last in the
            // quality menu.
            parentItem.AddChild(streamsParentSubMenuItem);
        }

        private bool checkAvailableQualitySelectionMenuItem()
        {
            // The quality menu is offered only for cameras that support separate streams.
            return this.Channel.Camera.IsSeparateStreamSupported;
        }
        #endregion Methods
    }
}
