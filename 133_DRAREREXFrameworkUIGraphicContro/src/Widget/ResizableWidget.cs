/*
 * Lays out visible, non-empty children in one row or column with a fixed gap by rebuilding
 * SpringLayout constraints on every layout pass, and can size itself to that content. Adding,
 * removing, moving or showing and hiding a child all invalidate layout. PerformLayout then
 * rebuilds the constraints from scratch before the base pass applies them. The anchor edge picks
 * the end the row is pinned to, and a global or per-child alignment pins each child across the
 * row. RecalculateSize does not use the constraints: it sizes nested widgets first, then this one,
 * from child sizes, gaps and padding.
 */
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlEventArgs = DRAREREX.Framework.UI.Contracts.GraphicControls.Widget.ControlEventArgs;
using DockStyle = System.Windows.Forms.DockStyle;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
	public abstract class ResizableWidget : Widget, IResizableWidget
	{
		/// <summary>
		/// Gap between adjacent presented children, used both as the constraint offset and in the
		/// RecalculateSize sum.
		/// </summary>
		private readonly int _space;
		/// <summary>
		/// Axis summed by RecalculateSize; constraint building goes by _anchorEdge instead.
		/// </summary>
		private readonly Direction _mainDirection;
		/// <summary>
		/// Per-child overrides of _orthogonalAlignment, filled by AddNextChild(child, edge) and
		/// wiped whenever OrthogonalInnerAligment is assigned.
		/// </summary>
		private readonly Dictionary<IGraphicControl, Edge> _orthogonalAlignments;
		private Edge _anchorEdge;
		/// <summary>
		/// Cached opposite of _anchorEdge, kept in step by the InnerAnchorAlongMainDirection
		/// setter; for anchor Top it is Bottom.
		/// </summary>
		private Edge _anchorOppositeEdge;

		private Edge _orthogonalAlignment;

		public ResizableWidget(
			string skinId,
			IGraphicControlRenderer renderer,
			IGraphicControlLayerFactory layerFactory,
			Direction mainDirection,
			int space,
			Edge innerAnchorAlongMainDirection,
			Edge orthogonalInnerAlignment)
			: base(skinId, renderer, layerFactory)
		{
			_space = space;
			_mainDirection = mainDirection;

			_orthogonalAlignments = new Dictionary<IGraphicControl, Edge>();

			// Layout is assigned before the two properties below, whose setters both invalidate
			// layout and feed setInnerConstraints.
			Layout = new SpringLayout();
			InnerAnchorAlongMainDirection = innerAnchorAlongMainDirection;
			OrthogonalInnerAligment = orthogonalInnerAlignment;
		}


		public override void Dispose()
		{
			// The IsDisposed check keeps a second Dispose from unsubscribing again and repeating
			// base disposal.
			if (IsDisposed)
			{
				return;
			}
			// Handlers attached in OnControlAdded are detached from every remaining child.
			foreach (var child in Controls)
			{
				UnsubscribeFromChildEvents(child);
			}

			base.Dispose();
		}

		public new SpringLayout Layout
		{
			// Yields null if base.Layout holds anything other than a SpringLayout; the private
			// setter keeps outside code from replacing it.
			get => base.Layout as SpringLayout;
			private set => base.Layout = value;
		}

		public void AddChildCollection(IList<IGraphicControl> controls)
		{
			foreach (var control in controls)
			{
				Controls.Add(control);
			}

			// Layout is invalidated once after the whole batch is added.
			InvalidateLayout();
		}

		public void AddNextChild(IGraphicControl child)
		{
			Controls.Add(child);
			InvalidateLayout();
		}

		public void AddNextChild(IGraphicControl child, Edge orthogonalAligment)
		{
			Controls.Add(child);
			// The override applies until OrthogonalInnerAligment is next assigned, which clears
			// it.
			_orthogonalAlignments[child] = orthogonalAligment;
			InvalidateLayout();
		}

		public Edge InnerAnchorAlongMainDirection
		{
			get => _anchorEdge;
			set
			{
				_anchorEdge = value;
				// getOppositeEdge throws ArgumentException for anything but the four edges, so a
				// bad anchor fails here rather than during layout.
				_anchorOppositeEdge = getOppositeEdge(_anchorEdge);
				InvalidateLayout();
			}
		}

		public Edge OrthogonalInnerAligment
		{
			get => _orthogonalAlignment;
			set
			{
				_orthogonalAlignment = value;
				// Assigning the widget-wide alignment discards every per-child override, so
				// overrides must be reapplied afterwards.
				_orthogonalAlignments.Clear();
				InvalidateLayout();
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			// A child's move or visibility change alters which children are presented and where,
			// so both trigger a relayout.
			e.Control.LocationChanged += EventHandler_InvalidateLayout;
			e.Control.VisibleChanged += EventHandler_InvalidateLayout;
			InvalidateLayout();
		}

		private void EventHandler_InvalidateLayout(object sender, EventArgs e)
		{
			InvalidateLayout();
		}

		protected override void OnControlRemoved(ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			UnsubscribeFromChildEvents(e.Control);
			InvalidateLayout();
		}

		private void UnsubscribeFromChildEvents(IGraphicControl control)
		{
			control.LocationChanged -= EventHandler_InvalidateLayout;
			control.VisibleChanged -= EventHandler_InvalidateLayout;
		}

		protected override void PerformLayout()
		{
			// Constraints are rebuilt before the base pass so it positions children from the
			// current child set and settings.
			setInnerConstraints();
			base.PerformLayout();
		}

		private void setInnerConstraints()
		{
			// Old constraints are always dropped; with no presented children none are set.
			Layout.DiscardConstraints();
			var presentedControls = GetPresentedControls();
			if (presentedControls.Count() == 0)
			{
				return;
			}

			IEnumerable<Tuple<IGraphicControl, IGraphicControl>> pairs;
			IGraphicControl edgeControl;
			int space;
			Edge orthogonalAlignment;

			var mainDirection = _anchorEdge;
			switch (mainDirection)
			{
				case Edge.Top:
				case Edge.Left:
					// Pairs are (later, earlier): with anchor Top and space 4, child 1's Top goes
					// 4 below child 0's Bottom, and child 0 is pinned to the widget's Top.
					pairs = presentedControls
						.Skip(1)
						.Zip(presentedControls, Tuple.Create);
					edgeControl = presentedControls.First();
					space = _space;
					break;
				case Edge.Right:
				case Edge.Bottom:
					// Pairs are (earlier, later) with a negated gap, so the last child is pinned
					// to the widget's far edge and each earlier one sits _space before its
					// successor; Controls order still runs from top or left.
					pairs = presentedControls
						.Zip(presentedControls.Skip(1), Tuple.Create);
					edgeControl = presentedControls.Last();
					space = -_space;
					break;

				default:
					throw new Exception($"_anchorEdge = {_anchorEdge}");
			}

			foreach (var pair in pairs)
			{
				// Each child's orthogonal edge is pinned to the same edge of this widget with no
				// offset; the edge control gets the same below, so every presented child is
				// covered once.
				orthogonalAlignment = GetOrDefaultAlignment(pair.Item1);
				Layout.SetConstraint(_anchorEdge, pair.Item1, space, _anchorOppositeEdge, pair.Item2);
				Layout.SetConstraint(
					orthogonalAlignment,
					pair.Item1,
					0,
					orthogonalAlignment,
					this);
			}

			orthogonalAlignment = GetOrDefaultAlignment(edgeControl);
			Layout.SetConstraint(_anchorEdge, edgeControl, 0, _anchorEdge, this);
			Layout.SetConstraint(orthogonalAlignment, edgeControl, 0, orthogonalAlignment, this);
		}

		public void RecalculateSize()
		{
			foreach (var child in Controls)
			{
				// Nested resizable widgets are sized first so their new sizes feed into this
				// widget's totals.
				var resizableChild = child as ResizableWidget;
				if (resizableChild != null)
				{
					resizableChild.RecalculateSize();
				}
			}

			var presentedControls = GetPresentedControls();
			var mainDirectionSize = presentedControls.Select(
				child => getSizeComponent(_mainDirection, child)).DefaultIfEmpty(0).Sum();

			// Adds a gap between each neighbour pair: children 10, 20 and 30 with space 5 give 60
			// + 15 - 5 = 70; with no children the result stays 0.
			mainDirectionSize = mainDirectionSize + presentedControls.Count * _space - (presentedControls.Count == 0 ? 0 : _space);
			
			mainDirectionSize += getPaddingSize(_mainDirection, this);

			var orthogonalDirection = getOrthogonalDirection(_mainDirection);
			// Cross size is the largest child extent over Controls, not only presented ones, plus
			// padding; DefaultIfEmpty gives 0 with no children.
			var orthogonalDirectionSize =
				Controls.Select(
					child => getSizeComponent(orthogonalDirection, child)).DefaultIfEmpty(0).Max();
			orthogonalDirectionSize += getPaddingSize(orthogonalDirection, this);

			var size = makeSize(_mainDirection, mainDirectionSize, orthogonalDirectionSize);
			// Size is only assigned when it differs.
			if (Size != size)
			{
				Size = size;
			}
		}

		private Edge GetOrDefaultAlignment(IGraphicControl control)
		{
			Edge currentAligment;
			if (!_orthogonalAlignments.TryGetValue(control, out currentAligment))
			{
				// Children without an override fall back to the widget-wide alignment.
				return _orthogonalAlignment;
			}

			return currentAligment;
		}

		private List<IGraphicControl> GetPresentedControls()
		{
			// Hidden and zero-width or zero-height children take no part in constraints or the
			// main-axis sum.
			return Controls.Where(c => c.IsVisible && c.Width != 0 && c.Height != 0).ToList();
		}


		private static int getPaddingSize(Direction direction, IGraphicControl control)
		{
			// Padding.Horizontal is left plus right and Padding.Vertical is top plus bottom.
			if (control.Padding == Padding.Empty)
			{
				return 0;
			}

			switch (direction)
			{
				case Direction.Horizontal:
					return control.Padding.Horizontal;
				case Direction.Vertical:
					return control.Padding.Vertical;
				default:
					throw new ArgumentException("direction = " + direction);
			}
		}

		private static Direction getOrthogonalDirection(Direction direction)
		{
			switch (direction)
			{
				case Direction.Horizontal:
					return Direction.Vertical;
				case Direction.Vertical:
					return Direction.Horizontal;
				default:
					throw new ArgumentException("direction = " + direction);
			}
		}

		private static Edge getOppositeEdge(Edge edge)
		{
			switch (edge)
			{
				case Edge.Top:
					return Edge.Bottom;
				case Edge.Left:
					return Edge.Right;
				case Edge.Right:
					return Edge.Left;
				case Edge.Bottom:
					return Edge.Top;

				default:
					throw new ArgumentException($"edge={edge}");
			}
		}

		private static int getSizeComponent(Direction direction, IGraphicControl control)
		{
			switch (direction)
			{
				case Direction.Horizontal:
					return control.Width;
				case Direction.Vertical:
					return control.Height;
			}

			throw new ArgumentException("direction=" + direction);
		}

		/// <summary>
		/// val1 is the main-axis length: for Vertical, main 70 and cross 20 give a Size 20 wide and
		/// 70 tall.
		/// </summary>
		private static Size makeSize(Direction direction, int val1, int val2)
		{
			switch (direction)
			{
				case Direction.Horizontal:
					return new Size(val1, val2);
				case Direction.Vertical:
					return new Size(val2, val1);
				default:
					throw new ArgumentException($"direction={direction}");
			}
		}
	}
}
