/*
 * Places a slider control over the menu body's selected item and keeps it there. On each selection
 * change, the selected item's text is hidden and its text, font, tooltip, margins and indicator
 * flags are copied onto the slider. The slider's Y position follows the item, mapped into the
 * context menu's coordinates. Clicks on the slider are passed on to the selected item, and the
 * back button raises BackRequest with that item's parent. Clearing the menu body gives the item
 * back its text visibility and hides the slider.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.ContextMenu;
using DRAREREX.Framework.Utility;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
  public class SliderPresenter : IDisposable
  {
    public const string MENU_SLIDER_SKIN_ID = "3199EC42-9628-45e9-ACF4-634E457F8B9B";

    private readonly ContextMenu _contextMenu;
    private IMenuBody _menuBody;
    private readonly IMenuSlider _slider;
    /// <summary>
    /// Item the slider currently covers; its text is hidden while it is covered.
    /// </summary>
    private IMenuItem _selectedMenuItem;
    /// <summary>
    /// IsTextVisible value the covered item had before the slider hid its text; it is written back
    /// when the menu body is cleared.
    /// </summary>
    private bool _isTextVisibleToRestore;
    private bool _isDisposed;

    public SliderPresenter(ContextMenu contextMenu, IGraphicControlsFactory factory)
    {
      Guard.ArgumentNotNull(factory, "factory");
      _contextMenu = Guard.ArgumentNotNull(contextMenu, "contextMenu");

      _slider = factory.CreateMenuSlider(MENU_SLIDER_SKIN_ID);
      _slider.Layer = factory.LayerFactory.GetTopLayer();
      _slider.BackButtonClicked += slider_BackButtonClicked;
      _slider.SubMenuIndicatorClicked += slider_SubMenuIndicatorClicked;
      _slider.MouseClick += slider_MouseClick;
      _contextMenu.Controls.Add(_slider);
    }

    /// <summary>
    /// Raised with the selected item's parent when the slider's back button is clicked.
    /// </summary>
    public event DataEventHandler<IMenuItem> BackRequest;

    public IMenuSlider Slider
    {
      get { return _slider; }
    }

    public void Dispose()
    {
      if (_isDisposed)
        return;

      _slider.BackButtonClicked -= slider_BackButtonClicked;
      _slider.SubMenuIndicatorClicked -= slider_SubMenuIndicatorClicked;
      _slider.MouseClick -= slider_MouseClick;

      _isDisposed = true;
    }

    /// <summary>
    /// Unsubscribing first means the old body can no longer move or change the slider; bringing the
    /// slider to the front keeps it drawn above the body's items.
    /// </summary>
    public void SetMenuBody(IMenuBody menuBody)
    {
      if (menuBody == _menuBody)
        return;

      unsubscribeMenuBodyEvents();

      _menuBody = menuBody;

      if (_menuBody != null)
      {
        subscribeMenuBodyEvents();
        _contextMenu.Controls.BringToFront(_slider);
      }
      else
      {
        // With no body left, the covered item's text visibility is restored and the slider is
        // emptied and hidden.
        if (_selectedMenuItem != null)
          _selectedMenuItem.IsTextVisible = _isTextVisibleToRestore;

        _selectedMenuItem = null;
        _slider.Text = "";
        _slider.ToolTipInfo.Title = "";
        _slider.ToolTipInfo.Text = "";
        _slider.IsVisible = false;
      }
    }

    private void subscribeMenuBodyEvents()
    {
      if (_menuBody == null)
        return;

      _menuBody.SelectedItemChanged += menuBody_SelectedItemChanged;
      _menuBody.SelectedItemLocationChanged += menuBodySelectedItemLocationChanged;
    }

    private void unsubscribeMenuBodyEvents()
    {
      if (_menuBody == null)
        return;

      _menuBody.SelectedItemChanged -= menuBody_SelectedItemChanged;
      _menuBody.SelectedItemLocationChanged -= menuBodySelectedItemLocationChanged;
    }

    private void setVisibilityOfSelectedItem(bool isSelectedItemVisible)
    {
      if (_selectedMenuItem == null)
        return;

      _selectedMenuItem.IsTextVisible = isSelectedItemVisible;
    }

    /// <summary>
    /// Requires a selected item, so it runs only after setSelectedMenuItem. Example for the left
    /// margin: text margin 4, item padding 6 and body margin 11 give 4 + 6 + 11/2 = 15, using
    /// integer division.
    /// </summary>
    void setSliderProperties()
    {
      Debug.Assert(_selectedMenuItem != null, "_selectedMenuItem != null");
      _slider.Text = _selectedMenuItem.Text;
      setSliderLocation();
      _slider.Size = new Size(_slider.Width, _contextMenu.Style.SelectedMenuItemHeight);

      _slider.LeftTextMargin = _selectedMenuItem.SimpleButtonStyle.TextMargin.Left + _selectedMenuItem.Padding.Left +
                               _contextMenu.Style.MenuBodyMargin / 2;
      _slider.SubMenuIndicatorEastInset = MenuItem.GetSubMenuIndicatorEastInset(_selectedMenuItem.Padding);
      // The back button is shown only for nested items, which is what keeps
      // slider_BackButtonClicked from receiving a null parent in normal use.
      _slider.IsBackButtonVisible = _selectedMenuItem.ParentItem != null;
      _slider.IsSubMenuIndicatorVisible = _selectedMenuItem.IsUpperLevel && _selectedMenuItem.HasInlineSubMenu;
      _slider.IsSubMenuArrowVisible = _selectedMenuItem.IsUpperLevel && _selectedMenuItem.HasPopupSubMenu;
      _slider.ToolTipInfo.Title = _selectedMenuItem.ToolTipInfo.Title;
      _slider.ToolTipInfo.Text = _selectedMenuItem.ToolTipInfo.Text;
      _slider.IsVisible = true;
    }

    /// <summary>
    /// The order matters: the previous item's text is made visible again before the new item's
    /// visibility is saved and then hidden. Otherwise two items could stay hidden, or the saved
    /// value would be false.
    /// </summary>
    private void setSelectedMenuItem(IMenuItem selectedItem)
    {
      Slider.SetFontParams(selectedItem.SimpleButtonStyle.NormalLabelStyle.FontParams);

      setVisibilityOfSelectedItem(true);
      _isTextVisibleToRestore = selectedItem.IsTextVisible;
      _selectedMenuItem = selectedItem;
      _selectedMenuItem.SetBackButtonWidth(_slider.BackButtonWidth);
      setVisibilityOfSelectedItem(false);
    }

    private void setSliderLocation()
    {
      // The item's location is relative to the menu body, so it is converted to parent
      // coordinates; the slider always stays at X = 0.
      var yLocation = _menuBody.ClientPointToParent(_selectedMenuItem.Location).Y;
      _slider.Location = new Point(0, yLocation);
    }

    private void onBackRequest(IMenuItem item)
    {
      CallHelper.Call(BackRequest, this, item);
    }

    private void  menuBodySelectedItemLocationChanged(object sender, EventArgs e)
    {
      setSliderLocation();
    }

    private void menuBody_SelectedItemChanged(object sender, EventArgs e)
    {
      setSelectedMenuItem(_menuBody.SelectedItem);
      setSliderProperties();
    }

    private void slider_MouseClick(object sender, MouseEventArgs e)
    {
      if (_menuBody.SelectedItem != null)
        _menuBody.SelectedItem.PerformClick();
    }

    /// <summary>
    /// Items that are concrete MenuItem instances open their submenu; any other selected item
    /// receives a normal click instead.
    /// </summary>
    private void slider_SubMenuIndicatorClicked(object sender, EventArgs e)
    {
      var menuItem = _menuBody.SelectedItem as MenuItem;

      if (menuItem != null)
      {
        menuItem.ActivateSubMenu();
        return;
      }

      if (_menuBody.SelectedItem != null)
        _menuBody.SelectedItem.PerformClick();
    }

    private void slider_BackButtonClicked(object sender, EventArgs e)
    {
      onBackRequest(_menuBody.SelectedItem.ParentItem);
    }


  }
}
