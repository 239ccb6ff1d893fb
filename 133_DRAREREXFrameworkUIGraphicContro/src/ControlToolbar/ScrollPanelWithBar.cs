/*
 * A scroll panel that adds a scroll bar between its up and down buttons inside a right-hand
 * container. Dragging the bar scrolls the content and refreshes the buttons. Each refresh of the
 * buttons' enabled state also recomputes the bar's range and visible window. The container's width
 * comes from the up button once that button has a positive width. When the bar is hidden, the
 * container collapses to zero width and ControlPanel, whose right edge is pinned to the
 * container's left edge, widens to fill the space.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ScrollBar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.ControlToolbar
{
  public class ScrollPanelWithBar : ScrollPanelWithButtons
  {
    public const string SCROLL_BAR_SKIN_ID = "{04B73A2E-BFDA-4A86-96FB-252C04F0251F}";

    public Color ScrollBarColor {
      get => _scrollBar.BackgroundColor;
      set => _scrollBar.BackgroundColor = value;
    }

    /// <summary>
    /// The width left for content once the scroll container and horizontal padding are taken out.
    /// </summary>
    public override int ContainerWidth => ClientSize.Width - ScrollBarContainer.Width - Padding.Horizontal;

    public override bool CanShowScrollBar {
      get => base.CanShowScrollBar;
      set {
        base.CanShowScrollBar = value;
        setScrollbarVisibility();
      }
    }

    private readonly IScrollBar _scrollBar;
    private int _scrollContainerWidth;

    public ScrollPanelWithBar(
      string skinId,
      IGraphicControlsFactory controlsFactory,
      IGraphicControlRenderer renderer,
      string scrollUpButtonSkinId,
      string scrollDownButtonSkinId)
      : base(skinId, controlsFactory, renderer, scrollUpButtonSkinId, scrollDownButtonSkinId)
    {
      _scrollBar = controlsFactory.CreateScrollBar(SCROLL_BAR_SKIN_ID);
      _scrollBar.PositionChanged += scrollBar_PositionChanged;
      _scrollBar.IsEnabled = false;
      ScrollUpButton.IsEnabled = false;
      ScrollDownButton.IsEnabled = false;
      ScrollUpButton.SizeChanged += scrollUpButton_SizeChanged;
      ScrollBarContainer.Controls.Add(_scrollBar);
      // The container is detached from its inherited constraints and pinned to the panel's top,
      // bottom and right, so it always spans the full height.
      SpringLayout.RemoveLayoutControl(ScrollBarContainer);
      SpringLayout.SetConstraint(Edge.Top, ScrollBarContainer, 0, Edge.Top, this);
      SpringLayout.SetConstraint(Edge.Bottom, ScrollBarContainer, 0, Edge.Bottom, this);
      SpringLayout.SetConstraint(Edge.Right, ScrollBarContainer, 0, Edge.Right, this);
    }

    private void scrollUpButton_SizeChanged(object sender, EventArgs e)
    {
      // Widths of zero or less are ignored, so visibility is never computed from an unsized
      // button.
      if (ScrollUpButtonSize.Width <= 0)
        return;
      _scrollContainerWidth = ScrollUpButtonSize.Width;
      setScrollbarVisibility();
    }

    private void scrollBar_PositionChanged(object sender, EventArgs e)
    {
      UpdateLastUserScrollTime();
      // Bar positions count downward as positive values, while scroll positions are zero or
      // negative (see the clamp below). Example: a bar position of 40 scrolls to -40.
      ScrollTo(-_scrollBar.Position, false);
      UpdateScrollButtonsEnable();
    }

    private void setScrollBarParameters()
    {
      // With both buttons disabled there is nothing to scroll, so the bar's window is stretched
      // over its whole range and the bar is disabled.
      if (!ScrollUpButton.IsEnabled && !ScrollDownButton.IsEnabled)
      {
        if (_scrollBar.MaximumScrollRange > 0)
          _scrollBar.SetVisibleRangeHeight(_scrollBar.MinimumScrollRange, _scrollBar.MaximumScrollRange);
        _scrollBar.IsEnabled = false;
        setScrollbarVisibility();
      }
      else
      {
        _scrollBar.IsEnabled = true;
        _scrollBar.MinimumScrollRange = 0;
        _scrollBar.MaximumScrollRange = MaxScrollPosition;
        // Example: a scroll position of -120, height 300 and vertical padding 10 give a visible
        // window of 120 to 410. The bar is disabled when all content fits, that is, when the
        // window ends at MaxScrollPosition while unscrolled. Comparing the position before and
        // after lets a thumb move caused by SetVisibleRangeHeight raise OnScrollPerformed.
        int topVisiblePosition = -CurrentScrollPosition.FitToInterval(int.MinValue, 0);
        int bottomVisiblePosition = topVisiblePosition + Height - Padding.Vertical;
        if (bottomVisiblePosition > 0)
        {
          int position = _scrollBar.Position;
          _scrollBar.SetVisibleRangeHeight(topVisiblePosition, bottomVisiblePosition);
          if (bottomVisiblePosition == MaxScrollPosition && CurrentScrollPosition == 0)
            _scrollBar.IsEnabled = false;
          if (position != _scrollBar.Position)
            OnScrollPerformed();
        }
        setScrollbarVisibility();
      }
    }

    private void setScrollbarVisibility()
    {
      // While the container's width is still unknown, visibility is left unchanged.
      if (_scrollContainerWidth == 0)
        return;
      // The bar and both buttons are shown only when CanShowScrollBar is set and the bar is
      // enabled or disabled bars are allowed to remain visible.
      bool scrollBarVisible = (!IsHideScrollBarWhenDisabled || _scrollBar.IsEnabled) && CanShowScrollBar;
      _scrollBar.IsVisible = scrollBarVisible;
      ScrollUpButton.IsVisible = scrollBarVisible;
      ScrollDownButton.IsVisible = scrollBarVisible;
      ScrollBarContainer.Size = scrollBarVisible ? new Size(_scrollContainerWidth, ScrollBarContainer.Height) : new Size(0, ScrollBarContainer.Height);
    }

    protected override void SetConstraints()
    {
      // Inside the container, the up button is pinned to the top and the down button to the
      // bottom, with the bar filling the gap between them at the up button's width. ControlPanel
      // then spans from the panel's left edge to the container.
      SpringLayout springLayout = new SpringLayout();
      ScrollBarContainer.Layout = springLayout;
      springLayout.SetConstraint(Edge.Top, ScrollUpButton, 0, Edge.Top, ScrollBarContainer);
      springLayout.SetConstraint(Edge.Left, ScrollUpButton, 0, Edge.Left, ScrollBarContainer);
      springLayout.SetConstraint(Edge.Right, ScrollUpButton, 0, Edge.Right, ScrollBarContainer);
      
      springLayout.SetConstraint(Edge.Bottom, ScrollDownButton, 0, Edge.Bottom, ScrollBarContainer);
      springLayout.SetConstraint(Edge.Left, ScrollDownButton, 0, Edge.Left, ScrollBarContainer);
      springLayout.SetConstraint(Edge.Right, ScrollDownButton, 0, Edge.Right, ScrollBarContainer);
      springLayout.SetConstraint(Edge.Top, _scrollBar, 0, Edge.Bottom, ScrollUpButton);
      springLayout.SetConstraint(Edge.Bottom, _scrollBar, 0, Edge.Top, ScrollDownButton);
      springLayout.SetConstraint(Edge.Right, _scrollBar, 0, Edge.Right, ScrollUpButton);
      springLayout.SetConstraint(Edge.Left, _scrollBar, 0, Edge.Left, ScrollUpButton);
      SpringLayout.SetConstraint(Edge.Left, ControlPanel, 0, Edge.Left, this);
      SpringLayout.SetConstraint(Edge.Right, ControlPanel, 0, Edge.Left, ScrollBarContainer);
    }

    protected override void UpdateScrollButtonsEnable()
    {
      base.UpdateScrollButtonsEnable();
      setScrollBarParameters();
    }

    protected override Size GetPreferredSize(Size proposedSize)
    {
      // With AutoSize, the size is the table's columns times the control width and its rows times
      // the control height, plus padding. Example: 3×2 controls of 50×40 give 150×80 plus padding.
      // If that exceeds the maximum height, the scroll container's width is added for the bar.
      if (!AutoSize)
        return base.GetPreferredSize(proposedSize);
      int tableWidth;
      int tableHeight;
      ControlPanel.GetTableDimensions(proposedSize, out tableWidth, out tableHeight);
      proposedSize = new Size(ControlSize.Width * tableWidth, ControlSize.Height * tableHeight);
      proposedSize += Padding.Size;
      if (proposedSize.Height > MaximumSize.Height)
        proposedSize.Width += _scrollContainerWidth;
      return ApplySizeConstraints(proposedSize);
    }

    /// <summary>
    /// With AutoSize, the control panel gets the full height and the width less horizontal padding.
    /// </summary>
    protected override Size GetSizeForControlPanel() => !AutoSize ? base.GetSizeForControlPanel() : new Size(Width - Padding.Horizontal, Height);
  }
}
