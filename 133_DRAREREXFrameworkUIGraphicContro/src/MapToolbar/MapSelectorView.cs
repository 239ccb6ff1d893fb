/*
 * Shows one tab per map in a strip and turns user actions on those tabs into events for whoever
 * owns the view: select, create, delete, rename, reorder and tab-count changes. The constructor
 * puts a drop-down button and a tab panel under a SpringLayout. It also creates one name editor
 * that every tab shares. The add button exists only while edit mode and creation permission are
 * both on. SetLayoutConstraints fits the tab panel into a given maximum width and shows the
 * drop-down button when the tabs overflow. The drop-down menu is rebuilt from the current tabs
 * each time it is about to show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.MapToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.MapToolbar
{
  public class MapSelectorView: Widget.Widget, IMapSelectorView
  {
    /// <summary>
    /// Skin identifiers passed to the controls factory when the tab, add button, drop-down button
    /// and context menu are created.
    /// </summary>
    public const string MAP_TAB_SKIN_ID = @"{D3275CE0-E59E-489E-B380-C470BB8B2CDF}";
    public const string MAP_ADD_BUTTON_SKIN_ID = @"{4C07B2DB-24EC-46D2-96D3-018C45C8E656}";
    public const string DROPDOWN_BUTTON_SKIN_ID = @"{75E2B713-BAB3-4E6E-B5C4-B655BE2B980F}";
    public const string MENU_ITEM_SKIN_ID = @"{679F9EF8-DC76-435A-83C2-BED422DF2A2B}";
    public const string CONTEXT_MENU_SKIN_ID = @"{B5C755DD-8AF9-473E-8A78-8A5651FAF7EA}";

    /// <summary>
    /// Passed to DropDownOffset, so the menu is shifted by 8 along X and not at all along Y
    /// relative to its default position.
    /// </summary>
    private const int MENU_OFFSET_X = 8;
    private const int MENU_OFFSET_Y = 0;

    private readonly IGraphicControlsFactory _controlsFactory;

    /// <summary>
    /// A single editor handed to every tab in createMapTab; its TextChanged handler is the only
    /// path that raises MapRenameRequested.
    /// </summary>
    private readonly IButtonTextEditor _mapNameEditor;

    /// <summary>
    /// Non-null exactly while canCreateMap() is true, because manageAddButton runs only when edit
    /// mode or permission actually changes.
    /// </summary>
    private ISimpleButton _mapAddButton;
    private IDropDownButton _dropDownButton;
    private IMapTabPanel _tabPanel;

    private bool _hasPermissionForCreatingMap;

    private bool _isEditMode;
    /// <summary>
    /// Общий конструктор, создающий все, что необходимо для селектора.
    /// 
    /// Конструктор выполняет следующие действия:
    /// 
    /// 1. Создает барботажную кнопку;
    /// 2. Создается панель для размещения контролов закладок;
    /// 3. Создается редактор имени карты.
    /// </summary>
    public MapSelectorView(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer) : base(skinId, renderer, controlsFactory.LayerFactory)
    {
      _controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");

      // Must be a SpringLayout, since arrangeButtons, removeAddButton and GetPreferredSize cast
      // Layout to that type.
      Layout = new SpringLayout();

      createDropDownButton();

      // The forwarded events below attach straight to _tabPanel, so the panel has to exist before
      // anyone subscribes.
      createMapTabPanel();

      ClippingState = true;

      _mapNameEditor = new ButtonTextEditor(controlsFactory);
      _mapNameEditor.TextChanged += mapNameEditor_TextChanged;
    }

    #region IMapSelectorView

    /// <summary>
    /// Subscribers are attached to the tab panel itself, so the panel raises these events directly
    /// with its own sender.
    /// </summary>
    public event DataEventHandler<Guid> MapSelectionRequested
    {
      add { _tabPanel.MapSelectionRequested += value; }
      remove { _tabPanel.MapSelectionRequested -= value; }
    }

    public event EventHandler MapCreationRequested;

    public event DataEventHandler<Guid> MapDeletionRequested
    {
      add { _tabPanel.MapDeletionRequested += value; }
      remove { _tabPanel.MapDeletionRequested -= value; }
    }

    public event KeyValueDataEventHandler<Guid, string> MapRenameRequested;

    public event EventHandler TabsCountChanged;

    public event EventHandler TabsOrderChanged
    {
      add { _tabPanel.TabsOrderChanged += value; }
      remove { _tabPanel.TabsOrderChanged -= value; }
    }

    public IEnumerable<IMapTab> Tabs => _tabPanel.Tabs;

    public Guid SelectedMapId { get => _tabPanel.SelectedMapId; set => _tabPanel.SelectedMapId = value; }

    /// <summary>
    /// A repeated value is ignored. Otherwise the add button is created or removed and existing
    /// tabs are switched; tabs added later take the mode in createMapTab.
    /// </summary>
    public bool IsEditMode 
    { get => _isEditMode;
      set
      {
        if(_isEditMode == value)
        {
          return;
        }

        _isEditMode = value;

        manageAddButton();

        foreach(var tab in _tabPanel.Tabs)
        {
          tab.IsEditMode = _isEditMode;
        }
      }
    }

    public int MaxTabWidth { get; set; }

    public int MinTabWidth { get; set; }

    public int TabHeight { get; set; }

    /// <summary>
    /// Example: maximum width 500 and padding 10 give 490, and an add button 24 wide leaves 466.
    /// Tabs wanting 600 exceed that, so a drop-down button 20 wide is taken off and the panel gets
    /// 446. Tabs wanting 300 get exactly 300. canCreateMap() guarantees _mapAddButton is non-null
    /// here.
    /// </summary>
    public void SetLayoutConstraints(Size maximumSize)
    {
      MaximumSize = maximumSize;

      bool showDropDownButton = false;

      int availableWidth = MaximumSize.Width - Padding.Size.Width;

      if(canCreateMap())
      {
        availableWidth -= _mapAddButton.Width;
      }

      int tabsPreferredWidth = _tabPanel.AllTabsPreferredWidth;

      if(tabsPreferredWidth > availableWidth)
      {
        availableWidth -= ((ILayoutItem)_dropDownButton).PreferredSize.Width;
        showDropDownButton = true;
      }
      else
      {
        availableWidth = tabsPreferredWidth;
      }

      ((ILayoutableControl)_tabPanel).Size = new Size(availableWidth, TabHeight);
      _tabPanel.SetLayoutConstraints();

      // Constraints are rebuilt only here, so a change to the add button takes full effect on the
      // next call to this method.
      arrangeButtons(showDropDownButton);

      InvalidateLayout();
    }

    /// <summary>
    /// TabsCountChanged is raised only when the count differs, so swapping maps for the same number
    /// of maps raises nothing.
    /// </summary>
    public void BuildTabs(IEnumerable<IMap> mapCollection)
    {
      int oldTabsCount = _tabPanel.Tabs.Count;

      clearTabs();

      foreach(IMap map in mapCollection)
      {
        addTab(map);
      }

      ((ILayoutItem)_tabPanel).InvalidateLayout();

      if(oldTabsCount != _tabPanel.Tabs.Count)
      {
        onTabsCountChanged();
      }
    }

    public void SetEditingStatusForTab(Guid mapId, EditingStatus editingStatus)
    {
      IMapTab mapTab;
      if(tryGetTab(mapId, out mapTab))
      {
        mapTab.EditingStatus = editingStatus;
      }
    }

    /// <summary>
    /// No duplicate check; the event is always raised.
    /// </summary>
    public void AddTab(IMap map)
    {
      addTab(map);
      onTabsCountChanged();
    }

    /// <summary>
    /// Only the caption and tooltip text change; a map with no tab is ignored.
    /// </summary>
    public void UpdateTab(IMap map)
    {
      Guard.ArgumentNotNull(map, "map");

      IMapTab mapTab;
      if(tryGetTab(map.Id, out mapTab))
      {
        mapTab.Text = map.Name;
        mapTab.ToolTipInfo.Text = map.Name;
      }
    }

    /// <summary>
    /// An unknown id is ignored and raises no event.
    /// </summary>
    public void RemoveTab(Guid mapId)
    {
      IMapTab mapTab;
      if(tryGetTab(mapId, out mapTab))
      {
        removeTab(mapTab);
        onTabsCountChanged();
      }
    }

    public void SetPermissionForCreatingMap(bool canCreateMap)
    {
      if(_hasPermissionForCreatingMap == canCreateMap)
      {
        return;
      }

      _hasPermissionForCreatingMap = canCreateMap;

      manageAddButton();
    }

    #endregion IMapSelectorView

    /// <summary>
    /// Создается панель вкладок и добавляется в селектор.
    /// </summary>
    private void createMapTabPanel()
    {
      _tabPanel = _controlsFactory.CreateMapTabPanel();
      _tabPanel.Layout = new SpringLayout();
      _tabPanel.ClippingState = true;

      Controls.Add(_tabPanel);
    }

    private bool canCreateMap()
    {
      return IsEditMode && _hasPermissionForCreatingMap;
    }

    private void manageAddButton()
    {
      if(canCreateMap())
      {
        createAddButton();
      }
      else
      {
        removeAddButton();
      }
      // Invalidates only the tab panel; the selector's own constraints wait for the next
      // SetLayoutConstraints.
      _tabPanel.InvalidateLayout();
    }

    private void createAddButton()
    {
      _mapAddButton = _controlsFactory.CreateSimpleButton(MAP_ADD_BUTTON_SKIN_ID);
      _mapAddButton.ToolTipInfo.Title = StringResources.MapSelectorView_MapAddButton_ToolTipTitle;
      _mapAddButton.Click += mapAddButton_Click;
      _mapAddButton.SkinApplied += button_SkinApplied;

      Controls.Add(_mapAddButton);
    }

    private void removeAddButton()
    {
      if(_mapAddButton == null)
      {
        return;
      }

      // The button is also removed from the layout's constraints so the layout keeps no reference
      // to the disposed control.
      var layout = (SpringLayout)Layout;

      Controls.Remove(_mapAddButton);
      layout.RemoveLayoutControl(_mapAddButton);

      _mapAddButton.Click -= mapAddButton_Click;
      _mapAddButton.SkinApplied -= button_SkinApplied;
      _mapAddButton.Dispose();
      _mapAddButton = null;
    }

    /// <summary>
    /// Создается барботажная кнопка для появления контекст-меню
    /// </summary>
    private void createDropDownButton()
    {
      _dropDownButton = _controlsFactory.CreateDropDownButton(DROPDOWN_BUTTON_SKIN_ID);
      _dropDownButton.SkinApplied += button_SkinApplied;
      _dropDownButton.DropDownMenu = createDropDownMenu();
      _dropDownButton.MenuDropDirection = MenuDropDirection.Down;
      _dropDownButton.DropDownOffset = new Point(MENU_OFFSET_X, MENU_OFFSET_Y);
      _dropDownButton.ToolTipInfo.Title = StringResources.MapSelectorView_DropDownMenuButton_ToolTipTitle;
      _dropDownButton.MenuShowing += dropDownButton_MenuShowing;

      Controls.Add(_dropDownButton);
      // Keeps the drop-down button drawn above the tab panel where their bounds overlap.
      Controls.BringToFront(_dropDownButton);
    }

    private IContextMenu createDropDownMenu()
    {
      return _controlsFactory.CreateContextMenu(CONTEXT_MENU_SKIN_ID);
    }

    /// <summary>
    /// Called from MenuShowing, so the menu always reflects the current tabs, visibility and
    /// selection. The skin is chosen by two tests: whether the tab's index is among the visible
    /// ones, and whether it is the selected map. Each item's key is the tab's MapId string.
    /// </summary>
    private void fillContextMenu()
    {
      _dropDownButton.DropDownMenu.Clear();

      IEnumerable<int> visibleIndexes = _tabPanel.GetVisibleIndexes();
      // Tabs are added from the last index down to the first.
      for(int i = _tabPanel.Tabs.Count - 1; i >= 0; i--)
      {
        string menuItemSkinId;

        IMapTab tab = _tabPanel.Tabs[i];
        if(!visibleIndexes.Contains(i))
        {
          menuItemSkinId = SelectedMapId == tab.MapId ? "{7776AF83-81F2-4828-A578-5BA21C85927F}" : "{C0039482-DDEF-4155-80F8-9208E83F785E}";
        }
        else
        {
          menuItemSkinId = SelectedMapId == tab.MapId ? "09AE8FC6-C3C8-432a-8316-19770264745B" : "54806B93-32FA-4873-9C7C-A63FFF475D30";
        }

        IMenuItem menuItem = _controlsFactory.CreateMenuItem(menuItemSkinId, tab.MapId.ToString(), null, tab.Text);
        menuItem.Click += menuItem_Click;

        _dropDownButton.DropDownMenu.Add(menuItem);
      }
    }

    private void arrangeButtons(bool showDropDownButton)
    {
      var layout = (SpringLayout)Layout;

      // All constraints are discarded and rebuilt on each call. Each button's right edge is tied
      // to the left edge of the next control, so the add button sits left of the drop-down button,
      // which sits left of the tabs.
      layout.DiscardConstraints();
      _dropDownButton.IsVisible = showDropDownButton;
      if(showDropDownButton)
      {
        layout.SetConstraint(Edge.Right, _dropDownButton, 0, Edge.Left, _tabPanel);
        if(canCreateMap())
        {
          layout.SetConstraint(Edge.Right, _mapAddButton, 0, Edge.Left, _dropDownButton);
        }
      }
      else
      {
        if(canCreateMap())
        {
          layout.SetConstraint(Edge.Right, _mapAddButton, 0, Edge.Left, _tabPanel);
        }
      }
    }

    private void clearTabs()
    {
      // Iterates over a copy because removeTab removes from Tabs during the loop.
      foreach(var tab in _tabPanel.Tabs.ToList())
      {
        removeTab(tab);
      }
    }

    private bool tryGetTab(Guid mapId, out IMapTab mapTab)
    {
      // Returns the first tab with a matching MapId, or false when none matches.
      mapTab = _tabPanel.Tabs.FirstOrDefault(tab => tab.MapId == mapId);
      return mapTab != null;
    }

    private IMapTab createMapTab(IMap map)
    {
      // Every tab receives the shared _mapNameEditor, so edits on any tab arrive at
      // mapNameEditor_TextChanged.
      IMapTab mapTab = _controlsFactory.CreateMapTab(MAP_TAB_SKIN_ID, map.Id, map.Name, _mapNameEditor);
      mapTab.MaximumSize = new Size(MaxTabWidth, TabHeight);
      mapTab.MinimumSize = new Size(MinTabWidth, TabHeight);
      mapTab.ToolTipInfo.Title = StringResources.MapSelectorView_Tab_ToolTipTitle;
      mapTab.ToolTipInfo.Text = map.Name;
      mapTab.IsEditMode = IsEditMode;
      mapTab.EditingStatus = map.EditingStatus;
      return mapTab;
    }

    private void addTab(IMap map)
    {
      _tabPanel.Add(createMapTab(map));
    }

    private void removeTab(IMapTab mapTab)
    {
      // Selection is cleared first so SelectedMapId never refers to a tab that is gone.
      if(SelectedMapId == mapTab.MapId)
      {
        SelectedMapId = Guid.Empty;
      }

      _tabPanel.Remove(mapTab);
      mapTab.Dispose();
    }

    /// <summary>
    /// Обработка события селектирования элемента контекст-меню.
    /// </summary>
    private void menuItem_Click(object sender, EventArgs e)
    {
      var menuItem = sender as IMenuItem;
      if(menuItem != null)
      {
        // The key was set from MapId.ToString() in fillContextMenu, so this parses it back into
        // the same Guid.
        _tabPanel.TryToSelectMap(new Guid(menuItem.Key));
      }
    }

    private void mapNameEditor_TextChanged(object sender, KeyValueDataEventArgs<IButtonWithEditableText, string> e)
    {
      IButtonWithEditableText editableButton = e.Key;
      IMapTab mapTab = editableButton as IMapTab;
      if(mapTab == null)
      {
        DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this).Debug("mapNameEditor_TextChanged: sender isn't IMapTab");
        return;
      }

      // Because the editor is shared, the tab may already have been removed; rename is requested
      // only for a tab still in the panel.
      if(_tabPanel.Tabs.Any(tab => tab.MapId == mapTab.MapId))
      {
        onMapRenameRequested(mapTab.MapId, e.Value);
      }
    }

    private void mapAddButton_Click(object sender, EventArgs e)
    {
      onMapCreationRequested();
    }

    private void button_SkinApplied(object sender, EventArgs e)
    {
      // Sizes the button to its preferred size once its skin is known. SetLayoutConstraints then
      // reads this width for the add button, and the drop-down button keeps matching sizes.
      var control = sender as IGraphicControl;
      if(control != null)
      {
        ((ILayoutableControl)control).Size = ((ILayoutItem)control).PreferredSize;
      }
    }

    private void dropDownButton_MenuShowing(object sender, EventArgs e)
    {
      // Rebuilding happens just before the menu opens, not when tabs change.
      fillContextMenu();
    }

    private void onMapCreationRequested()
    {
      // MapCreationRequested is raised via CallHelper, with this view as the sender.
      CallHelper.Call(MapCreationRequested, this);
    }

    private void onMapRenameRequested(Guid mapId, string name)
    {
      CallHelper.Call(MapRenameRequested, this, mapId, name);
    }

    private void onTabsCountChanged()
    {
      // TabsCountChanged is raised via CallHelper, with this view as the sender.
      CallHelper.Call(TabsCountChanged, this);
    }

    protected override Size GetPreferredSize(Size proposedSize)
    {
      // The layout's preferred size plus padding, passed through ApplySizeConstraints.
      return ApplySizeConstraints((((SpringLayout)Layout).GetPreferredLayoutSize(this)) + Padding.Size);
    }

  }
}
