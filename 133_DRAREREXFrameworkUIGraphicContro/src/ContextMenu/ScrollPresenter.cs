/*
 * Scrolls the context menu's body with two buttons placed on the top layer and with the mouse
 * wheel. Pressing a button, or turning the wheel, stores a direction, sets the activated flag and
 * turns on the context menu's animation. While that flag is set, each PrepareScene call shifts the
 * body so the next hidden item in that direction comes into view. Releasing the button clears the
 * flag; a wheel turn clears it after a delay. SetMenuBody must be given a body before PrepareScene
 * or SetScrollButtonEnabled runs, because both read _menuBody without a null check.
 */
using System;
using System.Reactive.Disposables;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.GraphicControls.ContextMenu;
using DRAREREX.Framework.Utility;
using MouseEventHandler = System.Windows.Forms.MouseEventHandler;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
  public class ScrollPresenter : IDisposable
  {
    public const string SCROLLING_UP_SIMPLE_BUTTON_SKIN_ID = "B0A01EF1-81D6-4658-8A22-B95AF1F2410D";
    public const string SCROLLING_DOWN_SIMPLE_BUTTON_SKIN_ID = "8AF14395-C9F7-44c2-BEC1-0330AD1759A0";

    /// <summary>
    /// The wheel maps onto these through Math.Sign, so a positive wheel delta scrolls up and a
    /// negative one scrolls down.
    /// </summary>
    private const int DOWN_DIRECTION = -1;
    private const int UP_DIRECTION = 1;

    private ISimpleButton _scrollingButtonUp;
    private ISimpleButton _scrollingButtonDown;

    private readonly IGraphicControlsFactory _factory;
    private readonly ContextMenu _contextMenu;
    private IMenuBody _menuBody;

    private bool _isScrollingEnabled;
    private bool _isScrollingActivated;
    private int _scrollingDirection;

    private bool _isDisposed;

    /// <summary>
    /// Pending delayed stop from the last wheel event; startScrolling disposes it so that a newer
    /// wheel turn or button press is not cut short by an older timer.
    /// </summary>
    private CancellationDisposable _scrollingCancellation;

    public ScrollPresenter(ContextMenu contextMenu, IGraphicControlsFactory factory)
    {
      _factory = Guard.ArgumentNotNull(factory, "factory");
      _contextMenu = Guard.ArgumentNotNull(contextMenu, "contextMenu");

      createScrollingButtons();
    }

    /// <summary>
    /// Detaches only the button handlers; a second call returns at once.
    /// </summary>
    public void Dispose()
    {
      if (_isDisposed)
        return;

      this.ButtonUp.MouseDown -= scrollingButtonUp_MouseDown;
      this.ButtonUp.MouseUp -= scrollingButton_MouseUp;
      this.ButtonDown.MouseDown -= scrollingButtonDown_MouseDown;
      this.ButtonDown.MouseUp -= scrollingButton_MouseUp;

      _isDisposed = true;
    }

    /// <summary>
    /// Shows or hides both buttons; whether they can be clicked is set separately by
    /// SetScrollButtonEnabled.
    /// </summary>
    public bool IsScrollingEnabled
    {
      get { return _isScrollingEnabled; }
      set
      {
        _isScrollingEnabled = value;
        this.ButtonDown.IsVisible = _isScrollingEnabled;
        this.ButtonUp.IsVisible = _isScrollingEnabled;
      }
    }

    /// <summary>
    /// Passing the current body again does nothing; the old body's handlers are removed before the
    /// new one is stored, so events from it stop arriving.
    /// </summary>
    public void SetMenuBody(IMenuBody menuBody)
    {
      if (menuBody == _menuBody)
        return;

      if(_menuBody != null)
      {
        _menuBody.SelectedItemChanged -= menuBody_SelectedItemChanged;
        _menuBody.MouseWheel -= menuBody_MouseWheel;
      }

      _menuBody = menuBody;

      if (_menuBody != null)
      {
        _menuBody.SelectedItemChanged += menuBody_SelectedItemChanged;
        _menuBody.MouseWheel += menuBody_MouseWheel;
        SetScrollButtonEnabled();
      }
    }

    /// <summary>
    /// A zero delta gives direction 0, which matches neither constant, so the next PrepareScene
    /// finds no item and deactivates scrolling.
    /// </summary>
    private void menuBody_MouseWheel(object sender, ChainedMouseEventArgs e)
    {
      startScrolling(Math.Sign(e.Delta));
      
      _scrollingCancellation = new CancellationDisposable();
      // Clears the activated flag after 250 ms unless another wheel turn or button press disposes
      // this token first.
      CallHelper.Delay(250, stopScrolling, _scrollingCancellation.Token );

      // Marks the wheel event as handled by this presenter.
      e.Trapped = true;
    }

    public IGraphicControl ButtonUp
    {
      get { return _scrollingButtonUp; }
    }

    public IGraphicControl ButtonDown
    {
      get { return _scrollingButtonDown; }
    }

    /// <summary>
    /// Runs one scroll step and does nothing unless scrolling is activated.
    /// </summary>
    public void PrepareScene()
    {
      if (!_isScrollingActivated)
        return;

      var item = getNextInvisibleItem();

      // Once nothing is hidden in the current direction, scrolling stops, the buttons are
      // refreshed and the menu's animation is switched off.
      if (item == null)
      {
        _isScrollingActivated = false;
        SetScrollButtonEnabled();
        _contextMenu.IsAnimationActive = false;
        return;
      }

      var offset = 0;

      // Down: for an item with Bottom 130 in a body 100 high, offset is 30 and TopItemLocation
      // drops by 30.
      if (_scrollingDirection == DOWN_DIRECTION)
        offset = item.Bounds.Bottom - _menuBody.Height;

      // Up: for an item with Top -20, offset is 20 and TopItemLocation rises by 20, since the
      // direction multiplier is +1.
      if (_scrollingDirection == UP_DIRECTION)
        offset = Math.Abs(item.Bounds.Top);

      _menuBody.TopItemLocation += (_scrollingDirection*offset);
      _menuBody.InvalidateLayout();

      SetScrollButtonEnabled();
    }

    /// <summary>
    /// Each button is enabled only while an item is hidden past its edge.
    /// </summary>
    public void SetScrollButtonEnabled()
    {
      var bottomItem = _menuBody.GetBottomInvisibleItem();
      ButtonDown.IsEnabled =  bottomItem != null;

      var topItem = _menuBody.GetTopInvisibleItem();
      ButtonUp.IsEnabled = topItem != null;
    }

    /// <summary>
    /// Returns null for any direction other than the two constants.
    /// </summary>
    private IMenuItem getNextInvisibleItem()
    {
      IMenuItem item = null;

      if (_scrollingDirection == DOWN_DIRECTION)
        item = _menuBody.GetBottomInvisibleItem();

      if (_scrollingDirection == UP_DIRECTION)
        item = _menuBody.GetTopInvisibleItem();

      return item;
    }

    private void scrollingButtonDown_MouseDown(object sender, MouseEventArgs e)
    {
      startScrolling(DOWN_DIRECTION);
    }

    private void scrollingButton_MouseUp(object sender, MouseEventArgs e)
    {
      stopScrolling();
    }

    private void scrollingButtonUp_MouseDown(object sender, MouseEventArgs e)
    {
      startScrolling(UP_DIRECTION);
    }

    private void startScrolling(int direction)
    {
      _scrollingCancellation?.Dispose();
      _scrollingDirection = direction;
      _isScrollingActivated = true;
      _contextMenu.IsAnimationActive = true;
    }

    private void stopScrolling()
    {
      _isScrollingActivated = false;
    }

    /// <summary>
    /// Both buttons use the same top layer and the same MouseUp handler, so releasing either one
    /// stops scrolling.
    /// </summary>
    private void createScrollingButtons()
    {
      _scrollingButtonUp = _factory.CreateSimpleButton(SCROLLING_UP_SIMPLE_BUTTON_SKIN_ID);
      _scrollingButtonUp.Layer = _factory.LayerFactory.GetTopLayer();
      ButtonUp.MouseDown += scrollingButtonUp_MouseDown;
      ButtonUp.MouseUp += scrollingButton_MouseUp;
      _contextMenu.Controls.Add(ButtonUp);

      _scrollingButtonDown = _factory.CreateSimpleButton(SCROLLING_DOWN_SIMPLE_BUTTON_SKIN_ID);
      _scrollingButtonDown.Layer = _factory.LayerFactory.GetTopLayer();
      ButtonDown.MouseDown += scrollingButtonDown_MouseDown;
      ButtonDown.MouseUp += scrollingButton_MouseUp;
      _contextMenu.Controls.Add(ButtonDown);
    }

    private void menuBody_SelectedItemChanged(object sender, EventArgs eventArgs)
    {
      SetScrollButtonEnabled();
    }

  }
}
