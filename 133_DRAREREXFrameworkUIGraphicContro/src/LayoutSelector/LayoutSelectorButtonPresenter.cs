/*
 * Builds and drives the layout drop-down menu and the top-panel mode buttons, and turns clicks on
 * them into presenter events for an owning controller. The constructor creates every menu item
 * once through the controls factory and wires the externally supplied buttons and the resolution
 * panel. The owner then calls SetMenuState, which caches the layout manager and a set of mode
 * flags; updateItemsVisibility and updateLayoutSelectorState derive item visibility, captions and
 * toggle state from those cached fields. Slideshow entries are rebuilt from the layout manager, or
 * from SlideShowLayouts in delete mode, and are kept index-aligned with that list. A hot-key
 * subscription made in the constructor is removed in Dispose.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ResolutionSelectionPanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.UI.GraphicControls.DropDownMenu;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.LayoutSelector
{
    public partial class LayoutSelectorButtonPresenter : ILayoutSelectorButtonPresenter, IDisposable
    {
        /// <summary>
        /// Skin identifiers handed to the controls factory to choose the look of each created
        /// control. The LAYOUT_CONTROL_* grid values are paired with standard layout ids in
        /// createStandardLayoutDropDownItem and createSecondLayoutDropDownItem, and each is used as
        /// an opaque key.
        /// </summary>
        public const string DROPDOWN_BUTTON_SKIN_ID = "{F89EF3E8-44BB-4674-9379-730A3A0E1B1A}";
        public const string LAYOUT_MENU_ITEM_SKIN_ID = "{A4654989-2CA8-41b2-865D-9D153DAE72AD}";
        public const string LAYOUT_THIN_MENU_ITEM_SKIN_ID = "{662430F3-E7CE-45D2-9A22-3A8B808781D9}";
        public const string LAYOUT_MENU_ITEM_TEXT_SKIN_ID = "{13445D02-97CA-49F8-902F-D270DBA9114E}";
        public const string LAYOUT_THIN_MENU_ITEM_TEXT_SKIN_ID = "{513E5F54-2CF6-4928-9BB8-035005F44102}";
        public const string LAYOUT_CHOICE_MENU_ITEM_SKIN_ID = "{FAFE51C3-09E5-49f5-9737-05E9B29DF56F}";
        public const string LAYOUT_CONTROL_SKIN_ID = "{2F35CC67-F2B7-45de-A66C-D9C3E593F482}";
        public const string LAYOUT_CONTROL_FAVORITE_SKIN_ID = "{6CBCB734-0C4D-43E5-945C-15EDF3D75CD8}";
        public const string LAYOUT_CONTROL_ALARM_SKIN_ID = "{171F86EC-D1BA-43E2-B1F6-59D6C56D75D7}";
        public const string LAYOUT_CONTROL_DYNAMIC_SKIN_ID = "{EB1CF103-AB43-4DA5-A51A-B6C81A19929C}";
        public const string LAYOUT_MENU_SKIN_ID = "{52CE4E76-E4CD-4fd0-B3D5-04ACB535706A}";
        public const string LAYOUT_CONTROL_1x1_SKIN_ID = "{9221F2B1-20A1-493a-9382-7102348F6345}";
        public const string LAYOUT_CONTROL_4x4_SKIN_ID = "{4A38D357-4145-45fb-BBF2-C7F92697C5E9}";
        public const string LAYOUT_CONTROL_9x9_SKIN_ID = "{9D8DE4DF-5E5D-410e-8A39-5A4FE89AA3B7}";
        public const string LAYOUT_CONTROL_16x16_SKIN_ID = "{427AEDE0-1C25-4900-A311-08247AFE817E}";
        public const string LAYOUT_CONTROL_25x25_SKIN_ID = "{757BA632-E949-42ab-9F47-6F4268F1CA80}";
        public const string LAYOUT_CONTROL_36_SKIN_ID = "{2DED713B-0316-467D-9491-92EEC9755F7A}";
        public const string LAYOUT_CONTROL_49_SKIN_ID = "{2895010B-A2BE-4E35-A90C-43E7D40FF613}";
        public const string LAYOUT_CONTROL_8x8_SKIN_ID = "{33CD79DF-83BE-4B89-BB90-F45A849827A3}";

        private readonly IGraphicControlsFactory _controlsFactory;

        /// <summary>
        /// One menu item per slideshow, in the same order as the slideshow list it was built from.
        /// Its index is the slideshow index reported by LayoutPagingSwitched and used by
        /// SetLayoutPagingStatus. dropDownMenuItem_DeleteItemClicked also uses it to remove the
        /// matching SlideShowLayouts entry, so the two lists must stay parallel.
        /// </summary>
        private readonly List<IMenuItem> _layoutPagingItem = new List<IMenuItem>();
        /// <summary>
        /// Grid toggle buttons from all four layout-choice rows, collected in creation order:
        /// template rows first, then standard rows. Because of that order, a First lookup by layout
        /// guid in updateLayoutSelectorState finds the template-row button. The alarm, favorite and
        /// dynamic buttons of the standard second row are not collected here.
        /// </summary>
        private readonly List<ISimpleButton> _layoutButtons = new List<ISimpleButton>();
        /// <summary>
        /// True when there is at least one stored layout, or when any of the alarm, favorite or
        /// dynamic layouts is enabled. For example, with zero stored layouts and the favorite
        /// layout enabled, it is still true, so the delete and auto-zoom items can appear.
        /// </summary>
        private bool _isAnyLayoutExist;

        private bool _isMoreThanOneLayoutExist;
        /// <summary>
        /// Once set, further Dispose calls return immediately and SetMenuState ignores new state.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Only stored here; the delete-map item picks it up the next time updateItemsVisibility
        /// runs, which happens through SetMenuState.
        /// </summary>
        private bool _isDeleteMapItemVisible;
        private bool _isLayoutEditing;
        private bool _isMapEditing;
        private bool _isChangingLayoutsAllowed;
        private bool _isShareLayoutAllowed;
        private bool _isEditingMapAllowed;
        private bool _isEditingAllowed;
        private bool _isDeleteMode;
        private bool _isDefaultLayoutSelected;
        private bool _canUseDefaultLayout;

        /// <summary>
        /// Owns the drop-down menu that every item below is added to. Dispose disposes it together
        /// with that menu.
        /// </summary>
        private IDropDownButton _dropDownButton;
        private IMenuItem _createLayoutCopyItem;
        private IMenuItem _deleteReorderLayoutsItem;
        private IMenuItem _editModeItem;
        private IMenuItem _isForAlarmItem;
        private IMenuItem _isAlarmModeItem;
        private IMenuItem _isFreeAllCellsItem;
        private IMenuItem _createLayoutPagingItem;
        private IMenuItem _setAsDefaultItem;
        private IMenuItem _removeDefaultItem;
        private IMenuItem _createMapItem;
        private IMenuItem _broadcastingItem;
        private IMenuItem _fitScreenItem;
        private IMenuItem _deleteMapItem;
        private IMenuItem _standardLayoutsItem;
        private IMenuItem _standard2LayoutsItem;
        private IMenuItem _templateLayoutsItem;
        private IMenuItem _template2LayoutsItem;
        private IMenuItem _autoZoomItem;
        private IMenuItem _shareLayoutsItem;
        private IMenuItem _createNewLayoutsItem;
        private IMenuItem _createTemplateLayoutsItem;
        private IMenuItem _streamQualityItem;
        /// <summary>
        /// Index of the running slideshow, or -1 when none is running. It is set to -1 at the end
        /// of createLayoutMenu and changed by SetLayoutPagingStatus. It selects the Stop caption
        /// instead of the Start caption for that slideshow's item.
        /// </summary>
        private int _nLayoutPagingActive;

        private ILayoutManager _layoutManager;
        /// <summary>
        /// Starts at the enum's default value. UpdateLayoutSortMode changes it, and it selects the
        /// caption of the delete/reorder item.
        /// </summary>
        private LayoutSortMode _currentLayoutSortMode;

        private bool _isFavoriteLayout;
        private bool _isDynamicLayout;
        private bool _isAlarmLayout;
        private string _broadcastingText;
        /// <summary>
        /// Set by every SetMenuState call so that the next visibility pass rebuilds the slideshow
        /// items exactly once, then cleared there.
        /// </summary>
        private bool _slideShowNeedUpdate;

        /// <summary>
        /// Controls supplied by the owner. The presenter subscribes to their events and sets their
        /// check state, visibility and tooltips, but Dispose neither disposes them nor detaches
        /// from them.
        /// </summary>
        private readonly IResolutionSelectionPanel _resolutionSelectionPanel;
        private readonly ISimpleButton _modeLive;
        private readonly ITopPanelCounterIndicator _modeLiveCounter;
        private readonly ISimpleButton _modeArch;
        private readonly ITopPanelCounterIndicator _modeArchCounter;
        private readonly ISimpleButton _modeSearch;
        private readonly ISimpleButton _modeBookmarkList;
        private readonly ISimpleButton _saveButton;
        private readonly ISimpleButton _cancelButton;

        /// <summary>
        /// The search and bookmark-list buttons may be null and are null-checked wherever they are
        /// used. The other controls are dereferenced directly. allowChanging decides whether the
        /// second grid rows, both template and standard, are added to the menu; they are created
        /// either way.
        /// </summary>
        public LayoutSelectorButtonPresenter(
            IGraphicControlsFactory controlsFactory,
            ISimpleButton saveButton, ISimpleButton cancelButton,
            ISimpleButton modeLive, ITopPanelCounterIndicator modeLiveCounter,
            ISimpleButton modeArch, ITopPanelCounterIndicator modeArchCounter,
            ISimpleButton modeSearch, ISimpleButton modeBookmarkList,
            IResolutionSelectionPanel resolutionSelectionPanel,
            bool allowChanging)
        {
            _saveButton = saveButton;
            _cancelButton = cancelButton;
            _modeLive = modeLive;
            _modeLive.Click += modeLive_Click;
            _modeLiveCounter = modeLiveCounter;
            _modeArch = modeArch;
            _modeArch.Click += modeArch_Click;
            _modeArchCounter = modeArchCounter;
            _modeSearch = modeSearch;
            if (modeSearch != null)
            {
                _modeSearch.Click += modeSearch_Click;
            }
            _modeBookmarkList = modeBookmarkList;
            if (modeBookmarkList != null)
            {
                _modeBookmarkList.Click += modeBookmarkList_Click;
            }
            _resolutionSelectionPanel = resolutionSelectionPanel;

            // The factory must be present before createLayoutMenu, which creates every button,
            // menu and item through it.
            _controlsFactory = Guard.ArgumentNotNull(controlsFactory, nameof(controlsFactory));
            // Set before the menu is built because getQualityItemText appends the "on" marker to
            // the entry equal to this value. With Auto as the initial value, the Auto entry starts
            // marked.
            AlarmedLayoutCameraStreamResolution = CameraStreamResolution.Auto;
            createLayoutMenu(allowChanging);
            _saveButton.Click += saveButton_Click;
            _cancelButton.Click += cancelButton_Click;
            // The panel's three clicks each map to one fixed CameraStreamResolution value in
            // ResolutionChanged (see resLow_Click and its siblings).
            _resolutionSelectionPanel.ResolutionLowClick += resLow_Click;
            _resolutionSelectionPanel.ResolutionAutoClick += resAuto_Click;
            _resolutionSelectionPanel.ResolutionHighClick += resHigh_Click;

            // The hot-key subscription lives as long as the presenter and is removed in Dispose
            // through unsubscribeFromGlobalEvents.
            subscribeToGlobalEvents();
        }

        #region ILayoutSelectorButtonPresenter implementation

        public IDropDownButton DropDownMenuButton => _dropDownButton;

        /// <summary>
        /// Visibility of the whole layout menu button; it is read again by the open-menu hot key,
        /// which does nothing while the button is hidden.
        /// </summary>
        public bool IsButtonVisible
        {
            get => _dropDownButton.IsVisible;
            set => _dropDownButton.IsVisible = value;
        }

        /// <summary>
        /// The quality chosen in the quality submenu. Only item_Click changes it after
        /// construction, and it is shown only while the current layout is the alarm layout.
        /// </summary>
        public CameraStreamResolution AlarmedLayoutCameraStreamResolution { get; private set; }

        /// <summary>
        /// Takes effect only on the next updateItemsVisibility pass, that is, the next SetMenuState
        /// call.
        /// </summary>
        public void SetDeleteMapItemVisibility(bool isVisible)
        {
            _isDeleteMapItemVisible = isVisible;
        }

        public event EventHandler MenuShowing;

        public event EventHandler ChangeBroadcasting;

        public event EventHandler RevertChanges;

        public event EventHandler DeleteReorderLayoutsItemClicked;

        public event EventHandler CreateLayoutCopyItemClicked;

        public event EventHandler SaveChanges;

        public event DataEventHandler<CameraStreamResolution> ResolutionChanged;

        public event EventHandler CreateMapItemClicked;

        public event EventHandler EditModeItemClicked;

        public event DataEventHandler<Guid> CreateNewLayoutItemClicked;

        public event DataEventHandler<Guid> FavoriteLayoutGuidChanged;

        public event DataEventHandler<Guid> DynamicLayoutGuidChanged;

        public event DataEventHandler<Guid> AlarmLayoutGuidChanged;

        public event DataEventHandler<int> LayoutPagingSwitched;

        public event EventHandler DeleteMapItemClicked;

        public event EventHandler AutoZoomItemClicked;

        public event EventHandler FitScreenItemClicked;

        public event EventHandler IsForAlarmChanged;

        public event EventHandler IsAlarmModeChanged;

        public event EventHandler AlarmedLayoutCameraStreamResolutionChanged;

        public event EventHandler SetAsDefaultClicked;

        public event EventHandler RemoveDefaultClicked;

        public event EventHandler FreeAllCellsClicked;

        public event EventHandler ShareLayoutClicked;

        public event DataEventHandler<bool> LiveArchButtonClicked;

        public event EventHandler SearchButtonClicked;

        public event EventHandler BookmarkListButtonClicked;

        /// <summary>
        /// Main refresh entry; it must be called before the menu is used because
        /// updateItemsVisibility dereferences the cached layout manager. Editing mode is split by
        /// permission: with isEditingMode true, isChangingLayoutsAllowed false and
        /// isEditingMapAllowed true, _isLayoutEditing becomes false and _isMapEditing true, so the
        /// add-map item and the save/cancel buttons appear while the layout-editing items stay
        /// hidden.
        /// </summary>
        public void SetMenuState(ILayoutManager layoutManager, bool isEditingMode, bool isEditingAllowed,
                                 bool isChangingLayoutsAllowed, bool isShareLayoutAllowed,
                                 bool isEditingMapAllowed, bool isDeleteMode,
                                 bool broadcastingItemVisible, string broadcastingItemText,
                                 bool isDefaultLayoutSelected, bool canUseDefaultLayout)
        {
            if (_isDisposed)
            {
                return;
            }
            _layoutManager = layoutManager;
            var layouts = layoutManager.Layouts;
            // Layouts is read as an array, so Length is its count of stored layouts; the special
            // layouts count through their enabled flags.
            _isAnyLayoutExist = layouts.Length != 0 || layoutManager.IsAlarmLayoutEnabled || layoutManager.IsFavoriteLayoutEnabled || layoutManager.IsDynamicLayoutEnabled;
            // Drives slideshow item visibility: with zero or one stored layout, the slideshow
            // items are hidden.
            _isMoreThanOneLayoutExist = layouts.Length > 1;
            _isLayoutEditing = isEditingMode && isChangingLayoutsAllowed;
            _isMapEditing = isEditingMode && isEditingMapAllowed;
            _isEditingAllowed = isEditingAllowed;
            _isChangingLayoutsAllowed = isChangingLayoutsAllowed;
            _isShareLayoutAllowed = isShareLayoutAllowed;
            _isEditingMapAllowed = isEditingMapAllowed;
            _isDeleteMode = isDeleteMode;
            // Each special-layout flag is true only when both that special layout and the current
            // layout exist and their guids match; a null on either side gives false.
            _isAlarmLayout = layoutManager.AlarmLayout != null && layoutManager.CurrentLayout != null && layoutManager.AlarmLayout.LayoutGuid == layoutManager.CurrentLayout.LayoutGuid;
            _isFavoriteLayout = layoutManager.FavoriteLayout != null && layoutManager.CurrentLayout != null && layoutManager.FavoriteLayout.LayoutGuid == layoutManager.CurrentLayout.LayoutGuid;
            _isDynamicLayout = layoutManager.DynamicLayout != null && layoutManager.CurrentLayout != null && layoutManager.DynamicLayout.LayoutGuid == layoutManager.CurrentLayout.LayoutGuid;
            // Forces updateItemsVisibility to rebuild the slideshow items from the new manager
            // state.
            _slideShowNeedUpdate = true;
            _isDefaultLayoutSelected = isDefaultLayoutSelected;
            _canUseDefaultLayout = canUseDefaultLayout;

            // Visibility is recomputed first. The toggle state, broadcasting caption and alarm
            // captions are then refreshed from the same cached state. With no current layout, both
            // alarm captions fall back to their "start/on" texts.
            updateItemsVisibility();
            updateLayoutSelectorState();
            UpdateBroadcastingItem(broadcastingItemVisible, broadcastingItemText);
            UpdateForAlarmItem(layoutManager.CurrentLayout?.IsForAlarm ?? false);
            UpdateAlarmModeItem(layoutManager.CurrentLayout?.IsAlarmMode ?? false);
        }

        /// <summary>
        /// The check value passed to each mode button is the negation of that mode being active,
        /// and an active bookmark list forces false for live, archive and search. Example: live =
        /// true, arch = false, bookmarkList = false gives live SetCheck(false) and archive
        /// SetCheck(true).
        /// </summary>
        public void UpdateTopButtonsState(bool live, bool arch, bool search, bool bookmarkList, IEnumerable<IVideoChannel> channels, int archiveSwitchLimit, MonitorViewMode monitoringMode)
        {
            _modeLive.SetCheck(!live && !bookmarkList);
            _modeArch.SetCheck(!arch && !bookmarkList);
            // Like search, the bookmark button may be null, because the constructor allows a
            // null one.
            _modeBookmarkList?.SetCheck(bookmarkList);

            // The live, archive and bookmark buttons are shown only when archiveSwitchLimit is
            // positive and the view is live or archive. A limit of 0 hides them regardless of
            // mode.
            var topButtonsVisible = archiveSwitchLimit > 0 && (live || arch);
            _modeLive.IsVisible = _modeArch.IsVisible = topButtonsVisible;
            if (_modeBookmarkList != null)
            {
                _modeBookmarkList.IsVisible = topButtonsVisible;
            }
            if (_modeSearch != null)
            {
                _modeSearch.SetCheck(!search && !bookmarkList);
                // Search visibility ignores archiveSwitchLimit. It depends only on live or archive
                // being active and the monitoring mode being normal or searching.
                _modeSearch.IsVisible = (live || arch) && (monitoringMode.IsNormal || monitoringMode.IsSearching);
            }

            // Archive is enabled only when the number of channels showing a non-empty camera does
            // not exceed the limit. Example: a limit of 4 with 5 occupied channels disables it,
            // and the tooltip below then explains the limit.
            _modeArch.IsEnabled = channels.Count(c => !c.Camera.IsEmpty) <= archiveSwitchLimit;

            if (!_modeArch.IsEnabled)
            {
                // Splits the formatted message at every period, trims each piece and rejoins with
                // a period plus a newline, so each sentence gets its own tooltip line. Example:
                // "A. B" becomes "A." followed by a newline and "B".
                _modeArch.ToolTipInfo.Text = StringResources.LayoutButtonArchive_TooltipTextFormat(archiveSwitchLimit).Split('.').Select(v => v.Trim()).JoinToString("." + Environment.NewLine);
            }
            else
            {
                _modeArch.ToolTipInfo.Text = "";
            }

            //set counters visibility only if enabled buttons are visible
            var cVisible = monitoringMode.IsNormal && !bookmarkList && _modeLive.IsVisible;
            // Counters show how many channels are in progress or in archive mode, and show zero
            // whenever cVisible is false, for example while the bookmark list is open.
            _modeLiveCounter.SetCount(cVisible ? channels.Count(c => c.State == VideoChannelStateType.InProgress) : 0);
            _modeArchCounter.SetCount(cVisible ? channels.Count(c => c.State == VideoChannelStateType.ArchiveMode) : 0);
        }

        /// <summary>
        /// Clears every tracked toggle, then turns on the first button whose guid equals the
        /// favorite or alarm layout guid, but only while that special layout is the current one. If
        /// no tracked button matches, every toggle stays off. The dynamic layout never sets a
        /// toggle here.
        /// </summary>
        private void updateLayoutSelectorState()
        {
            _layoutButtons.ForEach(o => (o as IToggleButton).IsToggleOn = false);

            if (_isFavoriteLayout)
            {
                if (_layoutButtons.Any(o => o.Guid == _layoutManager.FavoriteLayoutGuid))
                {
                    (_layoutButtons.First(o => o.Guid == _layoutManager.FavoriteLayoutGuid) as IToggleButton).IsToggleOn = true;
                }
            }

            if (_isAlarmLayout)
            {
                if (_layoutButtons.Any(o => o.Guid == _layoutManager.AlarmLayoutGuid))
                {
                    (_layoutButtons.First(o => o.Guid == _layoutManager.AlarmLayoutGuid) as IToggleButton).IsToggleOn = true;
                }
            }
        }

        /// <summary>
        /// The text is written both to the item and to _broadcastingText.
        /// </summary>
        public void UpdateBroadcastingItem(bool isVisible, string text)
        {
            _broadcastingItem.IsVisible = isVisible;
            _broadcastingItem.Text = _broadcastingText = text;
        }

        /// <summary>
        /// The caption describes the action the click will take: while auto zoom works, it offers
        /// to switch it off.
        /// </summary>
        public void SetAutoZoomWorking(bool isWorking)
        {
            if (_autoZoomItem != null)
            {
                _autoZoomItem.Text = isWorking ? StringResources.MenuItem_SwitchOffAutoZoom
                                               : StringResources.MenuItem_SwitchOnAutoZoom;
            }
        }

        #endregion ILayoutSelectorButtonPresenter implementation

        #region IDisposable implementation

        /// <summary>
        /// Disposing twice is harmless because of the _isDisposed flag. Hot keys are released
        /// first, then the drop-down menu and the button. The externally supplied buttons and
        /// resolution panel keep their subscriptions to this presenter.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            unsubscribeFromGlobalEvents();
            if (_dropDownButton.DropDownMenu != null)
            {
                _dropDownButton.DropDownMenu.Dispose();
                _dropDownButton.MenuShowing -= dropDownButton_MenuShowing;
                _dropDownButton.DropDownMenu.VisibleChanged -= dropDownMenu_VisibleChanged;
                _dropDownButton.Dispose();
            }

            _isDisposed = true;
        }

        /// <summary>
        /// Switches the button's tooltip title between the "close" text while the menu is visible
        /// and the normal text while it is hidden.
        /// </summary>
        private void dropDownMenu_VisibleChanged(object o, EventArgs e)
        {
            _dropDownButton.ToolTipInfo.Title = _dropDownButton.DropDownMenu.IsVisible
                ? StringResources.LayoutSelectorView_DropDownMenuButtonClose_ToolTipTitle
                : StringResources.LayoutSelectorView_DropDownMenuButton_ToolTipTitle;
        }

        #endregion IDisposable implementation

        #region private methods

        /// <summary>
        /// The order of the Add calls is the menu order: template label and rows, new-layout label
        /// and rows, the action items, and finally the quality item. The quality item is added
        /// last, and slideshow items are later inserted at Count - 1, which places each of them
        /// before whatever item is last at that moment.
        /// </summary>
        private void createLayoutMenu(bool allowChanging)
        {
            _dropDownButton = _controlsFactory.CreateDropDownButton(DROPDOWN_BUTTON_SKIN_ID);

            _dropDownButton.DropDownMenu = _controlsFactory.CreateDropDownMenu(LAYOUT_MENU_SKIN_ID);
            _dropDownButton.ToolTipInfo.Title = StringResources.LayoutSelectorView_DropDownMenuButton_ToolTipTitle;
            _dropDownButton.DropDownMenu.VisibleChanged += dropDownMenu_VisibleChanged;
            _dropDownButton.MenuShowing += dropDownButton_MenuShowing;

            var menu = _dropDownButton.DropDownMenu;

            _layoutButtons.Clear();
            // A disabled item used as a section label. Its caption passed to the factory is
            // overwritten on the next line.
            _createTemplateLayoutsItem = _controlsFactory.CreateDropDownMenuItem(LAYOUT_THIN_MENU_ITEM_SKIN_ID,
                 LAYOUT_THIN_MENU_ITEM_TEXT_SKIN_ID, StringResources.MenuItem_CreateNewLayout);
            _createTemplateLayoutsItem.Text = StringResources.MenuItem_SetLayoutTemplate;
            _createTemplateLayoutsItem.IsEnabled = false;
            _createTemplateLayoutsItem.PreferLabelStyle = true;
            menu.Add(_createTemplateLayoutsItem);
            _templateLayoutsItem = createStandardLayoutDropDownItem(isTemplate: true);
            menu.Add(_templateLayoutsItem);
            _template2LayoutsItem = createSecondLayoutDropDownItem(isTemplate: true);
            // The second template row is always created, so its buttons are tracked and its
            // visibility is set, but it is placed in the menu only when allowChanging is true.
            if (allowChanging)
            {
                menu.Add(_template2LayoutsItem);
            }

            _createNewLayoutsItem = _controlsFactory.CreateDropDownMenuItem(LAYOUT_THIN_MENU_ITEM_SKIN_ID, LAYOUT_THIN_MENU_ITEM_TEXT_SKIN_ID, StringResources.MenuItem_CreateNewLayout);
            _createNewLayoutsItem.IsEnabled = false;
            _createNewLayoutsItem.PreferLabelStyle = true;
            _createNewLayoutsItem.Text = StringResources.MenuItem_CreateNewLayout;
            menu.Add(_createNewLayoutsItem);
            _standardLayoutsItem = createStandardLayoutDropDownItem();
            menu.Add(_standardLayoutsItem);
            _standard2LayoutsItem = createSecondLayoutDropDownItem();
            if (allowChanging)
            {
                menu.Add(_standard2LayoutsItem);
            }
            _createLayoutCopyItem = addMenuItem(menu, StringResources.MenuItem_DuplicateLayout, createLayoutCopyItem_Click);
            _deleteReorderLayoutsItem = addMenuItem(menu, StringResources.MenuItem_DeleteLayout, deleteReorderLayoutsItem_Click);
            _createMapItem = addMenuItem(menu, StringResources.MenuItem_AddMap, createMapLayoutItem_Click);
            _editModeItem = addMenuItem(menu, StringResources.MenuItem_EditLayout, editModeItem_Click);
            _deleteMapItem = addMenuItem(menu, StringResources.MenuItem_DeleteMap, deleteMapItem_Click);
            _autoZoomItem = addMenuItem(menu, StringResources.MenuItem_SwitchOnAutoZoom, autoZoomItem_Click);

            _broadcastingText = StringResources.LayoutSelectorController_TurnOnBroadcasting;
            _broadcastingItem = addMenuItem(menu, _broadcastingText, broadcastingItem_Click);
            _fitScreenItem = addMenuItem(menu, StringResources.DigitalZoom_FitSize_ToolTip, fitScreenItem_Click);
            _isForAlarmItem = addMenuItem(menu, StringResources.MenuItem_StartForAlarm, isForAlarmItem_Click);
            _isAlarmModeItem = addMenuItem(menu, StringResources.MenuItem_AlarmedModeOn, isAlarmModeItem_Click);
            _isFreeAllCellsItem = addMenuItem(menu, StringResources.MenuItem_FreeAllCells, freeAllCells_Click);
            _shareLayoutsItem = addMenuItem(menu, StringResources.MenuItem_RoleShare, shareLayout_Click);
            _setAsDefaultItem = addMenuItem(menu, StringResources.MenuItem_SetAsDefault, setAsDefault_Click);
            _removeDefaultItem = addMenuItem(menu, StringResources.MenuItem_RemoveDefault, removeDefault_Click);
            _createLayoutPagingItem = addMenuItem(menu, StringResources.MenuItem_Listing, createSlideShow_Click);
            ((DropDownMenuItem)_createLayoutPagingItem).IsNotCloseOnClick = true;
            addQualitySelectionMenuItem();
            // No slideshow is running at start.
            _nLayoutPagingActive = -1;
        }

        /// <summary>
        /// Builds the quality submenu once. Its entries are relabelled in item_Click rather than
        /// rebuilt.
        /// </summary>
        private void addQualitySelectionMenuItem()
        {
            var popupMenu = new PopupMenu() { AutoSize = true };
            // Width is capped at 450 pixels, and the popup's existing maximum height is kept.
            popupMenu.MaximumSize = new Size(450, popupMenu.MaximumSize.Height);
            popupMenu.Items.BackgroundImage = null;
            popupMenu.Items.ShouldScrollSelection = false;
            // Items.Add uses this constructor for every row, giving each a fixed 40-pixel height
            // and a 20-pixel left padding.
            popupMenu.SetItemConstructor(o =>
            {
                var listItem = new ListItem(false);
                listItem.Panel.SetBackgroundImage("Menu.MenuItem3", true, false);
                listItem.Panel.FixedSize = new Size(0, 40);
                listItem.Panel.Padding = new global::System.Windows.Forms.Padding(20, 0, 0, 0);
                return listItem;
            });

            // The entries are added in the order Auto, High, Low.
            fillQualitySelectionMenu(popupMenu);
            var menuItem = _controlsFactory
                .CreateDropDownMenuItem(
                    LAYOUT_MENU_ITEM_SKIN_ID,
                    LAYOUT_MENU_ITEM_TEXT_SKIN_ID,
                    StringResources.MenuItem_QualitySelection)
                    .As<DropDownMenuItem>();
            menuItem.AddSubMenu(popupMenu);
            menuItem.IsNotCloseOnClick = true;
            _streamQualityItem = menuItem;

            _dropDownButton.DropDownMenu.Add(_streamQualityItem);
        }

        private void fillQualitySelectionMenu(PopupMenu popupMenu)
        {
            createQualityItem(popupMenu, CameraStreamResolution.Auto);
            createQualityItem(popupMenu, CameraStreamResolution.High);
            createQualityItem(popupMenu, CameraStreamResolution.Low);
        }

        private void createQualityItem(PopupMenu popupMenu, CameraStreamResolution resolutionType)
        {
            var item = popupMenu.Items.Add(getQualityItemText(resolutionType), resolutionType, false, false);
            // The handler captures the created item and the item list, so a click can relabel
            // every sibling.
            item.Click += (s, e) => item_Click(item, popupMenu.Items);
            item.Tag = resolutionType;
            item.ToolTipInfo.Title = getQualityItemToolTip(resolutionType);
        }

        /// <summary>
        /// Stores the chosen value, relabels every entry so that only the chosen one carries the
        /// "on" marker, hides the whole drop-down menu and raises the change event. Example:
        /// picking High makes the High entry "High" plus the marker, and Auto loses its marker.
        /// </summary>
        private void item_Click(ListItem item, ItemListView items)
        {
            AlarmedLayoutCameraStreamResolution = (CameraStreamResolution)item.Data;
            items.ForEach(i => i.Text = getQualityItemText((CameraStreamResolution)i.Data));
            _dropDownButton.DropDownMenu.Hide();
            CallHelper.Call(this, AlarmedLayoutCameraStreamResolutionChanged);
        }

        /// <summary>
        /// A value outside the three cases gets an empty base text, plus the marker if it equals
        /// the current choice.
        /// </summary>
        private string getQualityItemText(CameraStreamResolution cameraStreamResolution)
        {
            var itemText = "";
            switch (cameraStreamResolution)
            {
                case CameraStreamResolution.Auto:
                    itemText = StringResources.MenuItem_QualitySelectionAuto;
                    break;

                case CameraStreamResolution.High:
                    itemText = StringResources.MenuItem_QualitySelectionHigh;
                    break;

                case CameraStreamResolution.Low:
                    itemText = StringResources.MenuItem_QualitySelectionLow;
                    break;
            }
            // Only the entry equal to AlarmedLayoutCameraStreamResolution gets a space and the
            // "on" marker appended.
            return cameraStreamResolution == AlarmedLayoutCameraStreamResolution ? itemText + " " + StringResources.MenuItem_FilterOn : itemText;
        }

        /// <summary>
        /// Gives the tooltip for one quality entry; a value outside the three cases gets an empty
        /// tooltip.
        /// </summary>
        private string getQualityItemToolTip(CameraStreamResolution cameraStreamResolution)
        {
            var itemText = "";
            switch (cameraStreamResolution)
            {
                case CameraStreamResolution.Auto:
                    itemText = StringResources.MenuItem_QualitySelectionAuto_ToolTip;
                    break;

                case CameraStreamResolution.High:
                    itemText = StringResources.MenuItem_QualitySelectionHigh_ToolTip;
                    break;

                case CameraStreamResolution.Low:
                    itemText = StringResources.MenuItem_QualitySelectionLow_ToolTip;
                    break;
            }
            return itemText;
        }

        /// <summary>
        /// Creates an item with the standard item skins, hooks its click and appends it, so the
        /// call order in createLayoutMenu fixes the menu order.
        /// </summary>
        private IMenuItem addMenuItem(IContextMenu menu, string caption, EventHandler handler)
        {
            var menuItem = _controlsFactory.CreateDropDownMenuItem(LAYOUT_MENU_ITEM_SKIN_ID, LAYOUT_MENU_ITEM_TEXT_SKIN_ID, caption);
            menuItem.Click += handler;
            menu.Add(menuItem);
            return menuItem;
        }

        /// <summary>
        /// Recomputes each item's visibility from the flags cached by SetMenuState and reads
        /// _layoutManager directly, so it needs SetMenuState to have run first. Delete mode hides
        /// almost every item, leaving the create-slideshow item, the slideshow items, the default
        /// items and the save/cancel buttons.
        /// </summary>
        private void updateItemsVisibility()
        {
            // The template rows appear only when the current layout is the alarm or favorite
            // layout; the dynamic layout does not show them.
            _createTemplateLayoutsItem.IsVisible = _isChangingLayoutsAllowed && !_isDeleteMode && !_isLayoutEditing && (_isAlarmLayout || _isFavoriteLayout);
            _templateLayoutsItem.IsVisible = _isChangingLayoutsAllowed && !_isDeleteMode && !_isLayoutEditing && (_isAlarmLayout || _isFavoriteLayout);
            _template2LayoutsItem.IsVisible = _isChangingLayoutsAllowed && !_isDeleteMode && !_isLayoutEditing && (_isAlarmLayout || _isFavoriteLayout);
            _createNewLayoutsItem.IsVisible = _isChangingLayoutsAllowed && !_isDeleteMode && !_isLayoutEditing;
            _standardLayoutsItem.IsVisible = _isChangingLayoutsAllowed && !_isDeleteMode && !_isLayoutEditing;
            _standard2LayoutsItem.IsVisible = _isChangingLayoutsAllowed && !_isDeleteMode && !_isLayoutEditing;
            // Duplicating needs either any layout or a current layout, with changing allowed, and
            // it is hidden while editing or deleting.
            _createLayoutCopyItem.IsVisible = _isChangingLayoutsAllowed && !_isLayoutEditing && (_isAnyLayoutExist || _layoutManager.CurrentLayout != null) && !_isDeleteMode;
            _deleteReorderLayoutsItem.IsVisible = _isAnyLayoutExist && _isChangingLayoutsAllowed && !_isLayoutEditing && !_isDeleteMode;
            updateDeleteReorderLayoutsItemText();
            // The alarm layout can be edited even when _isEditingAllowed is false, but changing
            // layouts must still be allowed and no edit or delete mode may be active.
            _editModeItem.IsVisible = (_isAnyLayoutExist || _layoutManager.CurrentLayout != null) && (_isEditingAllowed || _isAlarmLayout)
                                    && _isChangingLayoutsAllowed && !_isLayoutEditing && !_isMapEditing && !_isDeleteMode;
            _createMapItem.IsVisible = _isMapEditing && !_isDeleteMode;
            _deleteMapItem.IsVisible = _isMapEditing && _isDeleteMapItemVisible && !_isDeleteMode;
            // The create-slideshow item exists only in delete mode, where slideshows can be added,
            // edited and removed.
            _createLayoutPagingItem.IsVisible = _isDeleteMode;
            _autoZoomItem.IsVisible = !_isLayoutEditing && _isAnyLayoutExist && !_isDeleteMode;
            // Save and cancel are shared by layout editing, map editing and delete mode. Their
            // tooltips switch to the delete-specific texts in delete mode.
            _saveButton.IsVisible = _isLayoutEditing || _isMapEditing || _isDeleteMode;
            _saveButton.ToolTipInfo.Title = _isDeleteMode ? StringResources.MenuItem_DeleteLayoutSubmit : StringResources.MenuItem_SaveChanges;
            _cancelButton.IsVisible = _isLayoutEditing || _isMapEditing || _isDeleteMode;
            _cancelButton.ToolTipInfo.Title = _isDeleteMode ? StringResources.MenuItem_DeleteLayoutCancel : StringResources.MenuItem_RevertChanges;
            _fitScreenItem.IsVisible = _isLayoutEditing && !_isDeleteMode;
            updateEditModeMenuItem();

            // Rebuilding only once per SetMenuState keeps repeated visibility passes from
            // recreating the slideshow items.
            if (_slideShowNeedUpdate)
            {
                fillSlideShowPopupMenu();
                _slideShowNeedUpdate = false;
            }
            // Items that were built but not inserted into the menu are still in this list, so they
            // are also updated here.
            _layoutPagingItem.ForEach(o => o.IsVisible = _isMoreThanOneLayoutExist && !_isLayoutEditing);

            // The alarm template layout is excluded from sharing and from both alarm items.
            var isAlarmTemplate = _layoutManager.CurrentLayout != null && _layoutManager.CurrentLayout.LayoutGuid == StandardLayoutId.ALARM_TEMPLATE_GUID;
            _shareLayoutsItem.IsVisible = _isAnyLayoutExist && _isLayoutEditing && !isAlarmTemplate && !_isDeleteMode && _isShareLayoutAllowed;
            _isForAlarmItem.IsVisible = _isLayoutEditing && _layoutManager.IsAlarmLayoutEnabled && !isAlarmTemplate && !_isDeleteMode;
            // The chained assignment gives the alarm-mode and free-all-cells items the same
            // visibility.
            _isAlarmModeItem.IsVisible = _isFreeAllCellsItem.IsVisible = _isLayoutEditing && !_isAlarmLayout && !_isFavoriteLayout && !isAlarmTemplate && !_isDeleteMode;
            // The menu is re-laid out after the visibility changes; the null-conditional skips
            // this when there is no menu.
            _dropDownButton.DropDownMenu?.InvalidateLayout();

            // Exactly one of the two default items can be visible, chosen by whether the default
            // layout is selected; both are hidden while editing or when defaults cannot be used.
            _setAsDefaultItem.IsVisible = !_isLayoutEditing && _canUseDefaultLayout && !_isDefaultLayoutSelected;
            _removeDefaultItem.IsVisible = !_isLayoutEditing && _canUseDefaultLayout && _isDefaultLayoutSelected;

            // The quality submenu applies only to the alarm layout.
            _streamQualityItem.IsVisible = _isAlarmLayout;
        }

        /// <summary>
        /// Removes the previous slideshow items and builds one item per slideshow. In delete mode
        /// with SlideShowLayouts set, that list is the source; otherwise the manager's
        /// SlideshowLayouts is.
        /// </summary>
        private void fillSlideShowPopupMenu()
        {
            // An empty menu leaves the slideshow items untouched.
            if (_dropDownButton.DropDownMenu.Items.Count == 0)
            {
                return;
            }

            _layoutPagingItem.ForEach(o => _dropDownButton.DropDownMenu.Remove(o));
            _layoutPagingItem.Clear();
            var layouts = _layoutManager.Layouts;

            var slideshowLayouts = _isDeleteMode && SlideShowLayouts != null ? SlideShowLayouts : _layoutManager.SlideshowLayouts;
            for (int i = 0; i < slideshowLayouts.Count; i++)
            {
                var slideShow = slideshowLayouts[i];
                var popupMenu = new PopupMenu() { AutoSize = true };
                popupMenu.MaximumSize = new Size(450, popupMenu.MaximumSize.Height);
                popupMenu.Items.BackgroundImage = null;
                popupMenu.Items.ShouldScrollSelection = false;
                popupMenu.SetItemConstructor(o =>
                                             {
                                                 // Delete mode uses check rows so slideshow
                                                 // membership can be edited; normal mode uses plain
                                                 // rows.
                                                 var listItem = _isDeleteMode ? new CheckListItem(true) : new ListItem(false);
                                                 listItem.Panel.SetBackgroundImage("Menu.MenuItem3", true, false);
                                                 listItem.Panel.FixedSize = new Size(0, 40);
                                                 return listItem;
                                             });

                // In delete mode every stored layout is listed, checked when the slideshow's id
                // list contains its guid string. Toggling a row edits the captured slideshow
                // object in place.
                if (_isDeleteMode)
                {
                    foreach (var layout in layouts)
                    {
                        var item = popupMenu.Items.Add(layout.DisplayName, layout.LayoutGuid);
                        item.IsSelected = slideShow.LayoutsIds.Contains(layout.LayoutGuid.ToString());
                        item.CheckedChanged += (sender, args) =>
                        {
                            slideShowLayoutItem_CheckedChanged(sender, slideShow);
                        };
                    }
                }
                else
                {
                    // In normal mode only member layouts are listed. Ids are stored as strings and
                    // parsed back, and any id whose layout info cannot be resolved is skipped.
                    foreach (var id in slideShow.LayoutsIds)
                    {
                        var layoutGuid = Guid.Parse(id);
                        var layout = _layoutManager.GetLayoutStrippedInfo(layoutGuid);
                        if (layout != null)
                        {
                            // On mouse move over a row, a Button sender has its under-mouse state
                            // cleared.
                            popupMenu.Items.Add(layout.DisplayName, layout.LayoutGuid).Panel.MouseMove += (s, e) =>
                            {
                                var button = s as UniversalControls.Button;
                                if (button != null)
                                {
                                    button.IsUnderMouse = false;
                                }
                            };
                        }
                    }
                }

                // The active index gets the Stop caption, and the number suffix is added only when
                // there is more than one slideshow. Example: with 3 slideshows and index 1 active,
                // the captions are "Start #1", "Stop #2", "Start #3".
                var text = _nLayoutPagingActive == i ? StringResources.MenuItem_StopListing : StringResources.MenuItem_StartListing;
                var menuItem = _controlsFactory.CreateDropDownMenuItem(LAYOUT_MENU_ITEM_SKIN_ID, LAYOUT_MENU_ITEM_TEXT_SKIN_ID, slideshowLayouts.Count == 1 ? text : text + " #" + (i + 1));
                // In normal mode the submenu is attached only when fewer layouts were resolved
                // than are stored. Example: with 5 stored layouts, a slideshow listing all 5 gets
                // no submenu, while one listing 3 does.
                if (_isDeleteMode || popupMenu.Items.Count < layouts.Length)
                {
                    (menuItem as DropDownMenuItem).AddSubMenu(popupMenu, (i > 0 && _isDeleteMode));
                }

                // In delete mode the item offers deletion; otherwise a click raises
                // LayoutPagingSwitched with the item's index.
                if (_isDeleteMode)
                {
                    (menuItem as DropDownMenuItem).DeleteItemClicked += dropDownMenuItem_DeleteItemClicked;
                }
                else
                {
                    (menuItem as DropDownMenuItem).Click += layoutPagingItem_Click;
                    (menuItem as DropDownMenuItem).IsNotCloseOnClick = false;
                }

                // The item is inserted into the menu only in delete mode or with more than one
                // stored layout. It is still added to _layoutPagingItem below, so indexes stay
                // aligned with the slideshow list.
                if (_isDeleteMode || layouts.Length > 1)
                {
                    _dropDownButton.DropDownMenu.Insert(_dropDownButton.DropDownMenu.Items.Count - 1, menuItem);
                }

                _layoutPagingItem.Add(menuItem);
            }
        }

        private void setAsDefault_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, SetAsDefaultClicked);
        }

        private void removeDefault_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, RemoveDefaultClicked);
        }

        /// <summary>
        /// Creates a new slideshow holding every stored layout, all checked, and appends it to
        /// SlideShowLayouts, which the owner must have set. It is numbered by the new count: with
        /// two existing entries, the caption gets "#3". Its menu item is inserted before the last
        /// item and appended to _layoutPagingItem, keeping both lists parallel.
        /// </summary>
        private void createSlideShow_Click(object sender, EventArgs e)
        {
            var popupMenu = new PopupMenu() { AutoSize = true };
            popupMenu.MaximumSize = new Size(450, popupMenu.MaximumSize.Height);
            popupMenu.Items.BackgroundImage = null;
            popupMenu.Items.ShouldScrollSelection = false;
            popupMenu.SetItemConstructor(o =>
            {
                var listItem = new CheckListItem(true);
                listItem.Panel.SetBackgroundImage("Menu.MenuItem3", true, false);
                listItem.Panel.FixedSize = new Size(0, 40);
                return listItem;
            });
            var layouts = _layoutManager.Layouts;
            // A fresh GUID string identifies the new slideshow.
            var slideShow = new Slideshow { Id = Guid.NewGuid().ToString() };
            slideShow.LayoutsIds.AddRange(layouts.Select(o => o.LayoutGuid.ToString()));
            foreach (var layout in layouts)
            {
                var item = popupMenu.Items.Add(layout.DisplayName, layout.LayoutGuid);
                item.IsSelected = true;
                item.CheckedChanged += (p, args) =>
                                            {
                                                slideShowLayoutItem_CheckedChanged(p, slideShow);
                                            };
            }
            SlideShowLayouts.Add(slideShow);
            var menuItem = _controlsFactory.CreateDropDownMenuItem(LAYOUT_MENU_ITEM_SKIN_ID, LAYOUT_MENU_ITEM_TEXT_SKIN_ID, StringResources.MenuItem_StartListing + " #" + SlideShowLayouts.Count);
            (menuItem as DropDownMenuItem).AddSubMenu(popupMenu, true);
            (menuItem as DropDownMenuItem).DeleteItemClicked += dropDownMenuItem_DeleteItemClicked;

            _dropDownButton.DropDownMenu.Insert(_dropDownButton.DropDownMenu.Items.Count - 1, menuItem);
            _layoutPagingItem.Add(menuItem);
        }

        /// <summary>
        /// Removes the clicked slideshow item from the menu and its entry from SlideShowLayouts,
        /// then recaptions the rest. Example: deleting #2 of #1, #2, #3 leaves #1 and #2; when only
        /// one remains, the number is dropped.
        /// </summary>
        private void dropDownMenuItem_DeleteItemClicked(object sender, EventArgs e)
        {
            var item = sender as DropDownMenuItem;
            _dropDownButton.DropDownMenu.Remove(item);
            // The index is read before the item leaves _layoutPagingItem on the next line; the
            // reverse order would look up a missing item.
            SlideShowLayouts.RemoveAt(_layoutPagingItem.IndexOf(item));
            _layoutPagingItem.Remove(item);
            for (int i = 0; i < _layoutPagingItem.Count; i++)
            {
                var text = _nLayoutPagingActive == i ? StringResources.MenuItem_StopListing : StringResources.MenuItem_StartListing;
                _layoutPagingItem[i].Text = _layoutPagingItem.Count == 1 ? text : text + " #" + (i + 1);
            }
        }

        /// <summary>
        /// Keeps the slideshow's id list in step with a row's check state. The Contains tests stop
        /// duplicate adds and removals of absent ids, and senders that are not check rows are
        /// ignored.
        /// </summary>
        private void slideShowLayoutItem_CheckedChanged(object sender, Slideshow slideShow)
        {
            var item = sender as CheckListItem;
            if (item != null)
            {
                var id = ((Guid)item.Data).ToString();
                if (item.IsSelected && !slideShow.LayoutsIds.Contains(id))
                {
                    slideShow.LayoutsIds.Add(id);
                }
                else if (!item.IsSelected && slideShow.LayoutsIds.Contains(id))
                {
                    slideShow.LayoutsIds.Remove(id);
                }
            }
        }

        /// <summary>
        /// When changing layouts is not allowed, the caption is left as it was.
        /// </summary>
        private void updateEditModeMenuItem()
        {
            if (_isChangingLayoutsAllowed && _isEditingMapAllowed)
            {
                _editModeItem.Text = StringResources.MenuItem_EditLayoutAndMap;
            }
            else if (_isChangingLayoutsAllowed)
            {
                _editModeItem.Text = StringResources.MenuItem_EditLayout;
            }
        }

        /// <summary>
        /// Adds two grid buttons, tracked in _layoutButtons. Non-template rows also get the alarm,
        /// favorite and dynamic buttons, which are not tracked. Template rows report selections to
        /// the template handler, and standard rows to the create handler.
        /// </summary>
        private IMenuItem createSecondLayoutDropDownItem(bool isTemplate = false)
        {
            var layoutControl = _controlsFactory.CreateLayoutControl(LAYOUT_CONTROL_SKIN_ID);
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_49_SKIN_ID, StandardLayoutId.XKRATOR_FORTYNINE_GUID, true));
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_8x8_SKIN_ID, StandardLayoutId.XKRATOR_SIXTYFOUR_GUID, true));
            if (!isTemplate)
            {
                layoutControl.Add(LAYOUT_CONTROL_ALARM_SKIN_ID, StandardLayoutId.ALARM_GUID, false, StringResources.LayoutSelectorView_AlarmedCameras);
                layoutControl.Add(LAYOUT_CONTROL_FAVORITE_SKIN_ID, StandardLayoutId.FAVORITE_GUID, false, StringResources.LayoutSelectorView_MarkedCameras);
                layoutControl.Add(LAYOUT_CONTROL_DYNAMIC_SKIN_ID, StandardLayoutId.DYNAMIC_GUID, false, StringResources.LayoutSelectorView_DynamicLayout);
            }

            if (isTemplate)
            {
                layoutControl.LayoutSelected += layoutControl_LayoutTemplateSelected;
            }
            else
            {
                layoutControl.LayoutSelected += layoutControl_LayoutSelected;
            }

            return _controlsFactory.CreateLayoutChoiceMenuItem(LAYOUT_CHOICE_MENU_ITEM_SKIN_ID, layoutControl);
        }

        /// <summary>
        /// Adds the six grid buttons of the first row, all tracked in _layoutButtons for toggle
        /// updates. Template rows route selections to the template handler.
        /// </summary>
        private IMenuItem createStandardLayoutDropDownItem(bool isTemplate = false)
        {
            var layoutControl = _controlsFactory.CreateLayoutControl(LAYOUT_CONTROL_SKIN_ID);
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_1x1_SKIN_ID, StandardLayoutId.XKRATOR_ONE_GUID, true));
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_4x4_SKIN_ID, StandardLayoutId.XKRATOR_FOUR_GUID, true));
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_9x9_SKIN_ID, StandardLayoutId.XKRATOR_NINE_GUID, true));
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_16x16_SKIN_ID, StandardLayoutId.XKRATOR_SIXTEEN_GUID, true));
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_25x25_SKIN_ID, StandardLayoutId.XKRATOR_TWENTYFIVE_GUID, true));
            _layoutButtons.Add(layoutControl.Add(LAYOUT_CONTROL_36_SKIN_ID, StandardLayoutId.XKRATOR_THIRTYSIX_GUID, true));

            if (isTemplate)
            {
                layoutControl.LayoutSelected += layoutControl_LayoutTemplateSelected;
            }
            else
            {
                layoutControl.LayoutSelected += layoutControl_LayoutSelected;
            }

            return _controlsFactory.CreateLayoutChoiceMenuItem(LAYOUT_CHOICE_MENU_ITEM_SKIN_ID, layoutControl);
        }

        private void broadcastingItem_Click(object sender, EventArgs e)
        {
            onChangeBroadcasting();
        }

        private void freeAllCells_Click(object sender, EventArgs e)
        {
            CallHelper.Call(FreeAllCellsClicked, this);
        }

        private void shareLayout_Click(object sender, EventArgs e)
        {
            CallHelper.Call(ShareLayoutClicked, this);
        }

        private void fitScreenItem_Click(object sender, EventArgs e)
        {
            CallHelper.Call(FitScreenItemClicked, this);
        }

        private void isAlarmModeItem_Click(object sender, EventArgs e)
        {
            CallHelper.Call(IsAlarmModeChanged, this);
        }

        private void isForAlarmItem_Click(object sender, EventArgs e)
        {
            CallHelper.Call(IsForAlarmChanged, this);
        }

        public void UpdateAlarmModeItem(bool isAlarmMode)
        {
            _isAlarmModeItem.Text = isAlarmMode ? StringResources.MenuItem_AlarmedModeOff : StringResources.MenuItem_AlarmedModeOn;
        }

        public void UpdateForAlarmItem(bool isForAlarm)
        {
            _isForAlarmItem.Text = isForAlarm ? StringResources.MenuItem_StopForAlarm : StringResources.MenuItem_StartForAlarm;
        }

        /// <summary>
        /// Selecting a layout in a standard row asks the owner to create a new layout from that
        /// guid.
        /// </summary>
        private void layoutControl_LayoutSelected(object sender, DataEventArgs<Guid> eventArgs)
        {
            onCreateNewLayoutItemClicked(eventArgs.Data);
        }

        /// <summary>
        /// Routes a template pick to whichever special layout is current, checked in the order
        /// alarm, favorite, dynamic, and refreshes the toggles. With no special layout current, it
        /// falls back to creating a new layout. Example: on the alarm layout, picking a grid guid
        /// raises AlarmLayoutGuidChanged with that guid.
        /// </summary>
        private void layoutControl_LayoutTemplateSelected(object sender, DataEventArgs<Guid> eventArgs)
        {
            if (_isAlarmLayout && eventArgs.Data != StandardLayoutId.FAVORITE_GUID)
            {
                CallHelper.Call(AlarmLayoutGuidChanged, this, eventArgs.Data);
                updateLayoutSelectorState();
            }
            else if (_isFavoriteLayout && eventArgs.Data != StandardLayoutId.ALARM_GUID)
            {
                CallHelper.Call(FavoriteLayoutGuidChanged, this, eventArgs.Data);
                updateLayoutSelectorState();
            }
            else if (_isDynamicLayout)
            {
                CallHelper.Call(DynamicLayoutGuidChanged, this, eventArgs.Data);
                updateLayoutSelectorState();
            }
            else
            {
                onCreateNewLayoutItemClicked(eventArgs.Data);
            }
        }

        /// <summary>
        /// Set by the owner and edited in place by slideshow creation, deletion and check changes.
        /// fillSlideShowPopupMenu reads it only in delete mode.
        /// </summary>
        public List<Slideshow> SlideShowLayouts { get; set; }

        private void deleteReorderLayoutsItem_Click(object sender, EventArgs e)
        {
            CallHelper.Call(DeleteReorderLayoutsItemClicked, this);
        }

        private void createLayoutCopyItem_Click(object sender, EventArgs e)
        {
            onCreateLayoutCopyItemClicked();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(RevertChanges, this);
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            CallHelper.Call(SaveChanges, this);
        }

        /// <summary>
        /// Live clicks report false and archive clicks report true through the same event.
        /// </summary>
        private void modeLive_Click(object sender, EventArgs e)
        {
            CallHelper.Call(LiveArchButtonClicked, this, false);
        }

        private void modeArch_Click(object sender, EventArgs e)
        {
            CallHelper.Call(LiveArchButtonClicked, this, true);
        }

        private void modeSearch_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, SearchButtonClicked);
        }

        private void modeBookmarkList_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, BookmarkListButtonClicked);
        }

        private void resLow_Click(object sender, EventArgs e)
        {
            CallHelper.Call(ResolutionChanged, this, CameraStreamResolution.Low);
        }

        private void resAuto_Click(object sender, EventArgs e)
        {
            CallHelper.Call(ResolutionChanged, this, CameraStreamResolution.Auto);
        }

        private void resHigh_Click(object sender, EventArgs e)
        {
            CallHelper.Call(ResolutionChanged, this, CameraStreamResolution.High);
        }

        private void createMapLayoutItem_Click(object sender, EventArgs e)
        {
            onCreateMapItemClicked();
        }

        /// <summary>
        /// Reports the clicked item's position, which matches its slideshow index; a sender not in
        /// the list gives -1.
        /// </summary>
        private void layoutPagingItem_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, LayoutPagingSwitched, _layoutPagingItem.IndexOf(sender as DropDownMenuItem));
        }

        private void deleteMapItem_Click(object sender, EventArgs e)
        {
            onDeleteMapItemClicked();
        }

        private void autoZoomItem_Click(object sender, EventArgs e)
        {
            onAutoZoomItemClicked();
        }

        private void editModeItem_Click(object sender, EventArgs e)
        {
            onEditModeItemClicked();
        }

        /// <summary>
        /// Does nothing when the index is unchanged. Otherwise the old item reverts to Start and
        /// the new one gets Stop; a negative index means none. Example: moving from 0 to 2 with
        /// three slideshows gives "Start #1" and "Stop #3". Numbering uses the manager's slideshow
        /// count, and the index must lie within _layoutPagingItem.
        /// </summary>
        public void SetLayoutPagingStatus(int isLayoutPagingActive)
        {
            if (_nLayoutPagingActive == isLayoutPagingActive)
            {
                return;
            }
            if (_nLayoutPagingActive >= 0)
            {
                _layoutPagingItem[_nLayoutPagingActive].Text = _layoutManager.SlideshowLayouts.Count == 1 ? StringResources.MenuItem_StartListing : StringResources.MenuItem_StartListing + " #" + (_nLayoutPagingActive + 1);
            }
            _nLayoutPagingActive = isLayoutPagingActive;
            if (_nLayoutPagingActive >= 0)
            {
                _layoutPagingItem[_nLayoutPagingActive].Text = _layoutManager.SlideshowLayouts.Count == 1 ? StringResources.MenuItem_StopListing : StringResources.MenuItem_StopListing + " #" + (_nLayoutPagingActive + 1);
            }
        }

        private void onChangeBroadcasting()
        {
            CallHelper.Call(ChangeBroadcasting, this);
        }

        private void onCreateLayoutCopyItemClicked()
        {
            CallHelper.Call(CreateLayoutCopyItemClicked, this);
        }

        private void onCreateMapItemClicked()
        {
            CallHelper.Call(CreateMapItemClicked, this);
        }

        private void onCreateNewLayoutItemClicked(Guid layoutId)
        {
            CallHelper.Call(CreateNewLayoutItemClicked, this, layoutId);
        }

        private void onDeleteMapItemClicked()
        {
            CallHelper.Call(DeleteMapItemClicked, this);
        }

        private void onAutoZoomItemClicked()
        {
            CallHelper.Call(AutoZoomItemClicked, this);
        }

        private void onEditModeItemClicked()
        {
            CallHelper.Call(EditModeItemClicked, this);
        }

        private void dropDownButton_MenuShowing(object sender, EventArgs eventArgs)
        {
            CallHelper.Call(this, MenuShowing);
        }

        private void subscribeToGlobalEvents()
        {
            // The hot-key manager comes from the service locator; this subscription is undone in
            // unsubscribeFromGlobalEvents.
            var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            hotKeysInputManager.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            // A missing hot-key manager at dispose time is tolerated here, unlike at subscription.
            if (hotKeysInputManager != null)
            {
                hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }
        
        /// <summary>
        /// Handles hot keys only while the form hosting the drop-down button is the active form, so
        /// a presenter in another window ignores them. A button without a root pane also ignores
        /// them.
        /// </summary>
        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            if (_dropDownButton.GetRootPane() == null || _dropDownButton.GetRootPane().PeerContainer.FindForm() != global::System.Windows.Forms.Form.ActiveForm)
            {
                return;
            }

            var hotKey = dataEventArgs.Command;
            if (hotKey is Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenLayoutMenu)
            {
                // The open-menu hot key toggles the menu, and only while the button is visible.
                if (_dropDownButton.IsVisible)
                {
                    _dropDownButton.ShowOrHideMenu();
                }
            }
            else if (hotKey is Framework.Joystick.HotKeyComands.GlobalCommands.Common.OpenBookmarksList)
            {
                // The bookmark hot key simulates a click, which raises BookmarkListButtonClicked;
                // with no bookmark button it does nothing.
                _modeBookmarkList?.PerformClick();
            }
        }

        /// <summary>
        /// Only a change of mode updates the delete item's caption.
        /// </summary>
        public void UpdateLayoutSortMode(LayoutSortMode layoutSortMode)
        {
            if (_currentLayoutSortMode != layoutSortMode)
            {
                _currentLayoutSortMode = layoutSortMode;

                updateDeleteReorderLayoutsItemText();
            }
        }

        private void updateDeleteReorderLayoutsItemText()
        {
            // Returns when the delete/reorder item has not been created yet.
            if (_deleteReorderLayoutsItem == null)
            {
                return;
            }

            // With the Selected sort mode, the caption reads as delete-only; other modes use the
            // delete/reorder caption.
            _deleteReorderLayoutsItem.Text = _currentLayoutSortMode == LayoutSortMode.Selected
                                                            ? StringResources.MenuItem_DeleteLayoutsOnly
                                                            : StringResources.MenuItem_DeleteLayout;
        }

        #endregion private methods
    }
}
