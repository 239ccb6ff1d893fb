/*
 * Shows a strip of query tabs, with a drop-down button at its left edge that lists the tabs in a
 * menu when they don't all fit. UpdateQueryTabs rebuilds one button per query, sorted by name, in
 * an inner container. The first button is placed by hand at the right edge, and each later button
 * is constrained to end where the one before it begins, so moving the first button moves the whole
 * chain. updateTabsVisibility runs on selection, visibility and container resize. When the tabs
 * overflow it shifts the first button to keep the selected tab on screen and tells the menu which
 * tab indices are showing. Tab clicks and menu picks both raise QuerySelected and then press that
 * tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.ArchiveSearchQueryManager;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.DropDownButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.ArchiveQueries;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Combobox;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.ArchiveQueries
{
  public class ArchiveQueryView : Widget.Widget,
                                  IArchiveQueryView
  {
    public const String TAB_SKIN_ID = "{DF75459F-B326-418B-A11D-73B601CE00D9}";
    public const String TAB_TEXT_SKIN_ID = "{809FD79C-A792-41F3-8F34-FD207F85D943}";
    public const String DROPDOWN_BUTTON_SKIN_ID = "{258D00F9-8F76-43B0-A0A4-ADB7187A8231}";
    public const String CONTEXT_MENU_SKIN_ID = "{ADC19A4C-45A6-42DD-8D1E-696951626AA6}";
    /// <summary>
    /// Tabs autosize between 30 and 85 pixels wide at a fixed 20 high, and the view's own height is
    /// also set to 20.
    /// </summary>
    private const Int32 MINIMUM_TAB_WIDTH = 30;
    private const Int32 MAXIMUM_TAB_WIDTH = 85;
    private const Int32 TAB_HEIGHT = 20;
    private const Int32 WIDTH_OF_CONTEXT_MENU = 150;
    private const Int32 HEIGHT_OF_CONTEXT_MENU = 300;

    private readonly IGraphicControlsFactory _controlsFactory;

    private readonly ICompositeBackgroundButton _dropDownButton;
    private readonly IComboboxIntervalMenu _comboboxMenu;
    private readonly SpringLayout _layout;
    private readonly SpringLayout _buttonContainerLayout;
    private readonly IWidget _buttonContainer;
    private readonly IList<ICompositeBackgroundButton> _queryButtons = new List<ICompositeBackgroundButton>();

    /// <summary>
    /// Container X where the selected tab should start. It is kept across updates, so a resize
    /// shifts it by half the width change instead of resetting it.
    /// </summary>
    private Int32 _curSelectedTabPos;
    /// <summary>
    /// Container width at the last visibility update, used to work out how much the width changed
    /// since then.
    /// </summary>
    private Int32 _curButtonContainerWidth;

    private ICompositeBackgroundButton _selectedTab;

    /// <summary>
    /// The setter acts only on a real change: it returns the old tab to Normal and presses the new
    /// one, and null simply clears the pressed state.
    /// </summary>
    private ICompositeBackgroundButton selectedTab
    {
      get
      {
        return _selectedTab;
      }
      set
      {
        if (value != _selectedTab)
        {
          if (_selectedTab != null)
          {
            _selectedTab.State = ButtonState.Normal;
          }
          if (value != null)
          {
            value.State = ButtonState.Pressed;
          }
          _selectedTab = value;
        }
      }
    }

    public event DataEventHandler<String> QuerySelected;
    public event EventHandler RequestHideMenu;

    public ArchiveQueryView(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
      : base(renderer, controlsFactory.LayerFactory)
    {
      _controlsFactory = controlsFactory;

      _layout = new SpringLayout();
      Layout = _layout;

      _dropDownButton = _controlsFactory.CreateCompositeBackgroundButton(DROPDOWN_BUTTON_SKIN_ID);
      _dropDownButton.Layer = Layer;
      // Hidden until the tabs' total width exceeds the container.
      _dropDownButton.IsVisible = false;
      _dropDownButton.AutoSize = true;
      Controls.Add(_dropDownButton);

      _comboboxMenu = controlsFactory.CreateComboboxIntervalMenu(CONTEXT_MENU_SKIN_ID, 
                                                                 new ComboboxMenuArchiveQueryViewVisibilityStrategy(this));
      _comboboxMenu.Layer = Layer;
      _comboboxMenu.ItemSelected += comboboxMenu_ItemSelected;
      _comboboxMenu.VisibleChanged += comboboxMenu_VisibleChanged;
      // The menu hangs off the drop-down button, opens leftward and is capped at 150 by 300.
      _comboboxMenu.RelatedControl = _dropDownButton;
      _comboboxMenu.DropDownControl = _dropDownButton;
      _comboboxMenu.MaximumMenuSize = new Size(WIDTH_OF_CONTEXT_MENU, HEIGHT_OF_CONTEXT_MENU);
      _comboboxMenu.DropDirection = MenuDropDirection.Left;

      _buttonContainer = _controlsFactory.CreateWidget(String.Empty);
      _buttonContainer.Layer = Layer;
      _buttonContainer.ClientSizeChanged += buttonContainer_ClientSizeChanged;
      // The container gets its own layout so setButtonsConstraints can discard and rebuild just
      // the tab chain without touching the outer constraints.
      _buttonContainer.Layout = _buttonContainerLayout = new SpringLayout();
      Controls.Add(_buttonContainer);

      setConstraints();
      // Only the height is fixed here; the current width is kept.
      Size = new Size(Width, TAB_HEIGHT);

      _curSelectedTabPos = 0;
      // Seeds the last-known width, so the first resize difference is measured from the size after
      // construction.
      _curButtonContainerWidth = _buttonContainer.Width;
    }

    public void UpdateQueryTabs(IEnumerable<IQuery> queries, IQuery selectedQuery)
    {
      clearView();

      addTabs(queries);

      // Keeps the drop-down button ahead of the rebuilt container in the control order.
      Controls.BringToFront(_dropDownButton);

      // With no selected query, no tab is pressed by this call.
      if (selectedQuery != null)
      {
        setSelectedTab(selectedQuery.Id);
      }
    }

    public void ChangeSelectedTab(String name)
    {
      setSelectedTab(name);
    }

    public override void Dispose()
    {
      clearView();

      _comboboxMenu.ItemSelected -= comboboxMenu_ItemSelected;
      _comboboxMenu.VisibleChanged -= comboboxMenu_VisibleChanged;
      _comboboxMenu.Dispose();

      base.Dispose();
    }

    protected override void OnVisibleChanged()
    {
      // updateTabsVisibility returns early while hidden, so the strip is laid out again once the
      // view is shown.
      updateTabsVisibility();

      base.OnVisibleChanged();
    }

    private void addTabs(IEnumerable<IQuery> queries)
    {
      // Name order fixes the tab indices: index 0 sits at the right end. The Tag holds the query
      // Id, which clicks, menu items and setSelectedTab use to find a tab.
      foreach (var query in queries.OrderBy(q => q.Name))
      {
        var tab = _controlsFactory.CreateCompositeBackgroundButton(TAB_SKIN_ID, TAB_TEXT_SKIN_ID);
        tab.Text = query.Name;
        tab.Tag = query.Id;
        tab.ToolTipInfo.Title = query.Name;
        tab.Click += tab_Click;
        tab.Layer = Layer;
        tab.AutoSize = true;
        tab.MinimumSize = new Size(MINIMUM_TAB_WIDTH, TAB_HEIGHT);
        tab.MaximumSize = new Size(MAXIMUM_TAB_WIDTH, TAB_HEIGHT);
        _buttonContainer.Controls.Add(tab);
        _queryButtons.Add(tab);
      }

      setButtonsConstraints();
    }

    private void setConstraints()
    {
      _layout.SetConstraint(Edge.Top, _dropDownButton, 0, Edge.Top, this);
      _layout.SetConstraint(Edge.Bottom, _dropDownButton, 0, Edge.Bottom, this);
      _layout.SetConstraint(Edge.Left, _dropDownButton, 0, Edge.Left, this);

      _layout.SetConstraint(Edge.Top, _buttonContainer, 0, Edge.Top, this);
      _layout.SetConstraint(Edge.Bottom, _buttonContainer, 0, Edge.Bottom, this);
      // The container spans from the drop-down button's right edge to the view's right edge.
      _layout.SetConstraint(Edge.Left, _buttonContainer, 0, Edge.Right, _dropDownButton);
      _layout.SetConstraint(Edge.Right, _buttonContainer, 0, Edge.Right, this);
    }

    private void setButtonsConstraints()
    {
      // Old constraints refer to the disposed buttons, so the chain is rebuilt from scratch.
      _buttonContainerLayout.DiscardConstraints();

      ICompositeBackgroundButton lastButton = null;
      foreach (var button in _queryButtons)
      {
        _buttonContainerLayout.SetConstraint(Edge.Top, button, 0, Edge.Top, _buttonContainer);
        _buttonContainerLayout.SetConstraint(Edge.Bottom, button, 0, Edge.Bottom, _buttonContainer);
        if (lastButton == null)
        {
          // The first button is placed by Location rather than by a constraint, so
          // adjustTabsBySelected can move it. Here its right edge meets the container's right
          // edge.
          button.Location = new Point(_buttonContainer.Width - button.Width, button.Location.Y);
        }
        else
        {
          // Each later button's right edge is tied to the previous button's left edge, so the
          // strip grows leftward and overflowing tabs go below X 0.
          _buttonContainerLayout.SetConstraint(Edge.Right, button, 0, Edge.Left, lastButton);
        }
        lastButton = button;
      }
    }

    private void tab_Click(object sender, EventArgs e)
    {
      var tab = sender as ICompositeBackgroundButton;
      if (tab != null)
      {
        var queryId = tab.Tag as String;
        if (queryId != null)
        {
          onQuerySelected(queryId);
        }
      }
    }

    private void clearView()
    {
      // Buttons are removed from the container before they are unhooked and disposed.
      _buttonContainer.Controls.Clear();
      
      foreach (var button in _queryButtons)
      {
        button.Click -= tab_Click;
        button.Dispose();
      }
      _queryButtons.Clear();

      _dropDownButton.IsVisible = false;
    }

    private void onQuerySelected(String queryId)
    {
      // The event fires before the pressed tab changes, so handlers still see the old selection on
      // screen.
      CallHelper.Call(QuerySelected, this, queryId);

      setSelectedTab(queryId);
    }

    private Pair<Int32, Int32> getTabsVisibleInterval()
    {
      // Gives the lowest index whose right edge is inside the container and the highest whose left
      // edge is at or after 0. With width 200, tab widths 50, 60, 70, 80 and the first tab at X
      // 210, the tabs span 210–260, 150–210, 80–150 and 0–80, so the interval is (2, 3).
      var firstVisibleButton = _queryButtons.FirstOrDefault(button => button.Bounds.Right <= _buttonContainer.Width);
      var lastVisibleButton = _queryButtons.LastOrDefault(button => button.Bounds.Left >= 0);

      return new Pair<Int32, Int32>(_queryButtons.IndexOf(firstVisibleButton), _queryButtons.IndexOf(lastVisibleButton));
    }

    private void updateTabsVisibility(Boolean noHideMenu = false)
    {
      if (!IsVisible || _queryButtons.Count <= 0)
      {
        return;
      }

      // If the selected tab isn't in the list, for example when it is null, the first tab is used
      // at its current X.
      var selTab = _queryButtons.IndexOf(selectedTab);

      if (selTab < 0)
      {
        selTab = 0;
        _curSelectedTabPos = _queryButtons[0].Location.X;
      }

      var newWidth = _buttonContainer.Width;
      // The difference is positive when the container grew.
      var diffWidth = newWidth - _curButtonContainerWidth;
      _curButtonContainerWidth = newWidth;

      var totalButtonsWidth = _queryButtons.Sum(button => button.Width);

      // Equal widths still count as fitting, so the drop-down appears only on a strict overflow.
      if (totalButtonsWidth > newWidth)
      {
        _dropDownButton.IsVisible = _dropDownButton.IsEnabled = true;

        adjustTabsBySelected(selTab, newWidth, diffWidth, totalButtonsWidth);

        var visibleTabsInterval = getTabsVisibleInterval();
        _comboboxMenu.SetInterval(visibleTabsInterval.First, visibleTabsInterval.Second);
      }
      else
      {
        _dropDownButton.IsVisible = _dropDownButton.IsEnabled = false;

        // Everything fits, so the first tab returns to the right edge and the whole chain shows.
        _queryButtons[0].Location = new Point(newWidth - _queryButtons[0].Width, _queryButtons[0].Location.Y);
        _curSelectedTabPos = _queryButtons[selTab].Location.X;

        // noHideMenu is true only on a container resize. An open menu then stays open with every
        // index marked as shown; otherwise listeners are asked to hide it.
        if (noHideMenu && _comboboxMenu.IsVisible)
        {
          _comboboxMenu.SetInterval(0, _queryButtons.Count - 1);
        }
        else
        {
          onRequestHideMenu();
        }
      }
    }

    private void adjustTabsBySelected(Int32 selTab, Int32 newWidth, Int32 diffWidth, Int32 totalButtonsWidth)
    {
      // The selected tab moves by half the width change and is then clamped so it lies within 0 to
      // newWidth minus its width.
      _curSelectedTabPos += diffWidth / 2;

      if (_curSelectedTabPos < 0)
      {
        _curSelectedTabPos = 0;
      }
      else if (_curSelectedTabPos + _queryButtons[selTab].Width > newWidth)
      {
        _curSelectedTabPos = newWidth - _queryButtons[selTab].Width;
      }

      // This is the distance from the selected tab's X to the first tab's X. With widths 50, 60,
      // 70, 80 and selTab 2 it is 60 + 70 = 130, so a selected position of 100 gives
      // firstButtonPos 230.
      var locationDiff = calculateTabsLocationDiff(0, selTab);

      var firstButtonPos = _curSelectedTabPos + locationDiff;
      var alreadySetFirstBtnPos = false;

      // Below newWidth minus the first tab's width, a gap would open at the right. In the example
      // that floor is 200 − 50 = 150.
      if (firstButtonPos < newWidth - _queryButtons[0].Width)   //firstButtonPos too low
      {
        firstButtonPos = newWidth - _queryButtons[0].Width;
        alreadySetFirstBtnPos = true;
      }
      else
      {
        var firstButtonLeftMaxPos = totalButtonsWidth - _queryButtons[0].Width;

        // Above total minus the first tab's width, the leftmost tab would start past 0 and leave a
        // gap at the left. In the example 230 exceeds 260 − 50 = 210, so it becomes 210.
        if (firstButtonPos - firstButtonLeftMaxPos > 0)    //firstButtonPos too high
        {
          firstButtonPos = firstButtonLeftMaxPos;
          alreadySetFirstBtnPos = true;
        }
      }

      if (alreadySetFirstBtnPos)
      {
        // The stored position is recomputed from the clamped first tab so it matches where the
        // selected tab really lands: 210 − 130 = 80 in the example.
        _curSelectedTabPos = firstButtonPos - locationDiff;
      }

      _queryButtons[0].Location = new Point(firstButtonPos, _queryButtons[0].Location.Y);
    }

    private Int32 calculateTabsLocationDiff(Int32 startIndex, Int32 endIndex)
    {
      var locationDiff = 0;
      // Sums the widths of indices startIndex+1 through endIndex, and returns 0 when endIndex is
      // not above startIndex.
      for (var button = endIndex; button > startIndex; button--)
      {
        locationDiff += _queryButtons[button].Width;
      }

      return locationDiff;
    }

    private void comboboxMenu_ItemSelected(object sender, DataEventArgs<IComboboxItem> e)
    {
      var selectedItem = e.Data;
      if (selectedItem != null)
      {
        // Menu item tags are the query ids taken from the tab tags.
        var queryId = selectedItem.Tag as String;
        if (queryId != null)
        {
          onQuerySelected(queryId);
        }
      }
    }

    private void setSelectedTab(String queryId)
    {
      selectedTab = getQueryButton(queryId);

      // With no matching tab, the position resets to 0.
      _curSelectedTabPos = selectedTab == null ? 0 : selectedTab.Location.X;

      updateTabsVisibility();
    }

    private ICompositeBackgroundButton getQueryButton(String queryId)
    {
      // An empty id matches no tab, so selection is cleared.
      if (queryId != String.Empty)
      {
        return _queryButtons.FirstOrDefault(b =>
                                            {
                                              var tag = b.Tag as string;
                                              return tag != null && tag == queryId;
                                            });
      }

      return null;
    }
    
    private void comboboxMenu_VisibleChanged(object sender, EventArgs e)
    {
      // Items are rebuilt each time the menu opens so they match the current tabs. ToDictionary
      // throws if two tabs share a query id.
      if (_comboboxMenu.IsVisible)
      {
        _dropDownButton.State = ButtonState.Pressed;

        // Menu items are keyed by the tabs' query ids, and the visible interval tells the
        // menu which tabs are already on the strip.
        var itemMap = _queryButtons.ToDictionary(button => (Object) button.Tag, button => button.Text);
        var visibleTabsInterval = getTabsVisibleInterval();
        _comboboxMenu.UpdateItems(itemMap, visibleTabsInterval.First, visibleTabsInterval.Second);
      }
      else
      {
        _dropDownButton.State = ButtonState.Normal;
      }
    }

    private void buttonContainer_ClientSizeChanged(object sender, EventArgs e)
    {
      // True here, so a resize keeps an open menu open instead of asking to hide it.
      updateTabsVisibility(true);
    }

    private void onRequestHideMenu()
    {
      // Raised when all tabs fit and the menu is not being kept open.
      CallHelper.Call(RequestHideMenu, this);
    }
  }
}
