/*
 * Builds the context-menu items for a video channel. Build calls Create, which passes each menu
 * key to addMenuItemIfAvailable; that method asks IsMenuItemAvailable (a linked video source plus
 * a per-key check) and runs the matching creator only when the key passes. Build then gives items
 * a sort index from GetMenuItemsOrder and sorts them. Several creators attach child items tagged
 * with the object each child stands for, such as a filter, an angle, a microphone, a text source
 * or an aspect ratio. Detector tracking and search patterns instead get a checkable popup with a
 * show-all row, whose handlers keep that row consistent with the other rows and push each change
 * to the channel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using static Norvivio.Bl.Layout.VideoParameters.Types;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Menu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.GraphicControls.Timeline;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ContextMenuProcessor.Menu
{
    internal class BaseMenuItemsBuilder : IMenuItemsBuilder
    {
        /// <summary>
        /// Item keys let creators, the availability switch and the sort order refer to the same
        /// entry, and let code that handles a chosen item tell entries apart. The SUB_ keys mark
        /// children of a parent entry. Each child takes its own key and its own Tag.
        /// </summary>
        public const string DETECTOR_TRACKING_ITEM_KEY = "detectorTrackingItem";
        public const string SEARCH_PATTERN_ITEM_KEY = "searchPatternItem";
        public const string DETECTOR_MASKING_ITEM_KEY = "detectorMaskingItem";
        public const string AUTO_TRACKING_ITEM_KEY = "autoTrackingItem";
        public const string FREEZE_MENU_ITEM_KEY = "FreezeMenuItem";
        public const string DIGITAL_ZOOM_MENU_ITEM_KEY = "DigitalZoomMenuItem";
        public const string ARM_MENU_ITEM_KEY = "ArmMenuItem";
        public const string ARM_PRIVATE_MENU_ITEM_KEY = "ArmPrivateMenuItem";
        public const string ARM_FOR_TIME_MENU_ITEM_KEY = "ArmForTimeMenuItem";
        public const string SUB_ARM_FOR_TIME_MENU_ITEM_KEY = "SubArmForTimeMenuItem";
        public const string OVERLAY_TEXT_MENU_ITEM_KEY = "OverlayTextMenuItem";
        public const string PANOMORPH_VIEW_TYPE_KEY = "PanomorphViewTypeItem";
        private const string ASPECT_RATIO_MENU_ITEM = "AspectRatioMenuItem";
        public const string SUB_ASPECT_RATIO_MENU_ITEM = "SubAspectRatioMenuItem";
        protected const string VISUALIZATION_MENU_ITEM_KEY = "VisualizationMenuItem";
        public const string SUB_VISUALIZATION_MENU_ITEM_KEY = "SubVisualizationMenuItem";
        public const string ROTATE_MENU_ITEM_KEY = "RotateMenuItem";
        protected const string TEXT_SOURCE_MENU_ITEM_KEY = "TextSourceMenuItem";
        public const string SUB_TEXT_SOURCE_MENU_ITEM_KEY = "SubTextSourceMenuItem";
        protected const string MICROPHONE_SELECTION_MENU_ITEM_KEY = "MicrophoneSelectionMenuItem";
        public const string SUB_MICROPHONE_SELECTION_MENU_ITEM_KEY = "SubMicrophoneSelectionMenuItem";
        public const string ADD_TO_MAP_ITEM_KEY = "AddToMapItemKey";
        public const string FREE_CELL_MENU_ITEM_KEY = "FreeCellMenuItem";
        /// <summary>
        /// The first slot takes a microphone display name and the second the localized "on" marker,
        /// separated by one space.
        /// </summary>
        private const string MENU_ITEM_NAME_FORMAT_FOR_ACTIVE_MICROPHONE = "{0} {1}";

        /// <summary>
        /// Default sort order used by setSortIndexFor: the first key gets index 1, the next gets 2,
        /// and so on. Detector tracking, detector masking, auto tracking and search patterns are
        /// absent here, so Create builds them only when an override of GetMenuItemsOrder lists
        /// their keys. Panomorph and aspect ratio items are built regardless of this list but get
        /// no index from it.
        /// </summary>
        private static readonly IEnumerable<string> _menuItemsOrder = new[]
        {
            DIGITAL_ZOOM_MENU_ITEM_KEY,
            MICROPHONE_SELECTION_MENU_ITEM_KEY,
            VISUALIZATION_MENU_ITEM_KEY,            
            ADD_TO_MAP_ITEM_KEY,            
            TEXT_SOURCE_MENU_ITEM_KEY,
            OVERLAY_TEXT_MENU_ITEM_KEY,
        };

		/// <summary>
		/// Resolved once through the service locator in the constructor; in this class it is read
		/// only by the add-to-map availability check.
		/// </summary>
		private readonly BusinessLayer.Contracts.IBusinessLayerProvider _blProvider;

        private ILogger Log => global::DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        public BaseMenuItemsBuilder(IVideoChannel videoChannel)
        {
            // The channel must be non-null, and so must its ControlsFactory. Every creator below
            // depends on both.
            Channel = Guard.ArgumentNotNull(videoChannel, nameof(videoChannel));
            ControlsFactory = Guard.ArgumentNotNull(Channel.ControlsFactory, nameof(ControlsFactory));
	        _blProvider = ServiceLocator.GetInstance<BusinessLayer.Contracts.IBusinessLayerProvider>();
        }

        protected IGraphicControlsFactory ControlsFactory { get; }
        protected IVideoChannel Channel { get; }

        /// <summary>
        /// True when at least one component reports IsActivated. An empty sequence gives false, and
        /// a null sequence makes Enumerable.Any throw ArgumentNullException.
        /// </summary>
        protected static bool HasActivatedComponent<T>(IEnumerable<T> components) where T: class, IActivatedComponent
        {
            return components.Any(t => t.IsActivated);
        }

        /// <summary>
        /// Items are created first and ordered afterwards, so Create can add them in any order. The
        /// returned sequence is the same list, sorted in place.
        /// </summary>
        public IEnumerable<IMenuItem> Build()
        {
            List<IMenuItem> menuItems = Create().ToList();
            return reorderMenuItems(menuItems);
        }

        /// <summary>
        /// Each key goes through addMenuItemIfAvailable, so an item is added only when its
        /// availability check passes and its creator returns non-null. The detector and
        /// search-pattern keys are also gated on GetMenuItemsOrder, which means a subclass enables
        /// them by listing their keys in its order.
        /// </summary>
        protected virtual IEnumerable<IMenuItem> Create()
        {
            List<IMenuItem> retVal = new List<IMenuItem>();
            addMenuItemIfAvailable(VISUALIZATION_MENU_ITEM_KEY, createAndFillVisualizationMenuItems, retVal);
            addMenuItemIfAvailable(DIGITAL_ZOOM_MENU_ITEM_KEY, createDigitalZoomMenuItem, retVal);
            addMenuItemIfAvailable(MICROPHONE_SELECTION_MENU_ITEM_KEY, createAndFillMicrophoneMenuItem, retVal);
            if (GetMenuItemsOrder().Contains(DETECTOR_TRACKING_ITEM_KEY))
            {
                addMenuItemIfAvailable(DETECTOR_TRACKING_ITEM_KEY, createDetectorTrackingItem, retVal);
            }
            if (GetMenuItemsOrder().Contains(DETECTOR_MASKING_ITEM_KEY))
            {
                addMenuItemIfAvailable(DETECTOR_MASKING_ITEM_KEY, createDetectorMaskingItem, retVal);
            }
            if (GetMenuItemsOrder().Contains(AUTO_TRACKING_ITEM_KEY))
            {
                addMenuItemIfAvailable(AUTO_TRACKING_ITEM_KEY, createAutoTrackingItem, retVal);
            }
            addMenuItemIfAvailable(ADD_TO_MAP_ITEM_KEY, createAddToMapMenuItem, retVal);
            addMenuItemIfAvailable(TEXT_SOURCE_MENU_ITEM_KEY, createAndFillTextSourcesMenuItems, retVal);
            addMenuItemIfAvailable(PANOMORPH_VIEW_TYPE_KEY, createPanomorphMenuItem, retVal);
            addMenuItemIfAvailable(OVERLAY_TEXT_MENU_ITEM_KEY, createOverlayTextMenuItem, retVal);
            addMenuItemIfAvailable(ASPECT_RATIO_MENU_ITEM, createAspectRatioMenuItems, retVal);
            if (GetMenuItemsOrder().Contains(SEARCH_PATTERN_ITEM_KEY))
            {
                addMenuItemIfAvailable(SEARCH_PATTERN_ITEM_KEY, createSearchPatternItem, retVal);
            }
            
            return retVal;
        }

        /// <summary>
        /// Nothing is offered without a linked video source. With one, the per-key switch decides,
        /// and keys that have no case there count as available.
        /// </summary>
        protected virtual bool IsMenuItemAvailable(string menuItemKey)
        {
            return Channel.IsVideoSourceLinked && checkMenuItemAvailabilityIfVideoSourceLinked(menuItemKey);
        }

        protected virtual IEnumerable<string> GetMenuItemsOrder()
        {
            return _menuItemsOrder;
        }

        /// <summary>
        /// Maps each key from GetMenuItemsOrder to a 1-based position. Dictionary.Add throws if an
        /// override returns the same key twice. Items whose key is not in the order keep the
        /// SortIndex they already had.
        /// </summary>
        private void setSortIndexFor(IEnumerable<IMenuItem> menuItems)
        {
            Dictionary<string, int> menuItemKeys = new Dictionary<string, int>();
            int index = 1;
            foreach (string key in GetMenuItemsOrder())
            {
                menuItemKeys.Add(key, index++);
            }

            foreach (var item in menuItems)
            {
                int sortIndex;
                if (menuItemKeys.TryGetValue(item.Key, out sortIndex))
                {
                    item.SortIndex = sortIndex;
                }
            }
        }

        /// <summary>
        /// List.Sort uses the default comparison of the item type, so the final order depends on
        /// how IMenuItem instances compare. This method only sets the indexes beforehand.
        /// </summary>
        private IEnumerable<IMenuItem> reorderMenuItems(List<IMenuItem> menuItems)
        {
            setSortIndexFor(menuItems);
            menuItems.Sort();
            return menuItems;
        }

        /// <summary>
        /// The label is the view-type caption plus a space and either the perimeter or the PTZ
        /// name. Any view type other than Perimeter shows as PTZ.
        /// </summary>
        private IMenuItem createPanomorphMenuItem()
        {
            var panomorphConfiguration = Channel.View.VideoFrame.Panomorph.PanomorphSettings;
            bool isPerimeterMode = panomorphConfiguration.ViewType == PanomorphViewType.Perimeter;
            string viewTypeText = StringResources.MenuItem_PanomorphViewType + " " + (isPerimeterMode ? StringResources.Panomorph_ViewType_Perimeter : StringResources.Panomorph_ViewType_PTZ);
            return ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", PANOMORPH_VIEW_TYPE_KEY, null, viewTypeText);
        }

        /// <summary>
        /// With more than one detector data source, the menu offers a checkable submenu with one
        /// row per source. With one source, it offers a single show/hide toggle whose text follows
        /// IsShowTrackingEnabled.
        /// </summary>
        private IMenuItem createDetectorTrackingItem()
        {
            IMenuItem retVal;
            IEnumerable<string> detectorDataSources = Channel.GetDetectorDataSources();
            if (detectorDataSources.Count() > 1)
            {
                PopupMenu popupMenu = createCheckedSubMenu();
                // Detectors are flattened with Traverse so that nested detectors can be matched by
                // Name. Each data source name must match some detector, or First throws
                // InvalidOperationException.
                List<IDetector> cameraDetectors = Channel.Camera.Camera.Detectors.Traverse().ToList();
                bool allItemIsChecked = true;
                foreach (var source in detectorDataSources.OrderBy(s => cameraDetectors.First(d => d.Name == s).DisplayName))
                {
	                ListItem detectorPopupMenuItem = addPopupMenuItem(popupMenu, cameraDetectors.First(d => d.Name == source).DisplayName, source);
                    // While the show-all key is enabled on the channel, every source is switched
                    // on before its row state is read, so all rows open checked.
                    if (Channel.GetShowTrackEnabled("ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]"))
                    {
                        Channel.SetShowTrackEnabled(source, true);
                    }
                    detectorPopupMenuItem.IsSelected = Channel.GetShowTrackEnabled(source);

                    if (!detectorPopupMenuItem.IsSelected)
                    {
                        allItemIsChecked = false;
                    }
                    detectorPopupMenuItem.CheckedChanged += vmdaSourceItem_CheckedChanged;
                }
                // The show-all row goes in at position 0, after the per-source rows exist, so that
                // it starts checked exactly when every source row is checked. It shares the
                // per-source handler, which tells it apart by its Data.
                ListItem allShotsPopupItem = popupMenu.Items.Insert(0, StringResources.MenuItem_ShowAll, "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]");
                allShotsPopupItem.IsSelected = allItemIsChecked;
                allShotsPopupItem.CheckedChanged += vmdaSourceItem_CheckedChanged;
                var vmdaMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", DETECTOR_TRACKING_ITEM_KEY, null, StringResources.MenuItem_DetectorData);
                vmdaMenuItem.Tag = DETECTOR_TRACKING_ITEM_KEY;
                vmdaMenuItem.AddSubMenu(popupMenu);
                retVal = vmdaMenuItem;
            }
            else
            {
                retVal = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", DETECTOR_TRACKING_ITEM_KEY, null,
                    Channel.IsShowTrackingEnabled ? StringResources.MenuItem_DetectorDataHide : StringResources.MenuItem_DetectorDataShow);
                retVal.Tag = DETECTOR_TRACKING_ITEM_KEY;
            }
            return retVal;
        }

        private ListItem addPopupMenuItem(PopupMenu popupMenu, string text, object data)
        {
            // Long names are shortened for the row title. When shortening changed the text, the
            // full name goes into the tooltip so it can still be read.
            string title = ToolTipManager.GetLimitedTitle(text);
            ListItem item = popupMenu.Items.Add(title, data);
            item.ToolTipInfo.Title = title;
            if (title != text)
			{
				item.ToolTipInfo.Text = ToolTipManager.GetLimitedTooltipText(new[] { text });
            }
            return item;
        }

        /// <summary>
        /// With no search patterns this returns null, and addMenuItemIfAvailable then leaves the
        /// item out. Rows are ordered by query name and carry the query Id as their data.
        /// </summary>
        private IMenuItem createSearchPatternItem()
        {
            IQuery[] queries = Channel.GetSearchPatterns().ToArray();
            if (queries.Length == 0)
            {
                return null;
            }
            PopupMenu popupMenu = createCheckedSubMenu();
            bool allItemIsChecked = true;
            foreach (var query in queries.OrderBy(v => v.Name))
            {
                ListItem popupMenuItem = addPopupMenuItem(popupMenu, query.Name, query.Id);
                popupMenuItem.IsSelected = Channel.GetSearchPatternEnabled(query.Id);
                if (!popupMenuItem.IsSelected)
                {
                    allItemIsChecked = false;
                }
                popupMenuItem.CheckedChanged += searchPatternItem_CheckedChanged;
            }
            // As in the detector submenu, the show-all row is inserted at the top and starts
            // checked only when every pattern row is checked.
            ListItem allShotsPopupItem = popupMenu.Items.Insert(0, StringResources.MenuItem_ShowAll, "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]");
            allShotsPopupItem.IsSelected = allItemIsChecked;
            allShotsPopupItem.CheckedChanged += searchPatternItem_CheckedChanged;
            var searchPatternMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SEARCH_PATTERN_ITEM_KEY, null, StringResources.MenuItem_SearchPatterns);
            searchPatternMenuItem.Tag = SEARCH_PATTERN_ITEM_KEY;
            searchPatternMenuItem.AddSubMenu(popupMenu);
            return searchPatternMenuItem;
        }

        /// <summary>
        /// Shared popup setup for both checkable submenus: the width is capped at 450 while the
        /// existing maximum height is kept. The item constructor makes every row a CheckListItem
        /// with a fixed height of 40.
        /// </summary>
        private PopupMenu createCheckedSubMenu()
        {
            var popupMenu = new PopupMenu();
            popupMenu.AutoSize = true;
            popupMenu.MaximumSize =
                new Size(
                    450, popupMenu.MaximumSize.Height);
            popupMenu.Items.BackgroundImage = null;
            popupMenu.Items.ShouldScrollSelection = false;
            popupMenu.SetItemConstructor(o =>
            {
                var checkedMenuItem = new CheckListItem(true);
                checkedMenuItem.Panel.SetBackgroundImage("Menu.MenuItem3", true);
                checkedMenuItem.Panel.FixedSize = new Size(0, 40);
                return checkedMenuItem;
            });
            return popupMenu;
        }

        /// <summary>
        /// Runs when a row in the detector submenu is toggled. It acts only when the sender is a
        /// CheckListItem whose Data is a string, then splits the sibling rows into the show-all row
        /// and the per-source rows.
        /// </summary>
        private void vmdaSourceItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender is CheckListItem item) || !(item.Data is string)) return;
	        string tracker = (string)item.Data;

            List<CheckListItem> vmdaSourceItems = new List<CheckListItem>();
            CheckListItem allItem = null;

            item.Parent.Controls.ForEach(childItem =>
            {
                if (childItem is CheckListItem childCheckItem)
                {
                    if ((childCheckItem.Data as string) == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]")
                    {
                        allItem = childCheckItem;
                    }
                    else
                    {
                        vmdaSourceItems.Add(childCheckItem);
                    }
                }
            });

            // Toggling show-all copies its state to every source row without re-raising this
            // handler, then sends only the show-all key to the channel.
            if (tracker == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]")
            {
                vmdaSourceItems.ForEach(childCheckItem => setIsChecked(childCheckItem, vmdaSourceItem_CheckedChanged, 
                    item.IsSelected));
                Channel.SetShowTracksEnabled(new[] {tracker}, item.IsSelected);
            }
            else
            {
                var checkItemIsSelected = item.IsSelected;
                // Example with sources A, B and C all checked: unchecking B makes this false while
                // show-all is still checked, so show-all is unchecked silently and the channel
                // gets show-all off and B off. Checking B again makes this true, so show-all is
                // re-checked and the channel gets show-all on.
                var allItemIsChecked = vmdaSourceItems.All(childCheckItem => childCheckItem.IsSelected);

                if (allItem != null && allItemIsChecked != allItem.IsSelected)
                {
                    setIsChecked(allItem, vmdaSourceItem_CheckedChanged, allItemIsChecked);

                    if (checkItemIsSelected)
                    {
                        Channel.SetShowTracksEnabled(new[] { "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]" }, true);
                    }
                    else
                    {
                        Channel.SetShowTrackEnabled("ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]", false);
                        Channel.SetShowTracksEnabled(new[] { tracker }, false);
                    }
                }
                else
                {
                    // When the show-all row already matches, only the toggled source changes on
                    // the channel.
                    Channel.SetShowTracksEnabled(new[] { tracker }, checkItemIsSelected);
                }
            }
        }

        /// <summary>
        /// Mirrors vmdaSourceItem_CheckedChanged for search-pattern rows, calling the channel's
        /// search-pattern setters instead of the track setters. Rows whose Data is not a string are
        /// ignored.
        /// </summary>
        private void searchPatternItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender is CheckListItem item) || !(item.Data is string)) return;
	        string pattern = (string)item.Data;

            List<CheckListItem> patternItems = new List<CheckListItem>();
            CheckListItem allItem = null;

            item.Parent.Controls.ForEach(childItem =>
            {
                if (childItem is CheckListItem childCheckItem)
                {
                    if ((childCheckItem.Data as string) == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]")
                    {
                        allItem = childCheckItem;
                    }
                    else
                    {
                        patternItems.Add(childCheckItem);
                    }
                }
            });

            // Toggling show-all copies its state to every pattern row without re-raising this
            // handler, and sends only the show-all key to the channel.
            if (pattern == "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]")
            {
                patternItems.ForEach(childItem => setIsChecked(childItem, searchPatternItem_CheckedChanged, item.IsSelected));
                Channel.SetSearchPatternsEnabled(new[] {pattern}, item.IsSelected);
            }
            else
            {
                bool checkItemIsSelected = item.IsSelected;
                // The show-all row is brought in line only when the all-checked state of the
                // pattern rows differs from it. Otherwise the toggled pattern alone is sent to the
                // channel.
                var allItemIsChecked = patternItems.All(childCheckItem => childCheckItem.IsSelected);

                if (allItem != null && allItemIsChecked != allItem.IsSelected)
                {
                    setIsChecked(allItem, searchPatternItem_CheckedChanged, allItemIsChecked);

                    if (checkItemIsSelected)
                    {
                        Channel.SetSearchPatternsEnabled(new[] { "ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]" }, true);
                    }
                    else
                    {
                        Channel.SetSearchPatternEnabled("ALL[F961063C-F12D-4637-95AF-DE2DD60994C9]", false);
                        Channel.SetSearchPatternsEnabled(new[] { pattern }, false);
                    }
                }
                else
                {
                    Channel.SetSearchPatternsEnabled(new[] { pattern }, checkItemIsSelected);
                }
            }
        }

        /// <summary>
        /// The handler is detached while IsSelected changes and attached again afterwards, so a
        /// programmatic change does not re-enter the handler. The handlers above rely on this when
        /// they update sibling rows.
        /// </summary>
        private void setIsChecked(CheckListItem checkItem, EventHandler checkedChanged, bool isChecked)
        {
            checkItem.CheckedChanged -= checkedChanged;

            checkItem.IsSelected = isChecked;

            checkItem.CheckedChanged += checkedChanged;
        }

        private IMenuItem createDetectorMaskingItem()
        {
            return ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", DETECTOR_MASKING_ITEM_KEY, null, textForDetectorMaskingMenuItem());
        }

        /// <summary>
        /// The label offers the opposite of the current state: "off" while overlay text is enabled,
        /// "on" otherwise.
        /// </summary>
        private IMenuItem createOverlayTextMenuItem()
        {
            return ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", OVERLAY_TEXT_MENU_ITEM_KEY, null,
                Channel.IsOverlayTextEnabled ?
                StringResources.MenuItem_OverlayTextOff :
                StringResources.MenuItem_OverlayTextOn);
        }

        private IMenuItem createAutoTrackingItem()
        {
            return ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", AUTO_TRACKING_ITEM_KEY, null, textForAutoTrackingMenuItem());
        }

        private bool isDetectorMaskingExist()
        {
            return Channel.Camera.HasAnyAvailableDetectorMaskingSource();
        }

        /// <summary>
        /// Always has the same label; whether the item appears at all is decided by
        /// checkAddingToMapAvailability.
        /// </summary>
        private IMenuItem createAddToMapMenuItem()
        {
            return ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", ADD_TO_MAP_ITEM_KEY, null, StringResources.MenuItem_AddToMap);
        }

        private IMenuItem createDigitalZoomMenuItem()
        {
            return ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", DIGITAL_ZOOM_MENU_ITEM_KEY, null, textForDigitalZoomMenuItem());
        }

        /// <summary>
        /// Children are only the enabled text sources, sorted with FriendlyNamedComponentComparer.
        /// Each child is tagged with its ITextSource.
        /// </summary>
        private IMenuItem createAndFillTextSourcesMenuItems()
        {
            IMenuItem textSourceMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", TEXT_SOURCE_MENU_ITEM_KEY, null, StringResources.TextEventSources_GroupMenuItem);
            foreach (ITextSource textSource in Channel.TextSources.Where(o => o.Enabled).OrderBy(o => (IFriendlyNamedComponent)o, new FriendlyNamedComponentComparer()))
            {
                IMenuItem subTextSourceMenuItem = Channel.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SUB_TEXT_SOURCE_MENU_ITEM_KEY, textSourceMenuItem, getNameForTextSource(textSource));
                subTextSourceMenuItem.Tag = textSource;
                textSourceMenuItem.AddChild(subTextSourceMenuItem);
            }
            return textSourceMenuItem;
        }

        /// <summary>
        /// A visible source gets the shared "on" marker appended after a space, for example "&lt;id
        /// and name&gt; &lt;on marker&gt;".
        /// </summary>
        private string getNameForTextSource(ITextSource textSource)
        {
            string changedName = textSource.DisplayIdWithName;
            if (Channel.IsTextSourceVisible(textSource))
            {
                changedName += " " + StringResources.MenuItem_FilterOn;
            }

            return changedName;
        }

        private IMenuItem createAndFillVisualizationMenuItems()
        {
            IMenuItem visualizationMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", VISUALIZATION_MENU_ITEM_KEY, null, StringResources.MenuItem_Visualization);
            fillVisualizationMenu(visualizationMenuItem);
            return visualizationMenuItem;
        }

        /// <summary>
        /// One child per EAspectRatioType value, in the order Enum.GetValues returns them, each
        /// tagged with its enum value. The active ratio gets the "on" marker appended.
        /// </summary>
        private IMenuItem createAspectRatioMenuItems()
        {
            var aspectRatioMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", ASPECT_RATIO_MENU_ITEM, null, StringResources.MenuItem_AspectRatio);
            var activeAspectRatio = Channel.View.VideoFrame.DrawingArea.AspectRatioType;
            foreach (EAspectRatioType aspectRatio in Enum.GetValues(typeof(EAspectRatioType)))
            {
                var subAspectRatioMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SUB_ASPECT_RATIO_MENU_ITEM, aspectRatioMenuItem, aspectRatio.GetLocalizedText());
                subAspectRatioMenuItem.Tag = aspectRatio;
                if (activeAspectRatio == aspectRatio)
                {
                    subAspectRatioMenuItem.Text = subAspectRatioMenuItem.Text + " " + StringResources.MenuItem_FilterOn;
                }

                aspectRatioMenuItem.AddChild(subAspectRatioMenuItem);
            }
            return aspectRatioMenuItem;
        }

        /// <summary>
        /// Clears the parent first, so refilling does not duplicate children. Filter entries come
        /// first, tagged with the filter, and the active filter is marked. The four rotation
        /// entries follow, tagged with the angle as an int.
        /// </summary>
        private void fillVisualizationMenu(IMenuItem parentItem)
        {
            parentItem.Clear();
            foreach (IVideoFilter filter in Channel.AvailableFilterList)
            {
                IMenuItem item = Channel.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SUB_VISUALIZATION_MENU_ITEM_KEY, parentItem, filter.ShortName);
                if (Channel.VisualizationFilter == filter)
                {
                    item.Text = getNameForActiveVideoFilter(filter);
                }
                item.Tag = filter;
                parentItem.AddChild(item);
            }

            List<int> angleList = new List<int>();
            angleList.Add(0);
            angleList.Add(90);
            angleList.Add(180);
            angleList.Add(270);
            // Angle 0 uses the no-rotation text. Other angles are formatted into the rotate text;
            // for example, with RotationAngle 90, the 90 entry reads as the formatted rotate text
            // followed by the "on" marker.
            foreach (int angle in angleList)
            {
                IMenuItem item = Channel.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", ROTATE_MENU_ITEM_KEY, parentItem, getNameForRotateAngle(angle, angle == Channel.RotationAngle));
                item.Tag = angle;
                parentItem.AddChild(item);
            }
        }

        private static string getNameForRotateAngle(int angle, bool selected) {
            string retVal = angle > 0 ? string.Format(StringResources.MenuItem_Rotate, angle) : StringResources.MenuItem_NoRotate;
            if (selected) {
                retVal = retVal + " " + StringResources.MenuItem_FilterOn;
            }

            return retVal;
        }

        private IMenuItem createAndFillMicrophoneMenuItem()
        {
            IMenuItem microphoneMenuItem = ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", MICROPHONE_SELECTION_MENU_ITEM_KEY, null, StringResources.MenuItem_Sounds);
            fillMicrophoneSelectionMenu(microphoneMenuItem);
            return microphoneMenuItem;
        }

        /// <summary>
        /// When the camera adapter has no camera, the parent is left with no children. Otherwise
        /// only microphones that pass IsMicDisplayed are listed, each tagged with its IMicrophone.
        /// </summary>
        private void fillMicrophoneSelectionMenu(IMenuItem parentItem)
        {
            parentItem.Clear();
            if (Channel.Camera.Camera == null)
            {
                return;
            }

            foreach (var mic in Channel.SoundController.AvailableMicrophoneList)
            {
                if (!IsMicDisplayed(mic)) continue;

                string displayText = getMicrophoneMenuItemText(mic);
                var item = Channel.ControlsFactory.CreateMenuItem("54806B93-32FA-4873-9C7C-A63FFF475D30", SUB_MICROPHONE_SELECTION_MENU_ITEM_KEY, parentItem, displayText);
                parentItem.AddChild(item);
                item.Tag = mic;
            }
        }

        /// <summary>
        /// By default only activated microphones are shown. Both the submenu and
        /// checkAudioAvailability use this filter, so an override changes both of them.
        /// </summary>
        protected virtual bool IsMicDisplayed(IMicrophone mic) {
            return mic.IsActivated;
        }

        /// <summary>
        /// A creator that returns null adds nothing. This is how createSearchPatternItem drops its
        /// item when there are no patterns.
        /// </summary>
        private void addMenuItemIfAvailable(string menuItemKey, Func<IMenuItem> itemCreator, List<IMenuItem> menuItems)
        {
            if (!IsMenuItemAvailable(menuItemKey))
            {
                return;
            }

            IMenuItem item = itemCreator();
            if (item != null)
            {
                menuItems.Add(item);
            }
        }

        private static string getNameForActiveVideoFilter(IVideoFilter filter) {
            return filter.ShortName + " " + StringResources.MenuItem_FilterOn;
        }

        /// <summary>
        /// The current microphone is labelled "&lt;display name&gt; &lt;microphone-on text&gt;"
        /// through MENU_ITEM_NAME_FORMAT_FOR_ACTIVE_MICROPHONE. Every other microphone shows its
        /// display name only.
        /// </summary>
        private string getMicrophoneMenuItemText(IMicrophone microphone)
        {
            string retVal = Channel.NamingService.GetDisplayName(microphone);
            if (Channel.SoundController.CurrentMicrophone == microphone)
            {
                retVal = string.Format(MENU_ITEM_NAME_FORMAT_FOR_ACTIVE_MICROPHONE, retVal, StringResources.MenuItem_MicrophoneOn);
            }
            return retVal;
        }

        /// <summary>
        /// Per-key availability, used only once a video source is linked. Keys with no case here,
        /// such as the aspect-ratio key, are always available.
        /// </summary>
        private bool checkMenuItemAvailabilityIfVideoSourceLinked(string menuItemKey)
        {
            switch (menuItemKey)
            {
                case DIGITAL_ZOOM_MENU_ITEM_KEY:
                    return checkDigitalZoomAvailability();
                case MICROPHONE_SELECTION_MENU_ITEM_KEY:
                    return checkAudioAvailability();
                case VISUALIZATION_MENU_ITEM_KEY:
                    return checkVisualizationAvailability();
                case FREEZE_MENU_ITEM_KEY:
                    return checkFreezeAvailability();
                case DETECTOR_TRACKING_ITEM_KEY:
                    return checkTrackingAvailability();
                case DETECTOR_MASKING_ITEM_KEY:
                    return checkMaskingAvailability();
                case AUTO_TRACKING_ITEM_KEY:
                    return checkAutoTrackingAvailability();
                case ADD_TO_MAP_ITEM_KEY:
                    return checkAddingToMapAvailability();
                case TEXT_SOURCE_MENU_ITEM_KEY:
                    return checkTextSourceAvailability();
                case PANOMORPH_VIEW_TYPE_KEY:
                    return checkPanomorphViewType();
                case SEARCH_PATTERN_ITEM_KEY:
                    return checkSearchPatterAvailability();
                default:
                    return true;
            }
        }

        /// <summary>
        /// Availability reads the camera's panomorph settings. A missing configuration counts as
        /// off.
        /// </summary>
        private bool checkPanomorphViewType()
        {
            var panomorphConfiguration = Channel.Camera.PanomorphSettings;
            return panomorphConfiguration != null && panomorphConfiguration.IsPanomorphOn;
        }

        private bool checkSearchPatterAvailability()
        {
            return Channel.GetSearchPatterns().Any();
        }

        private bool checkTextSourceAvailability()
        {
            // Requires both the ShowCustomText feature permission for the main domain and at least
            // one enabled text source, which keeps the submenu from appearing empty.
            return (SecurityPermissionChecker.CheckFeatureAccessForMainDomain(EFeatureAccess.ShowCustomText) && Channel.TextSources.Any(o => o.Enabled));
        }

        private bool checkAudioAvailability()
        {
            // Needs more than one displayed microphone. With exactly one, there is nothing to
            // choose, so the Sounds item is hidden.
            return Channel.SoundController.AvailableMicrophoneList.Where(IsMicDisplayed).Count() > 1;
        }

        private bool checkVisualizationAvailability()
        {
            return Channel.CheckControlAccess(VideoChannelControlAccess.Visualization);
        }

        private bool checkFreezeAvailability()
        {
            return Channel.IsContentReceived && Channel.IsMonitoringState();
        }

        private bool checkDigitalZoomAvailability()
        {
            // Requires image-manipulation access, received content, and a view where IsAnyAround
            // is false.
            return Channel.CheckControlAccess(VideoChannelControlAccess.Image_Manipulation) && Channel.IsContentReceived && !Channel.View.IsAnyAround;
        }

        private bool checkTrackingAvailability()
        {
            // Needs at least one detector data source, and none of the tracking items are offered
            // in time-compressor mode.
            return !Channel.GetDetectorDataSources().IsNullOrEmpty() && !Channel.VideoData.TimeCompressorMode;
        }

        private bool checkMaskingAvailability()
        {
            return isDetectorMaskingExist() && !Channel.VideoData.TimeCompressorMode;
        }

        private bool checkAutoTrackingAvailability()
        {
            // Auto tracking builds on the detector-tracking conditions and adds the channel's own
            // IsAutoTrackingAvailable flag.
            return (checkTrackingAvailability() && Channel.IsAutoTrackingAvailable);
        }

        private bool checkAddingToMapAvailability()
        {
	        // All four conditions must hold: map edit mode, a visible map, a camera on the
	        // adapter, and the camera name absent from the cameras already allocated on the map. A
	        // camera already placed therefore cannot be added a second time.
	        return _blProvider.MapManager.IsEditMode
				&& Channel.IsMapVisible
				&& Channel.Camera.Camera != null
				&& !Channel.AllocatedOnMapCameraAdapterList.Contains(Channel.Camera.Name);
        }

        /// <summary>
        /// The label offers the opposite of the current state: "show" while the digital zoom
        /// element is hidden, "hide" while it is visible.
        /// </summary>
        private string textForDigitalZoomMenuItem()
        {
            return !Channel.View.Elements.View.DigitalZoom.IsVisible
                ? StringResources.MenuItem_DigitalZoomShow
                : StringResources.MenuItem_DigitalZoomHide;
        }

        private string textForDetectorMaskingMenuItem()
        {
            return Channel.IsShowMaskingEnabled
                ? StringResources.MenuItem_DetectorMaskHide
                : StringResources.MenuItem_DetectorMaskShow;
        }

        private string textForAutoTrackingMenuItem()
        {
            return Channel.IsAutoTrackingEnabled
                ? StringResources.MenuItem_AutoTrackingDisable
                : StringResources.MenuItem_AutoTrackingEnable;
        }

    }
}
