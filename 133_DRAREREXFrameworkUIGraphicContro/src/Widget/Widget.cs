/*
 * Holds a collection of child controls and handles their layout, drawing, focus, skinning and
 * disposal on their behalf. The collection's add and remove events drive layout invalidation,
 * focus-change forwarding, capture release and spring-layout cleanup, and are then raised again as
 * this widget's own events. Layout is lazy: Draw calls ValidateLayout, which recalculates the
 * sizes of resizable children, runs the layout manager on this widget and then validates each
 * child. Unless a traversal policy is set here, it comes from the nearest focus-cycle-root
 * ancestor or from the root pane's focus manager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.FocusManagement;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
  public class Widget : 
    GraphicControl, 
    IWidget, 
    IGraphicControl, 
    IMouseSupport, 
    IMouseEvents,
    IDisposable, 
    ILayoutableControl, 
    ILayoutItem, 
    ILayoutableContainer,
    IUIAProviderSupport
  {
    #region Constructors

    protected Widget(IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
      : this(string.Empty, renderer, layerFactory)
    {}

    public Widget(string skinId, IGraphicControlRenderer renderer, IGraphicControlLayerFactory layerFactory)
      : base(skinId, renderer, layerFactory)
    {
      // The container starts out non-focusable, but ContainsFocus still reports focus held
      // anywhere among its children.
      IsFocusable = false;

      // These handlers are detached again in Dispose before the children are cleared.
      _controls = new GraphicControlCollection(this);
      _controls.ControlAdded += controls_ControlAdded;
      _controls.ControlRemoved += controls_ControlRemoved;
    }

    #endregion

    #region Properties

    public IGraphicControlCollection Controls
    {
      get { return _controls; }
    }

    /// <summary>
    /// The policy is looked up in this order: the policy set here, then the nearest
    /// focus-cycle-root ancestor's policy, then the root pane's default; the result is null when
    /// there is no root pane.
    /// </summary>
    public IFocusTraversalPolicy FocusTraversalPolicy
    {
      get
      {
        if (_focusTraversalPolicy != null)
          return _focusTraversalPolicy;

        IWidget rootPane = GetFocusCycleRootAncestor();
        if (rootPane != null)
          return rootPane.FocusTraversalPolicy;

        return GetRootPane()?.FocusManager.DefaultFocusTraversalPolicy;
      }
      set
      {
        _focusTraversalPolicy = value;
      }
    }

    /// <summary>
    /// A widget is a focus cycle root exactly when it has its own policy, so assigning null makes
    /// it defer to its ancestors again.
    /// </summary>
    public bool IsFocusCycleRoot
    {
      get
      {
        return _focusTraversalPolicy != null;
      }
    }

    public IControlLayoutManager Layout
    {
      get
      {
        return _layoutManager;
      }
      set
      {
        // Assigning the same manager again does nothing: no invalidation and no
        // LayoutManagerChanged event.
        if (_layoutManager == value)
          return;

        _layoutManager = value;

        InvalidateLayout();
        OnLayoutManagerChanged();
      }
    }

    #endregion

    #region Events

    public event EventHandler<ControlEventArgs> ControlAdded;
    public event EventHandler<ControlEventArgs> ControlRemoved;
    public event EventHandler LayoutManagerChanged;

    #endregion

    #region Public Methods

    public virtual IEnumerable<ILayoutableControl> GetLayoutableControls()
    {
      return _controls.GetLayoutableControls();
    }

    public virtual ILayoutableControl GetLayoutableControl(int index)
    {
      return _controls[index];
    }

    #endregion

    #region IGraphicControl Overridden Methods

    /// <summary>
    /// With no predicate, only visible and enabled children are hit. The result is reversed because
    /// AfterOnDraw paints children in collection order, so the last child is on top and is returned
    /// first.
    /// </summary>
    public override IEnumerable<IMouseSupport> GetDirectChildren(Point point, Func<IGraphicControl, bool> predicate)
    {
      if (predicate == null)
      {
        predicate = (child) => { return child.IsVisible && child.IsEnabled; };
      }
      return Controls
        .Where((child) => { return child.ContainsPoint(point) && predicate(child) && child.ContainsPoint(point); })
        .Reverse();
    }

    public override bool ContainsFocus
    {
      get
      {
        // This recurses, since each child widget answers with its own subtree.
        return IsFocusOwner || Controls.Any((child) => { return child.ContainsFocus; });
      }
    }

    public override void ReleaseFocus()
    {
      base.ReleaseFocus();

      // Children are walked only when focus lies inside this subtree.
      if (ContainsFocus)
      {
        foreach (IGraphicControl child in CollectionHelper.CreateBufferedIterator(Controls))
          child.ReleaseFocus();
      }
    }

    public override void Draw(IGraphics graphics, ILayerSelector selector)
    {
      if (!CanDraw)
        return;

      // Layout is brought up to date first, because AfterOnDraw clips the children against their
      // Bounds.
      ValidateLayout();

      base.Draw(graphics, selector);
    }

    protected override void AfterOnDraw(IGraphics graphics, ILayerSelector selector)
    {
      base.AfterOnDraw(graphics, selector);

      Rectangle clipBounds = graphics.ClipRectangle;
      foreach (IGraphicControl control in Controls)
      {
        // Hidden children and children outside the clip rectangle are skipped; later children
        // paint over earlier ones.
        if (control.IsVisible && clipBounds.IntersectsWith(control.Bounds))
          control.Draw(graphics, selector);
      }
    }

    public override void ResetAnimationActive()
    {
      foreach (IGraphicControl control in Controls)
      {
        control.ResetAnimationActive();
      }
      base.ResetAnimationActive();
    }

    public override void Dispose()
    {
      // The IsDisposed guard makes repeated calls do nothing.
      if (IsDisposed)
        return;

      var springLayout = Layout as SpringLayout;
      springLayout?.DiscardConstraints();

      // Detaching first keeps controls_ControlRemoved (capture release, spring removal) from
      // running while the children are cleared below.
      _controls.ControlAdded -= controls_ControlAdded;
      _controls.ControlRemoved -= controls_ControlRemoved;

      // ToList loops over a snapshot, so the loop is not affected if disposing a child changes the
      // collection.
      foreach (IGraphicControl control in _controls.ToList())
      {
        control.ContainsFocusChanged -= control_ContainsFocusChanged;
        control.Dispose();
      }
      _controls.Clear();
      _controls.Dispose();

      _layoutManager?.Dispose();
      base.Dispose();
    }

    public override void ValidateLayout()
    {
      if (!IsLayoutDirty)
        return;

      // Sizes are recalculated before PerformLayout so the layout manager sees current child
      // sizes; the children then validate their own layouts only after they have been positioned.
      PrepareChildrenToValidateLayout();

      PerformLayout();
      ValidateLayoutOfChildren();

      // Clipping is turned on when at least one child is visible.
      SetWidgetClippingState(_controls.Any((c) => { return c.IsVisible; }));

      base.ValidateLayout();
    }

    public override void ApplySkin()
    {
      base.ApplySkin();
      foreach (IGraphicControl control in Controls)
      {
        control.ApplySkin();
      }
    }

    public override IEnumerable<ITraversable> GetChildren()
    {
      return Controls;
    }

    #endregion

    #region Protected Methods

    protected virtual void PerformLayout()
    {
      // Without a layout manager, the children keep the bounds they already have.
      _layoutManager?.LayoutContainer(this);
    }

    protected virtual void OnControlAdded(ControlEventArgs e)
    {
      CallHelper.Call(ControlAdded, this, e);
    }

    protected virtual void OnControlRemoved(ControlEventArgs e)
    {
      CallHelper.Call(ControlRemoved, this, e);
    }

    protected void OnLayoutManagerChanged()
    {
      CallHelper.Call(LayoutManagerChanged, this);
    }

    #endregion

    #region Private Methods

    private void PrepareChildrenToValidateLayout()
    {
      // Only ResizableWidget children are touched; all other children keep their size.
      _controls
        .Select((c) => { return c as ResizableWidget; })
        .Where((rw) => { return rw != null; })
        .ForEach((ResizableWidget rw) => { rw.RecalculateSize(); });
    }

    protected virtual void ValidateLayoutOfChildren()
    {
      IGraphicControl control = null;
      // The try encloses the whole loop, so when one child throws, its name is logged and the
      // remaining children are not validated in this pass.
      try
      {
        foreach (IGraphicControl c in _controls)
        {
          (control = c).ValidateLayout();
        }
      }
      catch (Exception exc)
      {
        Log.Error(exc, $"Can't validate layout {control?.Name ?? "null"}, type {control?.GetType()}");
      }
    }

    private void controls_ControlAdded(object sender, ControlEventArgs e)
    {
      // Subscribing lets this widget raise its own ContainsFocusChanged when focus enters or
      // leaves a child.
      e.Control.ContainsFocusChanged += control_ContainsFocusChanged;

      InvalidateLayout();
      OnControlAdded(e);
    }

    private void controls_ControlRemoved(object sender, ControlEventArgs e)
    {
      e.Control.ContainsFocusChanged -= control_ContainsFocusChanged;

      IBaseRootPane root = GetRootPane();
      // If the current capture lies within the removed control's subtree, capture is released so
      // that it does not stay on a detached control.
      if (root != null && root.FocusManager.CurrentCapture.IsAncestor(e.Control, true))
        root.FocusManager.ReleaseCapture();

      ILayoutableControl layoutableControl = e.Control as ILayoutableControl;
      if (layoutableControl != null)
      {
        var springLayout = Layout as SpringLayout;
        // Spring constraints that refer to the removed control are dropped from the layout.
        springLayout?.RemoveLayoutControl(layoutableControl);
      }

      InvalidateLayout();
      OnControlRemoved(e);
    }

    private void control_ContainsFocusChanged(object sender, EventArgs e)
    {
      bool focus = ContainsFocus;

      // The event fires only on a real change: when focus moves from one child to another,
      // ContainsFocus stays true and nothing is raised.
      if (focus == _containedFocus)
        return;

      _containedFocus = focus;
      OnContainsFocusChanged();
    }

    #endregion

    #region Fields

    private readonly IGraphicControlCollection _controls;
    private IControlLayoutManager _layoutManager = null;
    private IFocusTraversalPolicy _focusTraversalPolicy = null;
    /// <summary>
    /// The ContainsFocus value that was last reported, compared against in
    /// control_ContainsFocusChanged.
    /// </summary>
    private bool _containedFocus;

    #endregion

    #region IUIAProviderSupport

    /// <summary>
    /// A new list is built on each access, so callers may change it without affecting Controls.
    /// </summary>
    public override List<IUIAProviderSupport> UIAChildControls =>
        new List<IUIAProviderSupport>(Controls);

    #endregion
  }
}
