/*
 * Lets the user drag movable controls over a video frame with the left mouse button, moving them
 * between free placement in the view and a vertical dock container. Mouse down picks the first
 * element under the pointer. Mouse move then undocks it, docks it when the pointer enters the dock
 * container, or shifts it by the pointer delta, and mouse up applies a last move and ends the
 * drag. Each free element keeps its position as a coordinate relative to the drawing area, so
 * RecalculateLocationsForElements can place it again after the view changes. Dock state is read
 * from the control tree, and DockContainerResizeRequested is raised after dock changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using Math = System.Math;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls
{
	public class MovingGraphicControlStrategy
	{
		/// <summary>
		/// Moves of two pixels or less on both axes are ignored; a delta of (2, 1) does not move
		/// the element, (3, 0) does.
		/// </summary>
		private const int JITTER = 0x2;

		/// <summary>
		/// Controls handled by this strategy, in the order added; on mouse down the first one
		/// containing the pointer is picked.
		/// </summary>
		private readonly IList<IMovableGraphicControl> _elements;
		/// <summary>
		/// Element being dragged; set by a left mouse down on an element and cleared by the next
		/// mouse up or ClearElements.
		/// </summary>
		private IMovableGraphicControl _movingElement;
		/// <summary>
		/// Root coordinate of the pointer at the last applied move, the base for the next delta.
		/// </summary>
		private Point _movingRootPoint;
		/// <summary>
		/// Pointer position inside the element at mouse down, so an undocked element keeps the same
		/// grab offset under the pointer.
		/// </summary>
		private Point _movingElementHoldingPoint;
		private readonly IWidget _view;
		private IVideoFrameDrawingArea _drawingArea;
		private readonly IVerticalContainer _dockContainer;
		/// <summary>
		/// Set while RecalculateLocationsForElements runs, so dock and undock skip margin changes,
		/// relative location resets and resize events; the recalculation raises one resize at the
		/// end.
		/// </summary>
		private bool _recalculatingLocations;

		public bool IsMovingEnabled { get; set; }
		public event EventHandler DockContainerResizeRequested;

		public MovingGraphicControlStrategy(IWidget view, IVerticalContainer dockContainer, IVideoFrameDrawingArea drawingArea)
		{
			_view = Guard.ArgumentNotNull(view, nameof(view));
			_dockContainer = Guard.ArgumentNotNull(dockContainer, nameof(dockContainer));
			_drawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
			_elements = new List<IMovableGraphicControl>();
		}

		public void SetDrawingArea(IVideoFrameDrawingArea drawingArea)
		{
			_drawingArea = Guard.ArgumentNotNull(drawingArea, nameof(drawingArea));
		}
		
		/// <summary>
		/// Detaches each element from its current parent and ends any drag in progress.
		/// </summary>
		public void ClearElements()
		{
			foreach (var ctrl in _elements)
				ctrl.Parent?.Controls.Remove(ctrl);

			_elements.Clear();
			_movingElement = null;
			_movingRootPoint = Point.Empty;
		}

		public void AddElement(IMovableGraphicControl control)
		{
			_elements.Add(control);
		}

		/// <summary>
		/// A docked control is taken out of the dock container with a resize request; removal from
		/// the view's collection follows in either case.
		/// </summary>
		public void RemoveElement(IMovableGraphicControl control)
		{
			_elements.Remove(control);
			if (isDockedControl(control))
			{
				_dockContainer.RemoveControl(control);
				onDockContainerResizeRequested();
			}
			_view.Controls.Remove(control);
		}

		/// <summary>
		/// Returns whether a drag is in progress after handling the move.
		/// </summary>
		public bool ProcessMouseMove(MouseEventArgs e)
		{
			if (!IsMovingEnabled)
				return false;

			var mouse = _view.ClientPointToRoot(e.Location);

			if (_movingElement != null)
			{
				// A docked element is undocked once the pointer leaves the dock container; a free
				// element first tries to dock and moves only if the pointer is not over the
				// container.
				if (isDockedControl(_movingElement))
				{
					unDockControl(_movingElement, mouse);
				}
				else if (!tryDockControl(_movingElement, mouse))
				{
					// The root point drives the delta, while the client-space location is the
					// point checked against the video rectangle.
					moveControl(mouse, e.Location);
				}
			}
			return _movingElement != null;
		}

		public bool ProcessMouseUp(MouseEventArgs e)
		{
			if (!IsMovingEnabled)
				return false;
			
			if (_movingElement != null)
			{
				// A final move applies any pending delta, then the top margin added at drag start
				// is removed and a resize requested.
				moveControl(_view.ClientPointToRoot(e.Location), e.Location);
				_dockContainer.RemoveTopMarginBeforeElements();
				onDockContainerResizeRequested();
				_movingElement = null;
				return true;
			}
			return false;
		}

		public bool ProcessMouseDown(MouseEventArgs e)
		{
			if (!IsMovingEnabled)
				return false;

			// Only the left button starts a drag; any button still returns true if a drag is
			// already running.
			if (e.Button == MouseButtons.Left)
			{
				trySetMovingElement(_view.ClientPointToRoot(e.Location));
			}
			return _movingElement != null;
		}

		public void RecalculateLocationsForElements()
		{
			if (_view == null || _dockContainer == null)
				return;

			_recalculatingLocations = true;

			foreach (var e in _elements)
			{
				// Elements without a stored position are put into the dock container unless
				// already there.
				if (e.RelativeLocation.IsEmpty)
				{
					// Docked controls have an empty relative location
					if (!isDockedControl(e))
					{
						dockControl(e);
					}
				}
				else
				{
					if (isDockedControl(e))
					{
						unDockControl(e);
					}

					// The stored relative point is the element's center, so half the size is
					// subtracted: center (100, 60) for a 20x10 element gives location (90, 55).
					var zoomedLocation = _drawingArea.GetZoomedAbsoluteCoord(e.RelativeLocation, out var isLocationValidInPerspective, true, false);
					if (isLocationValidInPerspective && !zoomedLocation.IsEmpty)
					{
						zoomedLocation.Offset(-e.Width / 2, -e.Height / 2);
						e.Location = zoomedLocation;
					}
					else
					{
						// An invalid or empty mapped point parks the element fully off the
						// top-left corner, e.g. a 20x10 element at (-20, -10).
						e.Location = new Point(-e.Width, -e.Height);
					}
				}
			}

			// One resize request covers all dock changes made in the loop.
			onDockContainerResizeRequested();

			_recalculatingLocations = false;
		}

		public void SetElementsVisibility(bool isVisible)
		{
			foreach (var e in _elements)
			{
				e.IsVisible = isVisible;
			}
		}

		public void SetElementsAvailability(bool isEnable)
		{
			foreach (var e in _elements)
			{
				e.IsEnabled = isEnable;
			}
		}

		void trySetMovingElement(Point rootPoint)
		{
			// Picks the first element, in list order, that contains the root point once it is
			// mapped into that element's parent space.
			var elem = _elements.Where(ctrl => isContainsPoint(ctrl, rootPoint)).FirstOrDefault();

			if (elem != null)
			{
				_movingElement = elem;
				_movingRootPoint = rootPoint;
				_movingElementHoldingPoint = elem.RootPointToClient(rootPoint);

				// Dragging a free element adds a top margin to the dock container, which mouse up
				// or docking removes again.
				if (!isDockedControl(elem))
				{
					_dockContainer.AddTopMarginBeforeElements();
					onDockContainerResizeRequested();
				}
			}
		}

		void moveControl(Point rootPoint, Point mouse, bool isForceMove = false)
		{
			var videoRect = _drawingArea.GetVideoRectangle();

			// Nothing moves when no drag is active or the client-space mouse point lies outside
			// the video rectangle; both edges count as inside.
			if (_movingElement == null ||
				mouse.X < videoRect.X ||
				mouse.Y < videoRect.Y ||
				mouse.X > videoRect.X + videoRect.Width ||
				mouse.Y > videoRect.Y + videoRect.Height)
			{
				return;
			}

			// The element's capture state is switched off during the move and restored afterwards.
			var capture = _movingElement.Capture;
			_movingElement.Capture = false;

			var dX = getDeltaX(rootPoint);
			var dY = getDeltaY(rootPoint);

			// _movingRootPoint advances only when a move is applied, so small deltas add up until
			// one exceeds JITTER.
			if ((Math.Abs(dX) > JITTER || Math.Abs(dY) > JITTER) | isForceMove)
			{
				moveControl(_movingElement, dX, dY);
				_movingRootPoint = rootPoint;
			}
			_movingElement.Capture = capture;
		}

		/// <summary>
		/// Vertical delta from the last applied pointer position, clamped when the area restricts
		/// movement so the element stays between the video top and bottom-1; with top 0, element y
		/// 5 and delta -8 the result is -5.
		/// </summary>
		private int getDeltaY(Point end)
		{
			var deltaY = end.Y - _movingRootPoint.Y;

			if (_drawingArea.RestrictByAreaBounds)
			{
				var videoRect = _drawingArea.GetVideoRectangle();

				if (_movingElement.Location.Y + deltaY < videoRect.Top)
				{
					return videoRect.Top - _movingElement.Location.Y;
				}
				else if (_movingElement.Location.Y + _movingElement.Height + deltaY > videoRect.Bottom - 1)
				{
					deltaY = videoRect.Bottom - 1 - _movingElement.Location.Y - _movingElement.Height;
				}
			}
			return deltaY;
		}

		/// <summary>
		/// Same clamping horizontally: with right 200, element x 170, width 20 and delta 15,
		/// 170+20+15 exceeds 199, so the delta becomes 9.
		/// </summary>
		private int getDeltaX(Point end)
		{
			var deltaX = end.X - _movingRootPoint.X;

			if (_drawingArea.RestrictByAreaBounds)
			{
				var videoRect = _drawingArea.GetVideoRectangle();

				if (_movingElement.Location.X + deltaX < videoRect.Left)
				{
					return videoRect.Left - _movingElement.Location.X;
				}
				else if (_movingElement.Location.X + _movingElement.Width + deltaX > videoRect.Right - 1)
				{
					deltaX = videoRect.Right - 1 - _movingElement.Location.X - _movingElement.Width;
				}
			}
			return deltaX;
		}

		private bool isDockedControl(IMovableGraphicControl ctrl)
		{
			return isItemInsideContainer(ctrl, _dockContainer);
		}

		private bool isFreeControl(IMovableGraphicControl ctrl)
		{
			return isItemInsideContainer(ctrl, _view);
		}

		/// <summary>
		/// A control counts as inside a container only when the container is its parent's parent's
		/// parent; any null in that chain gives false.
		/// </summary>
		private bool isItemInsideContainer(IMovableGraphicControl item, IGraphicControl container)
		{
			if (item != null && container != null)
			{
				var tempParent = item.Parent;
				if (tempParent != null)
				{
					if (tempParent.Parent != null)
					{
						return tempParent.Parent.Parent == container;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true if the item was already docked or gets docked because the pointer is over
		/// the container, so the caller skips the free move.
		/// </summary>
		private bool tryDockControl(IMovableGraphicControl item, Point rootPoint)
		{
			if (isDockedControl(item))
				return true;

			if (isContainsPoint(_dockContainer, rootPoint))
			{
				dockControl(item);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Keeps the item docked while the pointer is still over the dock container; otherwise it
		/// is placed under the pointer and the delta base is reset.
		/// </summary>
		private void unDockControl(IMovableGraphicControl item, Point rootPoint)
		{
			if (isFreeControl(item) || isContainsPoint(_dockContainer, rootPoint))
				return;

			unDockControl(item);
			positionUnDockedControl(item, rootPoint);
			_movingRootPoint = rootPoint;
		}

		/// <summary>
		/// Moves the item from the view into the dock container; outside a recalculation it also
		/// drops the top margin, clears the relative location to mark it docked, and requests a
		/// resize.
		/// </summary>
		private void dockControl(IMovableGraphicControl item)
		{
			_view.Controls.Remove(item);
			_dockContainer.AddControl(item);

			if (!_recalculatingLocations)
			{
				_dockContainer.RemoveTopMarginBeforeElements();
				item.RelativeLocation = PointF.Empty;
				onDockContainerResizeRequested();
			}
		}

		/// <summary>
		/// Capture is saved before re-parenting and restored after it; the top margin is put back
		/// unless recalculating.
		/// </summary>
		private void unDockControl(IMovableGraphicControl item)
		{
			var capture = item.Capture;
			_dockContainer.RemoveControl(item);
			_view.Controls.Add(item);

			if (!_recalculatingLocations)
			{
				_dockContainer.AddTopMarginBeforeElements();
				onDockContainerResizeRequested();
			}
			item.Capture = capture;
		}

		/// <summary>
		/// Controls without a parent never contain the point; otherwise the root point is converted
		/// to the parent's client space before the test.
		/// </summary>
		private bool isContainsPoint(IGraphicControl ctrl, Point rootPoint)
		{
			if (ctrl.Parent == null)
				return false;

			var ctrlClientPoint = ctrl.Parent.RootPointToClient(rootPoint);
			return ctrl.ContainsPoint(ctrlClientPoint);
		}

		private void positionUnDockedControl(IMovableGraphicControl ctrl, Point rootPoint)
		{
			if (ctrl?.Parent == null)
				return;

			var parentPoint = ctrl.Parent.RootPointToClient(rootPoint);

			// Subtracting the grab offset keeps the same spot of the control under the pointer:
			// pointer at (50, 40) with grab (10, 5) gives location (40, 35).
			parentPoint.Offset(-_movingElementHoldingPoint.X, -_movingElementHoldingPoint.Y);

			ctrl.Location = parentPoint;

			if (!setRelativeLocationByCurrentLocation(ctrl))
			{
				// A position whose center has no valid relative coordinate sends the control back
				// into the dock.
				dockControl(ctrl);
			}
		}

		private void moveControl(IMovableGraphicControl ctrl, int dX, int dY)
		{
			// Docked controls are laid out by the container and are not moved here.
			if (isDockedControl(ctrl))
				return;

			var tempPoint = ctrl.Location;

			var newPoint = ctrl.Location;
			newPoint.Offset(dX, dY);
			ctrl.Location = newPoint;

			// If the new center has no valid relative coordinate, the previous location is
			// restored, so a free element only rests where its position can be stored.
			if (!setRelativeLocationByCurrentLocation(ctrl))
			{
				ctrl.Location = tempPoint;
			}
		}

		/// <summary>
		/// Converts the control's center, not its corner, with fit: true;
		/// RecalculateLocationsForElements reverses this by subtracting half the size.
		/// </summary>
		private bool setRelativeLocationByCurrentLocation(IMovableGraphicControl ctrl)
		{
			var ctrlCenter = ctrl.Location;
			ctrlCenter.Offset(ctrl.Width / 2, ctrl.Height / 2);

			var relPoint = _drawingArea.GetInputRelativeCoord(ctrlCenter, out var isValid, fit: true);
			if (isValid)
			{
				ctrl.RelativeLocation = relPoint;
				return true;
			}
			return false;
		}

		void onDockContainerResizeRequested()
		{
			CallHelper.Call(DockContainerResizeRequested, this);
		}
	}
}
