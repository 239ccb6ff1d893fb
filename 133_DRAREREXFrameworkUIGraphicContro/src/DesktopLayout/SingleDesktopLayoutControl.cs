/*
 * Draws a scaled miniature of a desktop layout as one button per monitor and lets the user drag a
 * monitor out of it. SetDesktopLayout builds the buttons, each tagged with its Monitor; monitors
 * already on the video wall desktop get a composite-background button that is disabled. Each
 * monitor's screen bounds are scaled, shrunk by BUTTON_PADDING and shifted by an offset that
 * centres the union of all monitors in the client area, and size or scale changes recompute this.
 * A left press on a button subscribes to its MouseMove, and once the pointer moves far enough a
 * detached copy becomes the drag payload while the source button is swapped for a used-look one.
 * Cancelling the drag restores an enabled button; completing it only clears the drag state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

#nullable enable
namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
  public class SingleDesktopLayoutControl : Widget.Widget, ISingleDesktopLayoutControl
  {
    private const int BUTTON_PADDING = 2;
    private readonly IUIControlsFactory _controlsFactory;
    private PointF _offset;
    private Point _savedMonitorLocation;
    private Point _mouseDownLocation;
    private List<IWidget> _monitorControls = new List<IWidget>();
    /// <summary>
    /// Factor applied to both axes until SetScale replaces it; with it, a 1920x1080 monitor maps to
    /// about 160x90 before padding.
    /// </summary>
    private SizeF _scale = new SizeF(0.083333336f, 0.083333336f);
    private Size _dragSize;
    private bool _isDragStarted;

    public SingleDesktopLayoutControl(
      IGraphicControlRenderer renderer,
      IUIControlsFactory controlsFactory)
      : base(renderer, controlsFactory.LayerFactory)
    {
      this._controlsFactory = controlsFactory;
      this.Padding = new Padding(2, 0, 3, 6);
      this.Layer = controlsFactory.LayerFactory.GetTopLayer();
      this._dragSize = SystemInformation.DragSize;
    }

    public IDesktopLayout DesktopLayout { get; private set; }

    public Point DragOffset { get; private set; }

    public IWidget? DraggedMonitorControl { get; private set; }

    protected override void OnSizeChanged()
    {
      base.OnSizeChanged();
      this.updateMonitorControlsBounds();
    }

    private void updateMonitorControlsBounds()
    {
      this.calcOffset();
      foreach (IWidget monitorControl in this._monitorControls)
      {
        // Every button in the list carries its Monitor as Tag, set by createMonitorControl.
        Monitor tag = (Monitor) monitorControl.Tag;
        monitorControl.BoundsF = this.fromMonitorBoundsToControlBounds(tag.ScreenBounds);
      }
    }

    protected override void OnMouseDown(ChainedMouseEventArgs e)
    {
      e.Trapped = true;
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(ChainedMouseEventArgs e)
    {
      e.Trapped = true;
      base.OnMouseUp(e);
    }

    protected override void OnDragDropCanceled()
    {
      base.OnDragDropCanceled();
      // There is nothing to restore unless a drag copy exists and has been placed in a parent.
      if (this.DraggedMonitorControl == null || this.DraggedMonitorControl.Parent == null)
        return;
      this._isDragStarted = false;
      // The drag copy is a separate control, so the placeholder is found by matching the shared
      // Monitor tag rather than by reference.
      IWidget control = this._monitorControls.FirstOrDefault<IWidget>((Func<IWidget, bool>) (m => m.Tag == this.DraggedMonitorControl.Tag));
      if (control != null)
      {
        this.remove(control);
        // Replaces the disabled placeholder with an enabled button; createMonitorControl also adds
        // it to Controls.
        this._monitorControls.Add(this.createMonitorControl((Monitor) control.Tag, false));
      }
      this.DraggedMonitorControl.Parent.Controls.Remove((IGraphicControl) this.DraggedMonitorControl);
      this.DraggedMonitorControl.Dispose();
      this.DraggedMonitorControl = (IWidget) null;
    }

    protected override void OnDragDropCompleted(IGraphicControl dragDestination)
    {
      base.OnDragDropCompleted(dragDestination);
      // The disabled placeholder made in startDrag stays, so the monitor keeps showing as used.
      this._isDragStarted = false;
      this.DraggedMonitorControl = (IWidget) null;
    }

    public void SetScale(SizeF scale)
    {
      this._scale = scale;
      this.updateMonitorControlsBounds();
      this.InvalidateLayout();
    }

    public void SetDesktopLayout(
      IDesktopLayout desktopLayout,
      IVideoWallVirtualDesktop videoWallDesktop)
    {
      // Disposes and removes every child control before the list is rebuilt, so buttons from an
      // earlier layout do not linger.
      this.clearMonitorControls();
      this.DesktopLayout = desktopLayout;
      // The offset must be computed before the buttons are created, because their bounds use it.
      this.calcOffset();
      this._monitorControls = desktopLayout.Monitors.Select<Monitor, IWidget>((Func<Monitor, IWidget>) (m => this.createMonitorControl(m, videoWallDesktop.Contains(m)))).ToList<IWidget>();
      this.InvalidateLayout();
    }

    /// <summary>
    /// The minimum size is the scaled union of all monitors plus the padding.
    /// </summary>
    protected override Size DefaultMinimumSize => this.DesktopSize + this.Padding.Size;

    private void calcOffset()
    {
      if (this.DesktopLayout == null)
        return;
      RectangleF desktopBounds = this.calcTotalDesktopBounds();
      // Example: client width 400 and scaled desktop width 320 give a margin of 40; with a scaled
      // desktop X of -160, the offset X becomes 200, so the leftmost monitor starts at 40.
      int horizontalMargin = (int) Math.Round((this.ClientSize.Width - desktopBounds.Width) / 2f);
      int verticalMargin = (int) Math.Round((this.ClientSize.Height - desktopBounds.Height) / 2f);
      this._offset = new PointF(-desktopBounds.X + horizontalMargin, -desktopBounds.Y + verticalMargin);
    }

    /// <summary>
    /// Aggregate has no seed, so a layout with no monitors throws InvalidOperationException here.
    /// </summary>
    private RectangleF calcTotalDesktopBounds() => this.scaleBounds((RectangleF) this.DesktopLayout.Monitors.Select<Monitor, Rectangle>((global::System.Func<Monitor, Rectangle>) (m => m.ScreenBounds)).Aggregate<Rectangle>(new global::System.Func<Rectangle, Rectangle, Rectangle>(Rectangle.Union)), this._scale);

    public Size DesktopSize => this.calcTotalDesktopBounds().Size.ToSize();

    private void clearMonitorControls()
    {
      foreach (IGraphicControl control in this.Controls)
        control.Dispose();
      this.Controls.Clear();
    }

    private IWidget createMonitorControl(Monitor monitor, bool usedOnVideoWallDesktop)
    {
      ISimpleButton control = usedOnVideoWallDesktop ? (ISimpleButton) this._controlsFactory.CreateCompositeBackgroundButton("{1D4C1700-CC52-4E1E-B5A1-CAE7B90AB713}", "{E53BB74F-D1B2-4793-8BD3-C5D8970C2289}") : (ISimpleButton) this._controlsFactory.CreateLayoutButton("{97DC5616-6423-4FF2-8C5D-FF1F9606AB32}", "{E53BB74F-D1B2-4793-8BD3-C5D8970C2289}");
      this.Controls.Add((IGraphicControl) control);
      ((IGraphicControl) control).AutoSize = false;
      ((ILayoutItem) control).BoundsF = this.fromMonitorBoundsToControlBounds(monitor.ScreenBounds);
      ((IGraphicControl) control).Tag = (object) monitor;
      control.Text = monitor.Index.ToString();
      ((IGraphicControl) control).Layer = this.Layer;
      ((IGraphicControl) control).IsEnabled = !usedOnVideoWallDesktop;
      ((IMouseEvents) control).MouseDown += new EventHandler<ChainedMouseEventArgs>(this.control_MouseDown);
      return (IWidget) control;
    }

    private IWidget createDragMonitorControl(Monitor monitor)
    {
      ILayoutButton layoutButton = this._controlsFactory.CreateLayoutButton("{97DC5616-6423-4FF2-8C5D-FF1F9606AB32}", "{E53BB74F-D1B2-4793-8BD3-C5D8970C2289}");
      ((ILayoutItem) layoutButton).BoundsF = this.fromMonitorBoundsToControlBounds(monitor.ScreenBounds);
      layoutButton.Tag = (object) monitor;
      ((ISimpleButton) layoutButton).Text = monitor.Index.ToString();
      layoutButton.Layer = this.Layer;
      return (IWidget) layoutButton;
    }

    /// <summary>
    /// True once the pointer has moved at least half the system drag size on either axis; with a
    /// 4x4 drag size, a 2-pixel move in X is enough (2*2 &gt;= 4).
    /// </summary>
    private bool mouseDistanceMet(Point currentMouseLocation, Point mouseDownLocation) => Math.Abs(currentMouseLocation.X - mouseDownLocation.X) * 2 >= this._dragSize.Width || Math.Abs(currentMouseLocation.Y - mouseDownLocation.Y) * 2 >= this._dragSize.Height;

    private void control_MouseDown(object sender, ChainedMouseEventArgs e)
    {
      if (e.Button != MouseButtons.Left)
        return;
      // A new press while a drag is flagged first detaches the move handler from the current drag
      // copy.
      if (this._isDragStarted)
        this.stopDrag();
      IWidget widget = (IWidget) sender;
      this._mouseDownLocation = e.Location;
      // The handler is added on every press, and control_MouseMove decides when the drag actually
      // starts.
      widget.MouseMove += new EventHandler<ChainedMouseEventArgs>(this.control_MouseMove);
    }

    private void startDrag(IWidget button, ChainedMouseEventArgs e)
    {
      this._isDragStarted = true;
      this._savedMonitorLocation = button.Location;
      // DragOffset is the negated press location, so the drag image can keep the pointer at the
      // same spot on the button.
      this.DragOffset = new Point(-this._mouseDownLocation.X, -this._mouseDownLocation.Y);
      this.DraggedMonitorControl = this.createDragMonitorControl((Monitor) button.Tag);
      // The pressed button is disposed and replaced by a disabled used-look button before
      // DoDragDrop runs, so the layout shows the monitor as taken during the drag.
      this.remove(button);
      this._monitorControls.Add(this.createMonitorControl((Monitor) button.Tag, true));
      this.DoDragDrop(this.DraggedMonitorControl);
      e.Trapped = true;
    }

    private void control_MouseMove(object sender, ChainedMouseEventArgs e)
    {
      // Ignores moves made without the left button, moves after a drag has begun, and moves still
      // within the threshold.
      if (e.Button != MouseButtons.Left || this._isDragStarted || !this.mouseDistanceMet(e.Location, this._mouseDownLocation))
        return;
      IWidget button = (IWidget) sender;
      this.startDrag(button, e);
    }

    private void stopDrag()
    {
      if (this.DraggedMonitorControl == null)
        return;
      this.DraggedMonitorControl.MouseMove -= new EventHandler<ChainedMouseEventArgs>(this.control_MouseMove);
    }

    private void remove(IWidget monitorControl)
    {
      // Drops the button from the tracked list and from the child controls, then disposes it;
      // callers that need a replacement must create one.
      this._monitorControls.Remove(monitorControl);
      this.Controls.Remove((IGraphicControl) monitorControl);
      monitorControl.Dispose();
    }

    private RectangleF scaleBounds(RectangleF bounds, SizeF scale)
    {
      Box box = Box.FromPointAndSize(new Vertex(), (Vertex) scale);
      return (RectangleF) ((Box) bounds * box);
    }

    private RectangleF fromMonitorBoundsToControlBounds(Rectangle monitorBounds)
    {
      RectangleF bounds = this.scaleBounds((RectangleF) monitorBounds, this._scale);
      // Shrinks each side by 2, so neighbouring monitors are drawn with a 4-pixel gap; for
      // example, 160x90 at (0,0) becomes 156x86 at (2,2) before the offset is added.
      bounds.Inflate(-BUTTON_PADDING, -BUTTON_PADDING);
      bounds.Offset(this._offset);
      return bounds;
    }
  }
}
