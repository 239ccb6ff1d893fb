/*
 * Builds a horizontal strip of buttons, each tagged with a caller-supplied Guid, and reports which
 * one was clicked. Add creates a toggle or image button from the factory and hooks its events. It
 * then rebuilds the SpringLayout constraints, which are also rebuilt whenever the skin is applied.
 * A click raises LayoutSelected with the clicked button's Guid. The mouse-enter, mouse-leave and
 * skin-applied handlers resize image buttons to match their hovered or normal image.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ImageButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutMenu;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.LayoutMenu
{
  public class LayoutControl : Widget.Widget, ILayoutControl
  {
    #region Constructor and Destructor.
    public LayoutControl(IGraphicControlsFactory factory, IGraphicControlRenderer renderer)
      : this(string.Empty, factory, renderer)
    {
    }

    public LayoutControl(string skinId, IGraphicControlsFactory factory,
      IGraphicControlRenderer renderer)
      : base(skinId, renderer, factory.LayerFactory)
    {
      _factory = Guard.ArgumentNotNull(factory, "factory");
      _layout = new SpringLayout();
      // A typed reference is kept in _layout because correctLayout needs the SpringLayout-specific
      // DiscardConstraints and SetConstraint calls.
      Layout = _layout;
    }
    #endregion

    #region Public events
    /// <summary>
    /// Its data is the Guid that was passed to Add for the clicked button.
    /// </summary>
    public event DataEventHandler<Guid> LayoutSelected;
    #endregion

    #region Public methods
    /// <summary>
    /// Create an imagebutton with it's layout set in the layoutControl
    /// </summary>
    /// <param name="id">Link the button to a specific Id</param>
    /// <returns>The associated image button</returns>
    public ISimpleButton Add(string skinId, Guid id, bool toggle = true, string tooltip = "")
    {
      ISimpleButton imageButton = null;
      // A toggle button is created by default; passing toggle = false gives a plain image button.
      if (toggle)
      {
        imageButton = _factory.CreateSimpleToggleButton(skinId);
      }
      else
      {
        imageButton = _factory.CreateImageButton(skinId);
      }

      imageButton.Click += imageButton_Click;
      ((IMouseSupport)imageButton).MouseEnter += imageButton_MouseEnter;
      ((IMouseSupport)imageButton).MouseLeave += imageButton_MouseLeave;

      imageButton.SkinApplied += imageButton_SkinApplied;
      imageButton.ToolTipInfo.Title = tooltip;

      // The click handler reads this Guid back to tell listeners which button was pressed.
      imageButton.Guid = id;

      this.Controls.Add(imageButton);
      // Constraints are rebuilt for every button, not only the new one, so the chain stays in step
      // with the Controls order.
      correctLayout();

      return imageButton;
    }

    protected override void OnSkinApplied()
    {
      base.OnSkinApplied();
      // A skin change can alter button sizes, so the chain of edges is recomputed after the base
      // skin logic.
      correctLayout();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Chains the buttons left to right from scratch: with margin 4 and buttons A, B, C, A.Left =
    /// this.Left, B.Left = A.Right + 4, C.Left = B.Right + 4, and every top is pinned to this
    /// control's top. The loop stops at the first control that is not an ISimpleButton, and
    /// controls after it get no constraints.
    /// </summary>
    private void correctLayout()
    {
      _layout.DiscardConstraints();

      for (int i = 0; i < Controls.Count; i++)
      {
        if (!(Controls[i] is ISimpleButton imageButton))
        {
          return;
        }
        if (i > 0)
        {
          _layout.SetConstraint(Edge.Left, imageButton, LayoutButtonMargin, Edge.Right, Controls[i - 1]);
        }
        else
        {
          _layout.SetConstraint(Edge.Left, imageButton, 0, Edge.Left, this);
        }
        _layout.SetConstraint(Edge.Top, imageButton, 0, Edge.Top, this);
      }

      InvalidateLayout();
    }

    private void imageButton_Click(object sender, EventArgs eventArgs)
    {
      onLayoutSelected(((ISimpleButton)sender).Guid);
    }

    /// <summary>
    /// Raise event LayoutSelected
    /// </summary>
    private void onLayoutSelected(Guid searchedId)
    {
      CallHelper.Call(LayoutSelected, this, searchedId);
    }

    private void imageButton_MouseEnter(object sender, EventArgs eventArgs)
    {
      // Only image buttons still in this strip that have a hovered image are resized; other
      // senders are ignored.
      var imageButton = sender as IImageButton;
      if (imageButton != null && Controls.Contains(imageButton)
        && imageButton.ImageButtonStyle.HoveredImage != null)
      {
        imageButton.Size = imageButton.ImageButtonStyle.HoveredImage.Size;
      }
    }

    private void imageButton_MouseLeave(object sender, EventArgs eventArgs)
    {
      var imageButton = sender as IImageButton;
      if (imageButton != null && Controls.Contains(imageButton)
        && imageButton.ImageButtonStyle.NormalImage != null)
      {
        imageButton.Size = imageButton.ImageButtonStyle.NormalImage.Size;
      }
    }

    private void imageButton_SkinApplied(object sender, EventArgs e)
    {
      var imageButton = sender as IImageButton;
      if (imageButton != null)
      {
        // Resizes to the normal image as soon as a skin is applied, so the layout starts from the
        // unhovered size.
        imageButton.Size = imageButton.ImageButtonStyle.NormalImage.Size;
      }
    }
    #endregion

    private readonly IGraphicControlsFactory _factory;
    private readonly SpringLayout _layout;

    #region ILayoutControl implementation
    /// <summary>
    /// Gap between consecutive buttons. It is read only in correctLayout, so a new value takes
    /// effect at the next Add or skin application.
    /// </summary>
    public int LayoutButtonMargin { get; set; }
    #endregion
  }
}
