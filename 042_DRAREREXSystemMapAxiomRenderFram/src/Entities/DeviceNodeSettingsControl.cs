/*
 * Builds a device marker's settings panel, with one check box per icon or polyline visualisation
 * in a boxed section for each non-empty group, or a "no visualisation" label when both groups are
 * empty. DoUpdateData ticks the boxes whose tag is in the marker's VisualKeys. Each tick change
 * goes through the base OnChanged into DoOnChanged, which writes the ticked tags back to
 * VisualKeys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
	internal class DeviceNodeSettingsControl : MarkerEntitySettingsControl
	{
		private DeviceNodeMarker _marker;
		/// <summary>
		/// Holds every box built by addSection, icon boxes first and then polyline boxes, so index
		/// 0 is the first icon box, or the first polyline box when there are no icons.
		/// </summary>
		private List<CheckBox> _boxes = new List<CheckBox>();

		public DeviceNodeSettingsControl(IDevice node, DeviceNodeMarkerEntity entity)
			: base(entity)
		{
			_marker = entity.TypedMarker;
			BackgroundImage = Dialog.CreateBackgroundImage();
			TableLayout layout = new TableLayout();
			layout.Add(HideButton, 0, 0, Alignment.LEFT);
			HideButton.Text = StringResources.VisualElement_Visualization_Settings;
			BoxLayout boxLayout = BoxLayout.Vertical;
			layout.Add(boxLayout, 0, 1, null);
			addSection(boxLayout, node.Visualisation.AsIcon);
			addSection(boxLayout, node.Visualisation.AsPolyline);
			if (!_boxes.Any())
			{
				boxLayout.Items.Add(new Label(StringResources.VisualElement_NoVisualization) { AutoSize = true });
			}
			Layout = layout;
		}

		protected override void OnHideChanged(object sender, EventArgs e)
		{
			HideButton.Text = HideButton.IsChecked ? StringResources.VisualElement_Visualization_Settings : "";
			base.OnHideChanged(sender, e);
		}

		private void addSection(BoxLayout layout, IEnumerable<IFriendlyNamedObject> visualisations)
		{
			if (visualisations.Any())
			{
				UniversalWidget widget = new UniversalWidget { AutoSize = true };
				widget.BackgroundImage = Dialog.CreateBackgroundImage();
				BoxLayout widgetLayout = BoxLayout.Vertical;
				widgetLayout.Margin = new global::System.Windows.Forms.Padding(5);
				visualisations.ForEach(v =>
				{
					CheckBox box = new CheckBox("Button.CheckBox") { AutoSize = true, Text = v.DisplayName };
					// The display id is stored as the tag and read back with `as string` when
					// matched against VisualKeys.
					box.Tag = v.DisplayId.Value;
					box.CheckedChanged += (sender, e) => OnChanged(sender);
					_boxes.Add(box);
					widgetLayout.Items.Add(box);
				});
				widget.Layout = widgetLayout;
				layout.Items.Add(widget);
			}
		}

		protected override void DoUpdateData()
		{
			_boxes.ForEach(box => box.IsChecked = _marker.VisualKeys.Contains(box.Tag as string));
		}

		protected override void DoOnChanged(object sender)
		{
			// Keeps at least one visualisation selected: unticking the last ticked box re-ticks
			// the first box.
			if (!_boxes.Any(box => box.IsChecked))
			{
				_boxes[0].IsChecked = true;
			}
			CheckBox checkBox = sender as CheckBox;
			if (checkBox != null && checkBox.IsChecked)
			{
				// Boxes with the same parent act like radio buttons. For example, with icons A and
				// B and polyline C, ticking B unticks A but leaves C ticked.
				checkBox.Parent.Controls.OfType<CheckBox>().Where(box => box != checkBox).ForEach(box => box.IsChecked = false);
			}
			// The final ticked set replaces VisualKeys as a whole.
			_marker.VisualKeys = _boxes.Where(box => box.IsChecked).Select(box => box.Tag as string);
		}
	}
}
