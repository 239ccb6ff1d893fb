/*
 * Shows a row of ArchiveAverageRecordTimeViewControl children, one for each item in the status
 * array, laid out side by side and centred horizontally. Setting Status rebuilds the children only
 * when the item count changes; otherwise it updates the existing views in place. Every change or
 * resize rebuilds the SpringLayout constraints, because the centring offset depends on the current
 * width.
 */
using System;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Boards;

namespace DRAREREX.System.Video.Controls.Monitor.Board.StatusView
{
	public class ArchiveAverageRecordTimeViewCollectionControl : Widget, IStatusTextViewControl
	{
		private readonly SpringLayout _layout;
		private ArchiveAverageRecordTime[] _status;
		private readonly IGraphicControlsFactory _factory;
		private readonly global::System.Collections.Generic.List<ArchiveAverageRecordTimeViewControl> _views = new global::System.Collections.Generic.List<ArchiveAverageRecordTimeViewControl>();

		public ArchiveAverageRecordTimeViewCollectionControl(IGraphicControlRenderer renderer, IGraphicControlsFactory factory)
			: base(string.Empty, renderer, factory.LayerFactory)
		{
			_factory = factory;
			_layout = new SpringLayout();
			Layout = _layout;
		}

		public object Status
		{
			get { return _status; }
			set
			{
				var status = (ArchiveAverageRecordTime[])value;
				// An equal array is ignored, so repeated identical updates do not trigger layout.
				if(_status.CollectionEquals(status))
					return;
				_status = status;
				update();	
			}
		}

		protected override void OnSizeChanged()
		{
			setConstraints();
			base.OnSizeChanged();
		}

		private void alignViewsCentered()
		{
			if (_views.Count==0)
				return;
			// For example, a width of 300 with 200 required gives an indent of 50. Views wider
			// than the control get an indent of 0 and are left-aligned.
			var indent = Math.Max((Width - GetRequiredWidth())/2, 0);
			_layout.SetConstraint(Edge.Left, _views[0], indent, Edge.Left, this);
		}

		private void update()
		{
			// Views are recreated only when the count differs. Otherwise each view gets the item
			// at the same index.
			bool changed = _views.Count != _status.Length;
			if (changed)
			{
				clear();
				foreach (ArchiveAverageRecordTime status in _status)
				{
					var view = new ArchiveAverageRecordTimeViewControl(_factory.CreateGraphicControlRenderer(), _factory)
					{
						AverageRecordTime = status
					};
					// Each new child shares this widget's layer.
					view.Layer = Layer;
					Controls.Add(view);
					_views.Add(view);
				}
			}
			else
			{
				int index = 0;
				foreach (var view in _views)
				{
					view.AverageRecordTime = _status[index];
					index += 1;
				}
			}
			setConstraints();
			this.InvalidateLayout();
		}

		private void clear()
		{
			foreach (var view in _views)
			{
				Controls.Remove(view);
				// Views are disposed after they are removed, because this control owns them.
				view.Dispose();
			}
			// The constraints refer to the disposed views, so they are dropped as well.
			_layout.DiscardConstraints();
			_views.Clear();
		}

		public override void Dispose()
		{
			// Guards against a second Dispose running clear on views that are already disposed.
			if (IsDisposed)
				return;
			clear();
			base.Dispose();
		}

		public int GetRequiredWidth()
		{
			return _views.Sum(view => view.GetRequiredWidth());
		}

		private void setConstraints()
		{
			// Constraints are rebuilt from scratch on every call.
			_layout.DiscardConstraints();
			if (_views.Count == 0)
				return;
			var previousView = _views.First();
			_layout.SetConstraint(Edge.Top, previousView, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.Bottom, previousView, 0, Edge.Bottom, this);
			// Fixes each view's width at its required width by anchoring its right edge to its own
			// left edge.
			_layout.SetConstraint(Edge.Right, previousView, previousView.GetRequiredWidth(), Edge.Left, previousView);
			foreach (ArchiveAverageRecordTimeViewControl view in _views.Skip(1))
			{
				// Each later view starts where the previous one ends, making a horizontal chain.
				_layout.SetConstraint(Edge.Left, view, 0, Edge.Right, previousView);
				_layout.SetConstraint(Edge.Top, view, 0, Edge.Top, this);
				_layout.SetConstraint(Edge.Bottom, view, 0, Edge.Bottom, this);
				_layout.SetConstraint(Edge.Right, view, view.GetRequiredWidth(), Edge.Left, view);
				previousView = view;
			}
			// The first view's left edge is set last. That offset positions the whole chain.
			alignViewsCentered();
		}
	}
}
