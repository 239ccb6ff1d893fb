/*
 * Edits a video wall layout: each wall monitor is drawn as a button, scaled by _scale, inside a
 * monitors panel, with an optional panel of available desktop layouts pinned below it. Monitors
 * enter by drag from that panel: DragStarted reparents the dragged control here, its MouseMove
 * tracks the cursor, and OnDragDrop clones the monitor into the wall. Buttons move within the wall
 * by MouseDown, MouseMove and MouseUp. Each drop runs dropMonitorControl, which pushes overlapped
 * buttons aside, pulls detached groups together, writes positions back into the monitors, shifts
 * the wall to the origin, rebuilds every button, then raises ContentUpdated and sets EditingStatus
 * to Changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DesktopLayout;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Geometry;
using DragEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.DragEventArgs;
using Monitor = DRAREREX.BusinessLayer.Contracts.LogicalObjects.Monitor;

namespace DRAREREX.Framework.UI.GraphicControls.DesktopLayout
{
	public partial class VideoWallContentPanel : Widget.Widget
	{
		private readonly IUIControlsFactory _controlsFactory;

		private readonly SpringLayout _springLayout = new SpringLayout();

		private IWidget _monitorsPanel;

		private IAvailableDesktopLayoutsPanel _availableDesktopLayoutsPanel;

		/// <summary>
		/// Scaled wall area inside the monitors panel; its size comes from
		/// arrangeMonitorsOnWorkingArea, and its location is the offset added to every scaled
		/// monitor rectangle.
		/// </summary>
		private Rectangle _workingArea;

		/// <summary>
		/// Converts wall pixels to panel units: 12/144 is 1/12, so a 1920x1080 monitor maps to a
		/// 160x90 area before padding.
		/// </summary>
		private SizeF _scale = new SizeF(12f / 144f, 12f / 144f);

		/// <summary>
		/// Each button is shrunk by this much on every side of its scaled monitor area, so adjacent
		/// monitors show a gap of twice this value; geometry checks inflate by it again so
		/// neighbors' edges coincide.
		/// </summary>
		private const int BUTTON_PADDING = 2;

		/// <summary>
		/// Negative grab point within the dragged control (or the source's DragOffset); adding it
		/// to a cursor position gives the control's top-left corner.
		/// </summary>
		private Point _mouseOffset;

		private ICollection<IDesktopLayout> _desktopLayouts;

		private IDragDropManager _dragDropManager;

		private IVideoWallVirtualDesktop _videoWallDesktop;

		private bool _isAvailableDesktopLayoutsPanelVisible;

		/// <summary>
		/// Control dragged in from the available panel while it is temporarily a child of this
		/// panel; cleared when its parent changes.
		/// </summary>
		private IWidget _dragMonitorControl;

		/// <summary>
		/// Set on each mouse move during a drag; DragStopped reads it to decide whether a drop
		/// outside is discarded.
		/// </summary>
		private bool _isCursorInsideDropBounds;

		private EditingStatus _editingStatus = EditingStatus.Unchanged;

		private ICustomCursors _cursors;

		/// <summary>
		/// Resolved from the resource manager on first use and then cached.
		/// </summary>
		private ICustomCursors cursors
		{
			get
			{
				return _cursors ?? (_cursors = ServiceLocator.GetInstance<IResourceManager>().Cursors);
			}
		}

		public bool IsAvailableDesktopLayoutsPanelVisible
		{
			get
			{
				return _isAvailableDesktopLayoutsPanelVisible;
			}
			// Rebuilds the layout constraints only on an actual change.
			set
			{
				if (_isAvailableDesktopLayoutsPanelVisible != value)
				{
					_isAvailableDesktopLayoutsPanelVisible = value;
					updateAvailableDesktopLayoutsPanelVisibility();
				}
			}
		}

		public EditingStatus EditingStatus
		{
			get
			{
				return _editingStatus;
			}
			private set
			{
				// Assigning the current value raises no event.
				if (_editingStatus == value)
				{
					return;
				}
				_editingStatus = value;
				CallHelper.Call(this, EditingStatusChanged);
			}
		}

		public event EventHandler EditingStatusChanged;

		public event EventHandler ContentUpdated;

		/// <summary>
		/// The monitors panel's right and bottom edges are pinned to this panel here; its left and
		/// bottom constraints are set again whenever the available panel is shown or hidden.
		/// </summary>
		public VideoWallContentPanel(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
			: base(renderer, controlsFactory.LayerFactory)
		{
			_controlsFactory = controlsFactory;
			base.Layout = _springLayout;
			_availableDesktopLayoutsPanel = controlsFactory.CreateAvailableDesktopLayoutsPanel();
			_monitorsPanel = controlsFactory.CreateWidget(string.Empty);
			base.Controls.Add(_monitorsPanel);
			_springLayout.SetConstraint(Edge.Right, _monitorsPanel, 0, Edge.Right, this);
			_springLayout.SetConstraint(Edge.Bottom, _monitorsPanel, 0, Edge.Bottom, this);
			_dragDropManager = ServiceLocator.GetInstance<IDragDropManager>();
			_dragDropManager.DragStarted += dragDropManager_DragStarted;
			_dragDropManager.DragStopped += dragDropManager_DragStopped;
			_monitorsPanel.SizeChanged += monitorsPanel_SizeChanged;
			AllowDrop = true;
		}

		private void monitorsPanel_SizeChanged(object sender, EventArgs e)
		{
			setWorkingAreaCentered();
		}

		private void updateAvailableDesktopLayoutsPanelVisibility()
		{
			// Drops the available panel's old constraints first, so that hiding it leaves none of
			// them in the layout.
			_springLayout.RemoveLayoutControl(_availableDesktopLayoutsPanel);
			if (_isAvailableDesktopLayoutsPanelVisible)
			{
				base.Controls.Add(_availableDesktopLayoutsPanel);
				_availableDesktopLayoutsPanel.Layer = Layer;
				_availableDesktopLayoutsPanel.SetVideoWallDesktop(_videoWallDesktop, _desktopLayouts);
				_springLayout.SetConstraint(Edge.Left, _availableDesktopLayoutsPanel, 0, Edge.Left, this);
				_springLayout.SetConstraint(Edge.Bottom, _availableDesktopLayoutsPanel, 0, Edge.Bottom, this);
				_springLayout.SetConstraint(Edge.Right, _availableDesktopLayoutsPanel, 0, Edge.Right, this);
				// When the available panel is shown, the monitors panel's bottom edge is tied to the
				// available panel's top.
				_springLayout.SetConstraint(Edge.Left, _monitorsPanel, 0, Edge.Left, this);
				_springLayout.SetConstraint(Edge.Bottom, _monitorsPanel, 0, Edge.Top, _availableDesktopLayoutsPanel);
			}
			else
			{
				// Hidden: the monitors panel stretches down to this panel's bottom again.
				base.Controls.Remove(_availableDesktopLayoutsPanel);
				_springLayout.SetConstraint(Edge.Left, _monitorsPanel, 0, Edge.Left, this);
				_springLayout.SetConstraint(Edge.Bottom, _monitorsPanel, 0, Edge.Bottom, this);
			}
			InvalidateLayout();
		}

		/// <summary>
		/// Only drags whose source is a single desktop layout control are taken over. The dragged
		/// monitor button is moved into this panel at the same spot, with its location converted to
		/// this panel's coordinates. It is brought to the top and given mouse capture so its
		/// MouseMove keeps firing here.
		/// </summary>
		private void dragDropManager_DragStarted(object sender, EventArgs e)
		{
			ISingleDesktopLayoutControl singleDesktopLayoutControl = _dragDropManager.Source as ISingleDesktopLayoutControl;
			if (singleDesktopLayoutControl == null)
			{
				return;
			}
			// Detaches handlers from any earlier dragged control before the field is replaced.
			unsubscribeFromDragMonitorControlEvents();
			_mouseOffset = singleDesktopLayoutControl.DragOffset;
			_dragMonitorControl = singleDesktopLayoutControl.DraggedMonitorControl;
			_dragMonitorControl.Location = singleDesktopLayoutControl.ClientPointToAnsector(_dragMonitorControl.Location, this);
			base.Controls.Add(_dragMonitorControl);
			base.Controls.BringToFront(_dragMonitorControl);
			// When the control is later removed or reparented, its handlers are detached and the
			// field is cleared.
			_dragMonitorControl.ParentChanged += dragMonitorControl_ParentChanged;
			_dragMonitorControl.Capture = true;
			_dragMonitorControl.MouseMove += addingMonitorControl_MouseMove;
		}

		private void unsubscribeFromDragMonitorControlEvents()
		{
			if (_dragMonitorControl != null)
			{
				_dragMonitorControl.ParentChanged -= dragMonitorControl_ParentChanged;
				_dragMonitorControl.MouseMove -= addingMonitorControl_MouseMove;
			}
		}

		private void dragMonitorControl_ParentChanged(object sender, EventArgs e)
		{
			unsubscribeFromDragMonitorControlEvents();
			_dragMonitorControl = null;
		}

		private void dragDropManager_DragStopped(object sender, EventArgs e)
		{
			// A drop outside the monitors area while the available panel is shown discards the
			// dragged control and reloads the available panel from the current desktop.
			if (!_isCursorInsideDropBounds && _isAvailableDesktopLayoutsPanelVisible)
			{
				base.Controls.Remove(_dragMonitorControl);
				_availableDesktopLayoutsPanel.SetVideoWallDesktop(_videoWallDesktop, _desktopLayouts);
			}
		}

		public void SetVirtualDesktop(IVideoWallVirtualDesktop desktop, ICollection<IDesktopLayout> desktopLayouts)
		{
			// Reset before loading; this raises EditingStatusChanged if the status was Changed.
			EditingStatus = EditingStatus.Unchanged;
			_desktopLayouts = desktopLayouts;
			_videoWallDesktop = desktop;
			_availableDesktopLayoutsPanel.SetVideoWallDesktop(_videoWallDesktop, desktopLayouts);
			arrangeMonitorsOnWorkingArea();
		}

		/// <summary>
		/// Only replaces the layout list; the wall buttons are not rebuilt.
		/// </summary>
		public void SetAvailableDesktopLayouts(ICollection<IDesktopLayout> desktopLayouts)
		{
			_desktopLayouts = desktopLayouts;
			_availableDesktopLayoutsPanel.SetAvailableDesktopLayouts(desktopLayouts);
		}

		/// <summary>
		/// Width is the larger of the two panels' minimum widths (e.g. 300 and 480 give 480);
		/// height comes from the spring layout. Padding is then added and the result is clipped to
		/// the constrained proposed size.
		/// </summary>
		protected override Size GetPreferredSize(Size proposedSize)
		{
			proposedSize = ApplySizeConstraints(proposedSize);
			Size preferredLayoutSize = _springLayout.GetPreferredLayoutSize(this);
			int width = Math.Max(_availableDesktopLayoutsPanel.MinimumSize.Width, _monitorsPanel.MinimumSize.Width);
			preferredLayoutSize = new Size(width, preferredLayoutSize.Height);
			preferredLayoutSize = LayoutUtils.IntersectSizes(preferredLayoutSize + Padding.Size, proposedSize);
			return preferredLayoutSize;
		}

		public override void Dispose()
		{
			_dragDropManager.DragStarted -= dragDropManager_DragStarted;
			_dragDropManager.DragStopped -= dragDropManager_DragStopped;
			_monitorsPanel.SizeChanged -= monitorsPanel_SizeChanged;
			unsubscribeFromDragMonitorControlEvents();
			_availableDesktopLayoutsPanel.Dispose();
			base.Dispose();
		}

		protected override void OnQueryDropAcceptance(QueryDropAcceptanceEventArgs e)
		{
			base.OnQueryDropAcceptance(e);
			// Rejected by default; accepted only for drags from a single desktop layout control or
			// from the monitors panel itself, and only when the offset point falls inside the
			// offset monitors panel bounds.
			e.IsDropAcceptable = false;
			if (!(e.DragSource is ISingleDesktopLayoutControl) && !_monitorsPanel.IsDragDrop)
			{
				return;
			}
			Point location = e.Location;
			location.Offset(_mouseOffset);
			Rectangle bounds = _monitorsPanel.Bounds;
			bounds.Offset(_mouseOffset);
			e.IsDropAcceptable = bounds.Contains(location);
		}

		/// <summary>
		/// e.X and e.Y are in the dragged control's coordinates; adding _mouseOffset gives its
		/// top-left there, which is converted to this panel's coordinates and then to the monitors
		/// panel's.
		/// </summary>
		private void addingMonitorControl_MouseMove(object sender, ChainedMouseEventArgs e)
		{
			Point point = new Point(e.X, e.Y);
			point.Offset(_mouseOffset);
			point = _dragMonitorControl.ClientPointToAnsector(point, this);
			Point location = _monitorsPanel.AnsectorPointToClient(point, this);
			updateCursorAccordingToMousePosition(location);
			// Inside the drop area the position is snapped to neighboring monitors in monitors
			// panel coordinates, then converted back to this panel's coordinates.
			if (_isCursorInsideDropBounds)
			{
				RectangleF bounds = new RectangleF(location, _dragMonitorControl.Size);
				location = tryStickToOtherMonitorEdge(bounds, _dragMonitorControl);
				_dragMonitorControl.Location = _monitorsPanel.ClientPointToAnsector(location, this);
				return;
			}
			// Outside it, the top-left is clamped to the client rectangle shifted by the grab
			// offset, so the cursor itself stays within the client area; e.g. offset (-20,-10)
			// lets x go down to -20.
			Rectangle rectangle = base.ClientRectangle;
			rectangle.Offset(_mouseOffset);
			int x = MathHelper.FitToInterval(point.X, rectangle.Left, rectangle.Right);
			int y = MathHelper.FitToInterval(point.Y, rectangle.Top, rectangle.Bottom);
			_dragMonitorControl.Location = new Point(x, y);
		}

		public override IEnumerable<ILayoutableControl> GetLayoutableControls()
		{
			// The dragged control is positioned by hand, so the layout must not move it.
			if (_dragMonitorControl != null)
			{
				return base.GetLayoutableControls().Except(new IWidget[1]
				{
					_dragMonitorControl
				});
			}
			return base.GetLayoutableControls();
		}

		/// <summary>
		/// Handles drops of a monitor button from a single desktop layout control. The temporary
		/// button is removed and disposed, its position is converted to wall coordinates, and a
		/// clone of its monitor is added to the wall.
		/// </summary>
		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			ISingleDesktopLayoutControl singleDesktopLayoutControl = e.DragSource as ISingleDesktopLayoutControl;
			IWidget widget = e.Data as IWidget;
			if (singleDesktopLayoutControl == null || widget == null)
			{
				return;
			}
			Point point = widget.Location;
			Monitor monitor = (Monitor)widget.Tag;
			base.Controls.Remove(widget);
			widget.Dispose();
			point = _monitorsPanel.AnsectorPointToClient(point, this);
			Rectangle bounds = new Rectangle(point, widget.Size);
			Rectangle videoWallBounds = fromControlBoundsToMonitorBounds(bounds);
			int index = monitor.Index;
			// Keeps the monitor's Index as its wall number unless that number is taken; otherwise
			// the lowest free positive number is used, e.g. with 1, 2 and 4 taken, an Index of 2
			// becomes 3.
			if (_videoWallDesktop.Monitors.Any((Monitor m) => m.VideoWallAssignment.Number == monitor.Index))
			{
				index = Enumerable.Range(1, int.MaxValue).First((int newNumber) => !_videoWallDesktop.Monitors.Any((Monitor m) => m.VideoWallAssignment.Number == newNumber));
			}
			// A clone is stored so the monitor carried by the dragged button is not given a wall
			// assignment.
			Monitor wallMonitor = (Monitor)monitor.Clone();
			wallMonitor.VideoWallAssignment = new MonitorVideoWallAssignment(index, videoWallBounds.Location);
			_videoWallDesktop[index] = wallMonitor;
			// The new button goes through the same push, stick and rebuild steps as a moved one.
			IGraphicControl dropControl = createMonitorControl(wallMonitor, false);
			dropMonitorControl(dropControl);
		}

		/// <summary>
		/// Sizes the working area from the wall and recreates every button. Example: two 1920x1080
		/// monitors side by side give a 3840x1080 union scaled to 320x90, with margins
		/// round(960/12)=80 and round(540/12)=45. That yields a working area at (80,45) and a panel
		/// minimum size of 480x180.
		/// </summary>
		private void arrangeMonitorsOnWorkingArea()
		{
			List<Rectangle> wallBounds = _videoWallDesktop.Monitors.Select((Monitor m) => m.VideoWallBounds).ToList();
			if (wallBounds.Count == 0)
			{
				// An empty wall is sized as one 1920x1080 monitor so the panel keeps a usable
				// size.
				wallBounds.Add(new Rectangle(0, 0, 1920, 1080));
			}
			Size size = wallBounds.Aggregate(Rectangle.Union).Size;
			int horizontalMargin = (int)Math.Round(wallBounds.Max((Rectangle bounds) => bounds.Width) / 2f * _scale.Width);
			int verticalMargin = (int)Math.Round(wallBounds.Max((Rectangle bounds) => bounds.Height) / 2f * _scale.Height);
			RectangleF scaledArea = new RectangleF(horizontalMargin, verticalMargin, _scale.Width * size.Width, _scale.Height * size.Height);
			_workingArea = scaledArea.ToRectangle();
			_monitorsPanel.MinimumSize = _workingArea.Size + new Size(horizontalMargin * 2, verticalMargin * 2);
			// If this changes the size, monitorsPanel_SizeChanged recenters the working area
			// before the buttons are created below.
			_monitorsPanel.Size = _monitorsPanel.MinimumSize;
			clearWorkingArea();
			_videoWallDesktop.Monitors.ForEach(delegate(Monitor m)
			{
				IDesktopLayout desktopLayout = _desktopLayouts.FirstOrDefault((IDesktopLayout d) => string.Equals(d.HostName, m.HostName, StringComparison.OrdinalIgnoreCase));
				// A monitor is shown inactive when no layout has its host name (compared
				// case-insensitively) or when that layout does not list the same monitor.
				bool inactive = desktopLayout == null || !desktopLayout.Monitors.Any((Monitor available) => available.Same(m));
				createMonitorControl(m, inactive);
			});
			InvalidateLayout();
		}

		private void clearWorkingArea()
		{
			// Buttons are disposed before the collection is cleared.
			foreach (IGraphicControl control in _monitorsPanel.Controls)
			{
				control.Dispose();
			}
			_monitorsPanel.Controls.Clear();
		}

		/// <summary>
		/// Writes the button's position, converted to wall pixels, into the Monitor held in its
		/// Tag; the size is kept and the Monitor is changed in place.
		/// </summary>
		private Monitor updateMonitorPlacement(IGraphicControl button)
		{
			Monitor monitor = (Monitor)button.Tag;
			monitor.VideoWallAssignment.Location = fromControlBoundsToMonitorBounds(button.BoundsF).Location;
			return monitor;
		}

		private IGraphicControl createMonitorControl(Monitor monitor, bool inactive)
		{
			ILayoutButton layoutButton = _controlsFactory.CreateLayoutButton("{97DC5616-6423-4FF2-8C5D-FF1F9606AB32}", "{E53BB74F-D1B2-4793-8BD3-C5D8970C2289}");
			layoutButton.Margin = new Padding(10);
			addRemoveButtonToMonitorControl(layoutButton, monitor);
			// Added to the panel before BoundsF is set from the monitor's wall bounds.
			_monitorsPanel.Controls.Add(layoutButton);
			layoutButton.BoundsF = fromMonitorBoundsToControlBounds(monitor.VideoWallBounds);
			layoutButton.Tag = monitor;
			layoutButton.Text = monitor.VideoWallAssignment.Number.ToString();
			layoutButton.Layer = base.Layer;
			layoutButton.MouseDown += control_MouseDown;
			layoutButton.MouseUp += control_MouseUp;
			layoutButton.MouseMove += control_MouseMove;
			layoutButton.ToolTipInfo.Title = monitor.HostName;
			layoutButton.ToolTipInfo.InitialDelay = 100;
			return layoutButton;
		}

		/// <summary>
		/// mouseLocation is the control's top-left, so shifting the panel rectangle by the same
		/// grab offset makes this a test of where the cursor is. E.g. offset (-20,-10) with a
		/// 400x200 panel accepts a top-left of (-15,5), i.e. a cursor at (5,15).
		/// </summary>
		private void updateCursorAccordingToMousePosition(Point mouseLocation)
		{
			Rectangle rectangle = _monitorsPanel.ClientRectangle;
			rectangle.Offset(_mouseOffset);
			_isCursorInsideDropBounds = rectangle.Contains(mouseLocation);
			Cursor.Current = (_isCursorInsideDropBounds ? cursors.DragCopy : cursors.DragHand);
		}

		private void control_MouseDown(object sender, ChainedMouseEventArgs e)
		{
			IGraphicControl graphicControl = (IGraphicControl)sender;
			// Stores the negative grab point; e.g. grabbing at (30,12) gives (-30,-12).
			_mouseOffset = new Point(-e.X, -e.Y);
			_monitorsPanel.Controls.BringToFront(graphicControl);
			_monitorsPanel.DoDragDrop(graphicControl);
			e.Trapped = true;
		}

		/// <summary>
		/// e.Location is in the button's coordinates, so adding the grab offset gives how far its
		/// top-left should move; e.g. with offset (-30,-12), a cursor at (35,14) moves it by (5,2).
		/// </summary>
		private void control_MouseMove(object sender, ChainedMouseEventArgs e)
		{
			if (_monitorsPanel.IsDragDrop)
			{
				ISimpleButton simpleButton = (ISimpleButton)sender;
				Point point = e.Location;
				point.Offset(_mouseOffset);
				// The same displacement, converted to monitors panel coordinates, is the new
				// top-left there and is used only for the cursor check.
				Point panelPoint = simpleButton.ClientPointToAnsector(point, this);
				panelPoint = _monitorsPanel.AnsectorPointToClient(panelPoint, this);
				updateCursorAccordingToMousePosition(panelPoint);
				Point location = simpleButton.Location;
				location.Offset(point);
				RectangleF bounds = new RectangleF(location, simpleButton.Size);
				simpleButton.Location = tryStickToOtherMonitorEdge(bounds, simpleButton);
			}
		}

		private void control_MouseUp(object sender, ChainedMouseEventArgs e)
		{
			if (sender is ISimpleButton dropControl)
			{
				// Ends the drag before positions are normalized and the buttons rebuilt.
				OnDragDropCompleted(dropControl);
				dropMonitorControl(dropControl);
			}
		}

		/// <summary>
		/// Order matters: overlaps are removed first, then detached groups are pulled together, and
		/// only then are positions written back, since adjustMonitorsPlacement disposes and
		/// recreates every button.
		/// </summary>
		private void dropMonitorControl(IGraphicControl dropControl)
		{
			avoidMonitorsIntersection(dropControl);
			stickSeparateMonitors();
			adjustMonitorsPlacement();
		}

		private void adjustMonitorsPlacement()
		{
			// With no buttons, the wall is still rebuilt and marked Changed.
			if (_monitorsPanel.Controls.Count > 0)
			{
				List<Monitor> monitors = _monitorsPanel.Controls.Select(updateMonitorPlacement).ToList();
				Rectangle union = monitors.Select((Monitor m) => m.VideoWallBounds).Aggregate(Rectangle.Union);
				// Shifts all monitors so the union of their wall bounds starts at (0,0); e.g. a
				// union at (-1920,0) moves every monitor right by 1920.
				Point offset = new Point(-union.X, -union.Y);
				monitors.ForEach(delegate(Monitor m)
				{
					Point location = m.VideoWallAssignment.Location;
					location.Offset(offset);
					m.VideoWallAssignment.Location = location;
				});
			}
			arrangeMonitorsOnWorkingArea();
			CallHelper.Call(this, this.ContentUpdated);
			EditingStatus = EditingStatus.Changed;
		}

		/// <summary>
		/// Snaps a dragged button to the other buttons. With all rectangles grown by the padding,
		/// each corner of the dragged one gets a pull vector to each other edge's line. Only pulls
		/// no longer than 10 are kept, and they are sorted by length.
		/// </summary>
		private Point tryStickToOtherMonitorEdge(RectangleF controlBounds, IWidget button)
		{
			controlBounds.Inflate(BUTTON_PADDING, BUTTON_PADDING);
			List<Vertex> controlContour = VertexHelper.RectangleContour(controlBounds);
			RectangleEdge[] otherEdges = _monitorsPanel.Controls.Except(new IWidget[1]
			{
				button
			}).ToArray().SelectMany(getMonitorControlRectangleEdges)
				.ToArray();
			Dictionary<Vertex, List<Vertex>> pullsByCorner = new Dictionary<Vertex, List<Vertex>>();
			foreach (Vertex controlVertex in controlContour)
			{
				List<Vertex> cornerPulls = new List<Vertex>();
				pullsByCorner[controlVertex] = cornerPulls;
				for (int j = 0; j < otherEdges.Length; j++)
				{
					RectangleEdge edge = otherEdges[j];
					Vertex pull = VertexHelper.ProjectToLine(edge.First, edge.Second, controlVertex) - controlVertex;
					if (!(pull.Length > 10.0))
					{
						cornerPulls.Add(pull);
					}
				}
				cornerPulls.Sort((Vertex v1, Vertex v2) => v1.Length2.CompareTo(v2.Length2));
			}
			Vertex snapOffset = Vertex.ZERO;
			double nearestDistance = double.MaxValue;
			foreach (KeyValuePair<Vertex, List<Vertex>> item in pullsByCorner)
			{
				// The corner whose shortest pull is smallest wins; on a tie the later corner wins,
				// because only a longer pull is skipped.
				List<Vertex> cornerPulls = item.Value;
				if (cornerPulls.Count != 0 && !(cornerPulls[0].Length > nearestDistance))
				{
					nearestDistance = cornerPulls[0].Length;
					snapOffset = cornerPulls[0];
					// When the Vertex product of the two shortest pulls is zero, the second pull
					// is added too, so the corner can move onto two edges at once.
					if (cornerPulls.Count > 1 && cornerPulls[0] * cornerPulls[1] == 0.0)
					{
						snapOffset += cornerPulls[1];
					}
				}
			}
			if (snapOffset != Vertex.ZERO)
			{
				controlBounds.Offset(snapOffset);
			}
			// Returns to the unpadded size before clamping.
			controlBounds.Inflate(-BUTTON_PADDING, -BUTTON_PADDING);
			float halfWidth = button.Width / 2f;
			float halfHeight = button.Height / 2f;
			// The top-left is clamped so at most half the button leaves the panel on any side;
			// e.g. a 160-wide button in a 480-wide panel gets x in [-80,400].
			RectangleF allowedArea = new RectangleF(0f - halfWidth, 0f - halfHeight, _monitorsPanel.Width, _monitorsPanel.Height);
			float x = MathHelper.FitToInterval(controlBounds.Left, allowedArea.Left, allowedArea.Right);
			float y = MathHelper.FitToInterval(controlBounds.Top, allowedArea.Top, allowedArea.Bottom);
			return new PointF(x, y).ToPoint();
		}

		/// <summary>
		/// Edges of a button grown by the padding, matching the full scaled monitor area.
		/// </summary>
		private static List<RectangleEdge> getMonitorControlRectangleEdges(IGraphicControl button)
		{
			RectangleF boundsF = button.BoundsF;
			boundsF.Inflate(BUTTON_PADDING, BUTTON_PADDING);
			return VertexHelper.RectangleEdges(boundsF);
		}

		/// <summary>
		/// Paired with deflateMonitorControlBounds around the overlap pass, so buttons separated
		/// only by the padding gap touch instead of standing apart.
		/// </summary>
		private static void inflateMonitorControlBounds(IGraphicControl monitorControl)
		{
			RectangleF boundsF = monitorControl.BoundsF;
			boundsF.Inflate(BUTTON_PADDING, BUTTON_PADDING);
			monitorControl.BoundsF = boundsF;
		}

		private static void deflateMonitorControlBounds(IGraphicControl monitorControl)
		{
			RectangleF boundsF = monitorControl.BoundsF;
			boundsF.Inflate(-BUTTON_PADDING, -BUTTON_PADDING);
			monitorControl.BoundsF = boundsF;
		}

		/// <summary>
		/// The remove button spans the monitor button's width less 3 on each side and sits on the
		/// top layer.
		/// </summary>
		private void addRemoveButtonToMonitorControl(IWidget monitorControl, Monitor monitor)
		{
			ISimpleButton simpleButton = createRemoveButton(monitor);
			simpleButton.AutoSize = true;
			simpleButton.Layer = LayerFactory.GetTopLayer();
			SpringLayout springLayout = new SpringLayout();
			springLayout.SetConstraint(Edge.Left, simpleButton, 3, Edge.Left, monitorControl);
			springLayout.SetConstraint(Edge.Right, simpleButton, -3, Edge.Right, monitorControl);
			monitorControl.Layout = springLayout;
			monitorControl.Controls.Add(simpleButton);
		}

		private ISimpleButton createRemoveButton(Monitor monitor)
		{
			ISimpleButton simpleButton = _controlsFactory.CreateSimpleButton("{E0EB6D1A-7778-4560-81B3-F144414E2F97}");
			simpleButton.ToolTipInfo.Title = StringResources.DesktopLayoutPanel_CloseMonitorButton_TooltipTitle;
			// The closure captures this monitor, so each remove button removes its own one.
			simpleButton.Click += delegate
			{
				removeMonitor(monitor);
			};
			return simpleButton;
		}

		private void removeMonitor(Monitor monitor)
		{
			// Nothing changes unless the desktop actually removed the monitor.
			if (_videoWallDesktop.Remove(monitor))
			{
				// Matches by the Monitor object stored in Tag.
				IGraphicControl graphicControl = _monitorsPanel.Controls.FirstOrDefault((IGraphicControl m) => m.Tag == monitor);
				if (graphicControl != null)
				{
					_monitorsPanel.Controls.Remove(graphicControl);
					graphicControl.Dispose();
					// No overlap pass is run here; the remaining groups are pulled together and
					// rebuilt.
					stickSeparateMonitors();
					adjustMonitorsPlacement();
					_availableDesktopLayoutsPanel.SetVideoWallDesktop(_videoWallDesktop, _desktopLayouts);
				}
			}
		}

		/// <summary>
		/// Multiplies the bounds by a Box at the origin whose size is the scale factor;
		/// unscaleBounds divides by the same box.
		/// </summary>
		private RectangleF scaleBounds(RectangleF bounds, SizeF scale)
		{
			Box box = Box.FromPointAndSize(new Vertex(), scale);
			return (RectangleF)((Box)bounds * box);
		}

		private RectangleF unscaleBounds(RectangleF bounds, SizeF scale)
		{
			Box box = Box.FromPointAndSize(new Vertex(), scale);
			return (RectangleF)((Box)bounds / box);
		}

		/// <summary>
		/// Converts wall pixels to button bounds: scale, shift by the working area location, then
		/// shrink by the padding. E.g. scaled (160,0,160,90) with the working area at (80,45)
		/// becomes (240,45,160,90) and then (242,47,156,86).
		/// </summary>
		private RectangleF fromMonitorBoundsToControlBounds(Rectangle monitorBounds)
		{
			RectangleF controlBounds = scaleBounds(monitorBounds, _scale);
			controlBounds.Offset(_workingArea.Location);
			controlBounds.Inflate(-BUTTON_PADDING, -BUTTON_PADDING);
			return controlBounds;
		}

		/// <summary>
		/// Inverse of fromMonitorBoundsToControlBounds, applying the steps in reverse order.
		/// </summary>
		private Rectangle fromControlBoundsToMonitorBounds(RectangleF controlBounds)
		{
			controlBounds.Inflate(BUTTON_PADDING, BUTTON_PADDING);
			controlBounds.Offset(-_workingArea.Location.X, -_workingArea.Location.Y);
			return unscaleBounds(controlBounds, _scale).ToRectangle();
		}

		/// <summary>
		/// Pulls apart groups of touching buttons toward each other until one group remains or
		/// nothing moves.
		/// </summary>
		private void stickSeparateMonitors()
		{
			bool groupMoved;
			do
			{
				// Geometry is rebuilt from the current button positions on every pass, so the
				// Siblings lists start empty each time.
				Dictionary<IGraphicControl, MonitorGeometry> geometries = _monitorsPanel.Controls.ToDictionary((IGraphicControl c) => c, (IGraphicControl c) => new MonitorGeometry(c));
				foreach (KeyValuePair<IGraphicControl, MonitorGeometry> monitorGeometry in geometries)
				{
					MonitorGeometry[] others = geometries.Values.Except(new MonitorGeometry[1]
					{
						monitorGeometry.Value
					}).ToArray();
					for (int i = 0; i < others.Length; i++)
					{
						MonitorGeometry other = others[i];
						// Two buttons are siblings when a corner of either grown rectangle lies on
						// an edge of the other.
						if (!monitorGeometry.Value.Vertices.Any((Vertex v) => other.Edges.Any((RectangleEdge edge) => edge.Contains(v))) && !other.Vertices.Any((Vertex v) => monitorGeometry.Value.Edges.Any((RectangleEdge edge) => edge.Contains(v))))
						{
							continue;
						}
						monitorGeometry.Value.Siblings.Add(other);
					}
				}
				List<List<MonitorGeometry>> groups = new List<List<MonitorGeometry>>();
				// Each button joins the first existing group that contains one of its siblings,
				// merging its siblings into it. Otherwise it starts a new group with them; a
				// button without siblings forms a group of one.
				foreach (KeyValuePair<IGraphicControl, MonitorGeometry> entry in geometries)
				{
					List<MonitorGeometry> siblings = entry.Value.Siblings;
					bool joinedGroup = false;
					foreach (List<MonitorGeometry> group in groups)
					{
						if (group.Any((MonitorGeometry item) => siblings.Any((MonitorGeometry s) => s == item)))
						{
							List<MonitorGeometry> groupMembers = group.ToList();
							group.Clear();
							group.AddRange(siblings.Concat(new MonitorGeometry[1]
							{
								entry.Value
							}).Concat(groupMembers)
								.Distinct());
							joinedGroup = true;
							break;
						}
					}
					if (!joinedGroup)
					{
						List<MonitorGeometry> newGroup = new List<MonitorGeometry>();
						newGroup.AddRange(siblings.Concat(new MonitorGeometry[1]
						{
							entry.Value
						}));
						groups.Add(newGroup);
					}
				}
				groupMoved = false;
				if (groups.Count <= 1)
				{
					// In a do-while, continue jumps to the condition, and groupMoved is false, so
					// a single group ends the loop.
					continue;
				}
				foreach (List<MonitorGeometry> group in groups)
				{
					// Each group is moved by the shortest offset from any of its corners to an
					// edge of the other groups.
					List<Vertex> buttonContour = group.SelectMany((MonitorGeometry item) => item.Vertices).Distinct().ToList();
					PointF requiredOffset = getRequiredOffset(groups.Except(new List<MonitorGeometry>[1]
					{
						group
					}).ToArray().SelectMany((List<MonitorGeometry> l) => l.SelectMany((MonitorGeometry item) => item.Edges))
						.ToArray(), buttonContour);
					if (!(requiredOffset.ToPoint() == Point.Empty))
					{
						foreach (MonitorGeometry geometry in group)
						{
							// ControlBounds is the grown rectangle, so it is shrunk back before
							// its location is applied. The geometry is then refreshed so later
							// groups in this pass see the new position.
							RectangleF controlBounds = geometry.ControlBounds;
							controlBounds.Offset(requiredOffset);
							controlBounds.Inflate(-BUTTON_PADDING, -BUTTON_PADDING);
							geometry.MonitorControl.Location = controlBounds.Location.ToPoint();
							geometry.UpdateBounds(geometry.MonitorControl.BoundsF);
						}
						groupMoved = true;
					}
				}
			}
			while (groupMoved);
		}

		/// <summary>
		/// Finds the shortest offset from any contour point to any edge segment. It uses the
		/// projection onto the edge's line when that falls between the endpoints, otherwise the
		/// nearer endpoint. Ties keep the later pair; with no edges the result is empty.
		/// </summary>
		private static PointF getRequiredOffset(RectangleEdge[] edges, List<Vertex> buttonContour)
		{
			PointF result = PointF.Empty;
			double minDistance = double.MaxValue;
			foreach (RectangleEdge rectangleEdge in edges)
			{
				foreach (Vertex item in buttonContour)
				{
					Vertex projection = VertexHelper.ProjectToLine(rectangleEdge.First, rectangleEdge.Second, item);
					Vertex offset;
					double distance;
					if (VertexHelper.Between(rectangleEdge.First, rectangleEdge.Second, projection))
					{
						offset = projection - item;
						distance = offset.Length;
					}
					else
					{
						// E.g. point (0,0) with endpoints (10,5) and (10,20): the squared lengths
						// are 125 and 500, so the offset is (10,5).
						Vertex toFirst = rectangleEdge.First - item;
						Vertex toSecond = rectangleEdge.Second - item;
						double firstLength2 = toFirst.Length2;
						double secondLength2 = toSecond.Length2;
						offset = ((firstLength2 < secondLength2) ? toFirst : toSecond);
						distance = offset.Length;
					}
					if (!(minDistance < distance))
					{
						minDistance = distance;
						result = offset;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Grows every button by the padding, pushes buttons overlapping the dropped one out of the
		/// way, then shrinks every button back.
		/// </summary>
		private void avoidMonitorsIntersection(IGraphicControl dropMonitorControl)
		{
			_monitorsPanel.Controls.ForEach(inflateMonitorControlBounds);
			List<IGraphicControl> controls = _monitorsPanel.Controls.ToList();
			moveOverlappedSiblings(dropMonitorControl, controls);
			_monitorsPanel.Controls.ForEach(deflateMonitorControlBounds);
		}

		/// <summary>
		/// Buttons whose bounds intersect the dropped one are moved; each moved button then pushes
		/// whatever it overlaps in turn, recursively, using the same control list.
		/// </summary>
		private static void moveOverlappedSiblings(IGraphicControl dropMonitorControl, List<IGraphicControl> controls)
		{
			IGraphicControl[] overlapped = (from other in controls.Except(new IGraphicControl[1]
				{
					dropMonitorControl
				})
				where other.BoundsF.IntersectsWith(dropMonitorControl.BoundsF)
				select other).ToArray();
			List<RectangleEdge> controlEdges = VertexHelper.RectangleEdges(dropMonitorControl.BoundsF);
			foreach (IGraphicControl graphicControl in overlapped)
			{
				Vertex push = Vertex.ZERO;
				Box box = (Box)graphicControl.BoundsF;
				Vertex firstCorner = box.First;
				Vertex secondCorner = box.Second;
				List<Vertex> horizontalPushes = new List<Vertex>();
				List<Vertex> verticalPushes = new List<Vertex>();
				// The Left and Right edges of the dropped button give two horizontal candidate
				// pushes, and Top and Bottom give two vertical ones, each from one Box corner of
				// the overlapped button to that edge's line.
				foreach (RectangleEdge item in controlEdges)
				{
					switch (item.Edge)
					{
					case Edges.Left:
					{
						Vertex toEdge = VertexHelper.ProjectToLine(item.First, item.Second, secondCorner) - secondCorner;
						horizontalPushes.Add(toEdge);
						break;
					}
					case Edges.Top:
					{
						Vertex toEdge = VertexHelper.ProjectToLine(item.First, item.Second, secondCorner) - secondCorner;
						verticalPushes.Add(toEdge);
						break;
					}
					case Edges.Right:
					{
						Vertex toEdge = VertexHelper.ProjectToLine(item.First, item.Second, firstCorner) - firstCorner;
						horizontalPushes.Add(toEdge);
						break;
					}
					case Edges.Bottom:
					{
						Vertex toEdge = VertexHelper.ProjectToLine(item.First, item.Second, firstCorner) - firstCorner;
						verticalPushes.Add(toEdge);
						break;
					}
					}
				}
				// The axis whose two push lengths differ more (the smaller min/max ratio) is used,
				// with its shorter push; ties go vertical. E.g. horizontal lengths 20 and 180
				// (ratio 0.11) against vertical 60 and 90 (0.67) give the 20-long horizontal push.
				double horizontalRatio = horizontalPushes.Min((Vertex v) => v.Length) / horizontalPushes.Max((Vertex v) => v.Length);
				double verticalRatio = verticalPushes.Min((Vertex v) => v.Length) / verticalPushes.Max((Vertex v) => v.Length);
				push = ((!(horizontalRatio < verticalRatio)) ? ((verticalPushes[0].Length2 < verticalPushes[1].Length2) ? verticalPushes[0] : verticalPushes[1]) : ((horizontalPushes[0].Length2 < horizontalPushes[1].Length2) ? horizontalPushes[0] : horizontalPushes[1]));
				if (push != Vertex.ZERO)
				{
					box.Translate(push);
					graphicControl.BoundsF = (RectangleF)box;
					moveOverlappedSiblings(graphicControl, controls);
				}
			}
		}

		/// <summary>
		/// Centers the working area in the monitors panel and repositions every button from its
		/// monitor's wall bounds; e.g. a 600x300 panel with a 320x90 area puts it at (140,105).
		/// </summary>
		private void setWorkingAreaCentered()
		{
			float x = (_monitorsPanel.Width - _workingArea.Width) / 2f;
			float y = (_monitorsPanel.Height - _workingArea.Height) / 2f;
			_workingArea.Location = new PointF(x, y).ToPoint();
			_monitorsPanel.Controls.ForEach(delegate(IGraphicControl control)
			{
				Monitor monitor = (Monitor)control.Tag;
				control.BoundsF = fromMonitorBoundsToControlBounds(monitor.VideoWallBounds);
			});
		}
	}
}
