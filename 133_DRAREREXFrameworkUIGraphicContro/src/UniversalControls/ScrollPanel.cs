/*
 * Scrollable container that places the content widget in a table layout beside a vertical bar
 * (index 1) and above a horizontal bar (index 0). Each layout pass first works out, per axis, how
 * far the content exceeds the client area. It shows a bar only when that range is positive and
 * sets the bar's Min to minus the range while Max stays 0. Moving either bar copies both bar
 * values into ContentWidget.Pos, which offsets the content's layout rectangle, so scrolling toward
 * the end means a more negative offset.
 */
using System;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.CustomUIA;
using DRAREREX.Framework.Utility.Geometry;
using static DRAREREX.Framework.UI.Contracts.GraphicControls.MouseSupportExtensions;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class ScrollPanel : UniversalWidget
	{
		/// <summary>
		/// Four passes alternate X, Y, X, Y so each axis is recomputed once the other's range is
		/// known, because a visible bar on one axis takes space from the other.
		/// </summary>
		private const int REQUIRED_CHECK_COUNT = 4;

		private readonly ScrollBar[] scrollBars = new ScrollBar[]
		{
			new ScrollBar(true) { Max = 0 },
			new ScrollBar(false) { Max = 0 },
		};

		private readonly ContentWidget _contentWidget = new ContentWidget();

		public ScrollPanel()
		{
			scrollBars.Reverse().ForEach(bar =>
			{
				bar.ValueChanged += onPositionChanged;
				FocusEventReceivers.Add(bar);
			});
			IsFocusable = true;
			var scheme = new TableLayout();
			scheme.Add(_contentWidget, 0, 0);
			scheme.Add(scrollBars[1], 1, 0);
			scheme.Add(scrollBars[0], 0, 1);
			Layout = scheme;
		}

		public ILayoutItem Content
		{
			get { return _contentWidget.Layout; }
			set { _contentWidget.Layout = value; }
		}

		public void ShowControl(IGraphicControl control, RectangleF? rect = null)
		{
			var controlRect = rect ?? control.ClientRectangle;
			// Positive delta means the control's top sits above the visible top; adding it moves
			// the value toward Max (0), shifting content down, capped at Max.
			var delta = _contentWidget.ClientPointToRoot(Point.Empty).Y - control.ClientPointToRoot(Point.Round(controlRect.Location)).Y;

			if (delta > 0)
			{
				if (scrollBars[1].Value + delta < scrollBars[1].Max)
					scrollBars[1].Value += delta;
				else
					scrollBars[1].Value = scrollBars[1].Max;
			}

			// Negative delta means the control's bottom lies below the panel's bottom edge; the
			// value moves toward Min, shifting content up, floored at Min.
			delta = _contentWidget.ClientPointToRoot(new Point(0, ClientRectangle.Bottom)).Y -
					control.ClientPointToRoot(Point.Round(new PointF(controlRect.Left, controlRect.Bottom))).Y;

			if (delta < 0)
			{
				if (scrollBars[1].Value + delta > scrollBars[1].Min)
					scrollBars[1].Value += delta;
				else
					scrollBars[1].Value = scrollBars[1].Min;
			}
		}

		protected override void PerformLayout()
		{
			// Bar visibility and Min must be set before the table layout positions the children.
			updateScrollBars();

			base.PerformLayout();
		}

		protected override void ProcessAutoSize()
		{
			if (_contentWidget.Layout == null)
				return;
			// Only the width comes from the content; the panel keeps its own minimum height.
			MinimumSize = new Size(fromLayoutSize(_contentWidget.Layout.MinimumSize).Width, MinimumSize.Height);

			var contentMaximumSize = fromLayoutSize(_contentWidget.Layout.MaximumSize);
			var maximumSize = (Size)Vertex.Max(contentMaximumSize, MinimumSize);

			MaximumSize = new Size(maximumSize.Width, MaximumSize.Height);
		}

		protected override Size GetPreferredSize(Size proposedSize)
		{
			var contentPreferednSize = fromLayoutSize(_contentWidget.Layout.PreferredSize);
			var size = (Size)Vertex.Max(MinimumSize, Vertex.Min(contentPreferednSize, MaximumSize));

			// When the height is capped and the content is taller, the vertical bar will show, so
			// its width is added rather than taken from the content.
			if(isVerticalScrollBarRequired(contentPreferednSize))
				size.Width += getVerticalScrollBarWidth();

			return size;
		}

		private bool isVerticalScrollBarRequired(Size contentPreferred)
		{
			// A height of 0 or UNLIMITED_SIZE means no cap, so no vertical bar is predicted.
			if (MaximumSize.Height > 0
				&& MaximumSize.Height < Separator.UNLIMITED_SIZE.Height)
			{
				return contentPreferred.Height > MaximumSize.Height;
			}
			else
				return false;
		}

		/// <summary>
		/// A bar that has not been laid out may report width 0, hence the fallback to minimum and
		/// then preferred width.
		/// </summary>
		private int getVerticalScrollBarWidth()
		{
			var verticalScrollBar = scrollBars[1];
			if (verticalScrollBar.Width > 0)
				return verticalScrollBar.Width;
			if (verticalScrollBar.MinimumSize.Width > 0)
				return verticalScrollBar.MinimumSize.Width;

			return verticalScrollBar.PreferredSize.Width;
		}

		protected void YDimensionAutoScroll()
		{
			// Validating first makes Min reflect the current content before jumping to it.
			ValidateLayout();
			// Min is the most negative offset, so this shifts the content fully up and shows its
			// bottom end.
			scrollBars[1].Value = scrollBars[1].Min;
		}

		private Size fromLayoutSize(Size layoutSize) { return layoutSize + Layout.Margin.Size; }

		/// <summary>
		/// Example: content height 500, client 300, horizontal bar visible and 15 high gives a
		/// vertical range of 500 - 300 + 15 = 215.
		/// </summary>
		private double scrollRange(int dimension, bool otherScrollBarVisible)
		{
			var contentSize = (Vertex)_contentWidget.ContentSize;
			var clientSize = (Vertex)ClientRectangleF.Size;

			return contentSize[dimension] - clientSize[dimension] +
						(otherScrollBarVisible ? ((Vertex)scrollBars[Dimensions.Other(dimension)].Size)[dimension] : 0);
		}

		private void updateScrollBars()
		{
			var scrollableRanges = new Vertex();
			for (var i = 0; i < REQUIRED_CHECK_COUNT; i++)
			{
				var d = i%2;
				// Pass 0 ignores the other bar; later passes add its thickness only if the other
				// axis already had a positive range.
				scrollableRanges[d] = scrollRange(d, i > 0 && scrollableRanges[Dimensions.Other(d)] > 0);
			}

			for (var d = 0; d < 2; d++)
			{
				scrollBars[d].IsVisible = scrollableRanges[d] > 0;
				// A range of 0 or less leaves Min at 0, so the bar's only value is 0.
				scrollBars[d].Min = Math.Min(0, -scrollableRanges[d]);
			}
		}

		private void onPositionChanged(object sender, EventArgs e)
		{
			_contentWidget.Pos = new Vertex(scrollBars[0].Value, scrollBars[1].Value);
		}

		public class ContentWidget : UniversalWidget
		{
			/// <summary>
			/// The layout's minimum size plus margin when a layout exists, otherwise the bounding
			/// box of the child controls, or zero when there are none.
			/// </summary>
			public SizeF ContentSize
			{
				get
				{
					if (Layout != null)
						return Layout.MinimumSize + Layout.Margin.Size;
					if (!Controls.Any())
						return new SizeF();
					return new SizeF(Controls.Max(c => c.BoundsF.Right) - Controls.Min(c => c.BoundsF.Left),
						Controls.Max(c => c.BoundsF.Bottom) - Controls.Min(c => c.BoundsF.Top));
				}
			}

			private Vertex _pos = new Vertex();
			public Vertex Pos
			{
				get { return _pos; }
				set
				{
					// Re-layout is triggered only on an actual change.
					if (_pos == value)
						return;
					_pos = value;
					InvalidateLayout();
				}
			}

			protected override void OnClientSizeChanged()
			{
				base.OnClientSizeChanged();
			}

			protected override RectangleF LayoutRect
			{
				get
				{
					var rect = ClientRectangleF;
					// Replacing the location with the scroll offset is what moves the content
					// inside the client area.
					rect.Location = _pos;
					return LayoutUtils.LayoutItemRect(rect, Layout.Margin);
				}
			}

			/// <summary>
			/// Adds the scroll offset, content size and layout rectangle to the base help text.
			/// </summary>
			public override HelpText HelpText
			{
				get
				{
					var result = base.HelpText;
					result.AddValue("Pos", Pos, false);
					result.AddValue("ContentSize", ContentSize, false);
					result.AddValue("LayoutRect", LayoutRect, false);
					return result;
				}
			}
		}
	}
}
