/*
 * A context-menu header row: a text label with an optional back button on the left, and on the
 * right an optional sub-menu indicator button and arrow image, all placed by a SpringLayout. Each
 * visibility setter re-pins the label's edges so the text fills whatever space the visible side
 * controls leave. OnSkinApplied copies sizes and offsets from Style and sets every constraint, so
 * Style must be assigned before the skin is applied. Hovering swaps between the two backgrounds in
 * Style. Indicator button clicks are raised again as SubMenuIndicatorClicked.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ContextMenu;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ImageBox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.Utility;
using System;
using System.Drawing;

namespace DRAREREX.Framework.UI.GraphicControls.ContextMenu
{
  public class MenuSlider : Widget.Widget, IMenuSlider
  {
    /// <summary>
    /// Handlers are attached straight to the back button's Click event, so they receive the sender
    /// the button raises with, not this slider.
    /// </summary>
    public event EventHandler BackButtonClicked {
      add { _backButton.Click += value; }
      remove { _backButton.Click -= value; }
    }

    public event EventHandler SubMenuIndicatorClicked;

    public bool IsBackButtonVisible {
      get => _backButton.IsVisible;
      set {
        _backButton.IsVisible = value;
        // The label's left anchor depends on whether the back button is shown, so it is re-pinned
        // here; the cast relies on the SpringLayout assigned in the constructor.
        setLayoutConstraintsOfTextLabel(_textLabel, (SpringLayout)Layout);
      }
    }

    public int BackButtonWidth => _backButton.Width;

    public bool IsSubMenuIndicatorVisible {
      get => _subMenuIndicatorButton.IsVisible;
      set {
        _subMenuIndicatorButton.IsVisible = value;
        setLayoutConstraintsOfTextLabel(_textLabel, (SpringLayout)Layout);
      }
    }

    public bool IsSubMenuArrowVisible {
      get => _subMenuIndicatorArrow.IsVisible;
      set {
        _subMenuIndicatorArrow.IsVisible = value;
        // The arrow takes its size from its image only when it becomes visible; hiding it leaves
        // its size as it was.
        if (value)
          updateSubMenuArrowSize();
        setLayoutConstraintsOfTextLabel(_textLabel, (SpringLayout)Layout);
      }
    }

    public int SubMenuIndicatorEastInset {
      get => _subMenuIndicatorEastInset;
      set {
        // Skips the re-layout when the value is unchanged. The arrow's offset is recomputed only
        // if a SpringLayout is in place.
        if (_subMenuIndicatorEastInset == value)
          return;

        _subMenuIndicatorEastInset = value;

        if (Layout is SpringLayout layout)
          setLayoutConstraintsOfSubMenuIndicatorArrow(layout);
      }
    }

    /// <summary>
    /// Write-only, and read only by setLayoutConstraintsOfTextLabel, so a new margin takes effect
    /// on the next visibility change or skin application.
    /// </summary>
    public int LeftTextMargin { set => _leftTextMargin = value; }

    public string Text {
      get => _textLabel.Text;
      set {
        _textLabel.Text = value;
        }
    }

    public const string SLIDER_TEXT_LABEL_SKIN_ID = "966BA947-CB17-4c49-8745-9C6B2979359C";
    public const string SLIDER_PARENT_TEXT_LABEL_SKIN_ID = "33BD2456-1679-4a56-B277-0A6A6EDAECC7";

    public const string BACK_SIMPLE_BUTTON_SKIN_ID = "9058DE01-E694-4ee6-8C18-7EC3F91B6762";

    private readonly ISimpleButton _backButton;

    private readonly ISimpleButton _subMenuIndicatorButton;

    private readonly IImageBox _subMenuIndicatorArrow;



    private int _subMenuIndicatorEastInset;


    private int _leftTextMargin;


    private readonly ILabel _textLabel;

    public void SetFontParams(ThemeColoredFont coloredFont)
    {
        this._textLabel.Style.FontParams = coloredFont;
    }


    public MenuSlider(string skinId, IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
      : base(skinId, renderer, factory.LayerFactory)
    {
      Guard.ArgumentNotNull(factory, nameof (factory));
      ZOrder = 1;
      // The layout must exist before any visibility setter runs, because those setters cast Layout
      // to SpringLayout.
      Layout = new SpringLayout();
      _backButton = factory.CreateSimpleButton(BACK_SIMPLE_BUTTON_SKIN_ID);
      _backButton.IsVisible = false;
      _backButton.ZOrder = 2;
      Controls.Add(_backButton);
      _subMenuIndicatorButton = factory.CreateSimpleButton("7C4E2A91-5B3D-4F8E-A6C1-9D0E8F7B2A45");
      _subMenuIndicatorButton.IsVisible = false;
      _subMenuIndicatorButton.IsFocusable = false;
      _subMenuIndicatorButton.ZOrder = 2;
      _subMenuIndicatorButton.Click += subMenuIndicatorButton_Click;
      Controls.Add(_subMenuIndicatorButton);
      // The arrow has no click handler; only the indicator button raises SubMenuIndicatorClicked.
      _subMenuIndicatorArrow = factory.CreateImageBox(string.Empty);
      _subMenuIndicatorArrow.Image = "ContextMenu_Slider_Arrow_Normal";
      _subMenuIndicatorArrow.IsVisible = false;
      _subMenuIndicatorArrow.IsFocusable = false;
      _subMenuIndicatorArrow.IsEnabled = false;
      _subMenuIndicatorArrow.ZOrder = 2;
      Controls.Add(_subMenuIndicatorArrow);
      _textLabel = factory.CreateLabel(SLIDER_TEXT_LABEL_SKIN_ID);
      _textLabel.IsEnabled = false;
      Controls.Add(_textLabel);
    }

    public MenuSliderStyle Style { get; set; }

    protected override void OnSkinApplied()
    {
      // Sizes are set before the constraints because the arrow's offset reads the indicator
      // button's width. The label is pinned last because it is anchored to the side controls.
      setBackground(Style.NormalBackground);
      _backButton.Size = Style.BackButtonSize;
      _subMenuIndicatorButton.Size = Style.BackButtonSize;
      updateSubMenuArrowSize();
      setLayoutConstraintsOfBackButton((SpringLayout)Layout);
      setLayoutConstraintsOfSubMenuIndicatorButton((SpringLayout)Layout);
      setLayoutConstraintsOfSubMenuIndicatorArrow((SpringLayout)Layout);
      setLayoutConstraintsOfTextLabel(_textLabel, (SpringLayout)Layout);
      base.OnSkinApplied();
    }

    public override void ProcessMouseEnter()
    {
      base.ProcessMouseEnter();
      setBackground(Style.HoveredBackground);
    }

    public override void ProcessMouseLeave()
    {
      base.ProcessMouseLeave();
      setBackground(Style.NormalBackground);
    }

    protected override void OnMouseMove(ChainedMouseEventArgs e)
    {
      e.Trapped = true;
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(ChainedMouseEventArgs e)
    {
      e.Trapped = true;
      base.OnMouseUp(e);
    }

    protected override void OnMouseDown(ChainedMouseEventArgs e)
    {
      e.Trapped = true;
      base.OnMouseDown(e);
    }

    protected override void OnMouseDoubleClick(ChainedMouseEventArgs e)
    {
      e.Trapped = true;
      base.OnMouseDoubleClick(e);
    }

    private void setBackground(CompositeBackgroundImage compositeBackgroundImage) => CompositeBackgroundImage = compositeBackgroundImage;

    /// <summary>
    /// The label is centred vertically. On the left it sits 3 px right of the back button, or
    /// _leftTextMargin from the slider's edge. On the right the arrow takes precedence over the
    /// indicator button, each with a 3 px gap; with neither visible, the label is flush with the
    /// slider. Example: back button hidden, margin 8, arrow visible gives a label from x=8 to 3 px
    /// left of the arrow.
    /// </summary>
    private void setLayoutConstraintsOfTextLabel(ILabel label, SpringLayout layout)
    {
      layout.SetConstraint(Edge.Center, label, 0, Edge.Center, this);
      if (IsBackButtonVisible)
        layout.SetConstraint(Edge.Left, label, 3, Edge.Right, _backButton);
      else
        layout.SetConstraint(Edge.Left, label, _leftTextMargin, Edge.Left, this);
      if (IsSubMenuArrowVisible)
        layout.SetConstraint(Edge.Right, label, -3, Edge.Left, _subMenuIndicatorArrow);
      else if (IsSubMenuIndicatorVisible)
        layout.SetConstraint(Edge.Right, label, -3, Edge.Left, _subMenuIndicatorButton);
      else
        layout.SetConstraint(Edge.Right, label, 0, Edge.Right, this);
    }

    private void setLayoutConstraintsOfBackButton(SpringLayout layout)
    {
      layout.SetConstraint(Edge.Top, _backButton, Style.BackButtonTopOffset, Edge.Top, this);
      layout.SetConstraint(Edge.Left, _backButton, Style.BackButtonLeftOffset, Edge.Left, this);
    }

    private void setLayoutConstraintsOfSubMenuIndicatorButton(SpringLayout layout)
    {
      // The indicator button shares the back button's top offset. The right offset is negated, so
      // a positive style value moves the button inward from the slider's right edge.
      layout.SetConstraint(Edge.Top, _subMenuIndicatorButton, Style.BackButtonTopOffset, Edge.Top, this);
      layout.SetConstraint(Edge.Right, _subMenuIndicatorButton, -Style.SubMenuIndicatorRightOffset, Edge.Right, this);
    }

    private void setLayoutConstraintsOfSubMenuIndicatorArrow(SpringLayout layout)
    {
      layout.SetConstraint(Edge.Center, _subMenuIndicatorArrow, 0, Edge.Center, this);
      int sliderEastOffset = getSubMenuArrowSliderEastOffset();
      layout.SetConstraint(Edge.Right, _subMenuIndicatorArrow, sliderEastOffset, Edge.Right, this);
    }

    /// <summary>
    /// The arrow's right offset is half the indicator right offset, using integer division, minus
    /// the arrow's east offset. It falls back to MenuItem.SubMenuIndicatorRightOffset while Style
    /// is null. Example: an offset of 7 gives 3 minus the east offset.
    /// </summary>
    private int getSubMenuArrowSliderEastOffset() => (Style?.SubMenuIndicatorRightOffset ?? MenuItem.SubMenuIndicatorRightOffset) / 2 - getSubMenuArrowEastOffset();

    private int getSubMenuArrowEastOffset()
    {
      // Before the button has been sized, its width falls back to the style's back button width,
      // or to 0 with no style. The arrow width falls back from the image width to the control
      // width.
      int buttonWidth = _subMenuIndicatorButton.Width > 0 ? _subMenuIndicatorButton.Width : (Style?.BackButtonSize.Width ?? 0);
      Size imageSize = _subMenuIndicatorArrow.ImageSize;
      int arrowWidth = imageSize.Width;
      if (arrowWidth <= 0)
        arrowWidth = _subMenuIndicatorArrow.Width;
      return MenuItem.CalcSubMenuArrowEastOffset(_subMenuIndicatorEastInset, buttonWidth, arrowWidth);
    }

    private void updateSubMenuArrowSize()
    {
      Size imageSize = _subMenuIndicatorArrow.ImageSize;
      // The size is kept unless the image reports positive width and height. The arrow is
      // re-pinned in either case, because its offset depends on its width.
      if (imageSize.Width > 0 && imageSize.Height > 0)
        _subMenuIndicatorArrow.Size = imageSize;
      setLayoutConstraintsOfSubMenuIndicatorArrow((SpringLayout)Layout);
    }

    private void subMenuIndicatorButton_Click(object sender, EventArgs e)
    {
      // The event is raised again with the slider, not the button, as sender.
      CallHelper.Call(SubMenuIndicatorClicked, this, e);
    }
  }
}
