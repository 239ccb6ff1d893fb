/*
 * Lays out a counter's value groups in a table, each as an optional preview image plus a text
 * label, and reuses widgets between updates. UpdateInfo drops empty groups and picks a compact
 * horizontal layout when images are present and an item cap is set. It then calls setLayout, which
 * sizes the table, shows or hides pooled widgets through enableWidgets, and adds a details button
 * when the groups exceed the cap. Finally it fills each shown label and image from its group.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	internal class CounterInfoWidget : ContainerWidget
	{
		const int HORIZONTAL = 0;
		const int VERTICAL = 1;

		TableLayout _tableLayout = new TableLayout();
		/// <summary>
		/// These pools are indexed by item position and only grow; entries beyond the current count
		/// are hidden, not removed.
		/// </summary>
		List<ImageWidget> _imageWidgets = new List<ImageWidget>();
		List<DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label> _labels = new List<DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label>();
		DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button _detailsButton;

		readonly CounterInfo _info;
		readonly int _maxItemCount;

		public CounterInfoWidget(CounterInfo info, int maxItemCount = int.MaxValue)
		{
			AutoSize = true;

			_info = info;
			Layout = _tableLayout;
			_maxItemCount = maxItemCount;
		}

		public void UpdateInfo()
		{
			var groups = _info.Groups.Where(g => g.Count > 0).ToArray();
			// Compact mode needs both images and a finite cap, so an uncapped widget is always
			// vertical with full text.
			bool limited = _info.HasImages && _maxItemCount < int.MaxValue;

			setLayout(limited ? HORIZONTAL : VERTICAL, groups.Length, _info.HasImages);

			for (int i = 0; i < Math.Min(groups.Length, _maxItemCount); i++)
			{
				ValuesGroup group = groups[i];
				if (_info.HasImages)
				{
					_imageWidgets[i].IsVisible = group.Preview != null;
					if (group.Preview != null)
						_imageWidgets[i].SetImage(new DRAREREX.Framework.UI.GraphicControls.Images.WidgetBitmap(group.Preview, false), true);
				}
				// Compact mode shows only the count text so that the row stays short.
				_labels[i].Text = limited ? group.CountText : group.Text;
			}
			InvalidateLayout();
		}

		private void setLayout(int dimension, int itemCount, bool showImages)
		{
			int size = Math.Min(_maxItemCount, itemCount);
			// Example: a cap of 5 with 7 groups gives size 5 and a true flag, so the details
			// button is added.
			bool noetSuccinct = size < itemCount;

			enableWidgets(size, showImages);

			bool vertical = dimension == VERTICAL;
			Point tableSize = (Point)new Vertex(size, showImages ? 2 : 1, vertical);

			_tableLayout.SetSize(tableSize);
			for (int i = 0; i < size; i++)
			{
				if (showImages)
				{
					_tableLayout.Add(_imageWidgets[i], new Vertex(i, 0, vertical), null);
				}
				_tableLayout.Add(_labels[i], new Vertex(i, showImages ? 1 : 0, vertical), vertical ? Alignment.LEFT : null);
			}
			if (noetSuccinct)
			{
				// The button goes at row index tableSize.Y and spans tableSize.X cells.
				_tableLayout.Add(getDetailsButton(), 0, tableSize.Y, tableSize.X, 1);
			}
			else
			{
				if (_detailsButton != null)
					_detailsButton.IsVisible = false;
			}
		}

		private DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button getDetailsButton()
		{
			// The button is created once, when first needed. Clicking it opens a dialog with the
			// same info and no item cap.
			if (_detailsButton == null)
			{
				_detailsButton = new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Button("Button.Color.blueBTN") {
					Text = "..."
				};
				_detailsButton.Click += (o, e) =>
				{
					new CounterInfoDialog(_info).Show(this);
				};
				Controls.Add(_detailsButton);
			}
			_detailsButton.IsVisible = true;
			return _detailsButton;
		}

		private void enableWidgets(int count, bool images)
		{
			// The loop runs to the larger of count and pool size so that surplus widgets left by
			// an earlier, longer update get hidden.
			for (int i = 0; i < Math.Max(count, _labels.Count); i++)
			{
				enable(_labels, i, i < count,
					() => new DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label(null));

				enable(_imageWidgets, i, images && (i < count),
					() => new ImageWidget("", false));
			}
		}

		private void enable<T>(List<T> widgets, int index, bool enable, Func<T> ctor)
			where T : UniversalWidget
		{
			// Existing widgets are only toggled. A new widget is created and added to Controls
			// only when it must be shown, and the ascending loop keeps indices contiguous.
			if (index < widgets.Count)
			{
				widgets[index].IsVisible = enable;
			} else
			{
				if (enable)
				{
					var widget = ctor();
					widgets.Add(widget);
					Controls.Add(widget);
				}
			}
		}
	}
}
