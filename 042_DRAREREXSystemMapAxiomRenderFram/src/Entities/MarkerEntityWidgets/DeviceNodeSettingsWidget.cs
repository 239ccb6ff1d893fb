/*
 * Settings panel for a device node marker that lets the user pick which of the node's
 * visualizations it shows. The constructor puts the hide button in the first row and, below it,
 * one section per non-empty visualization list (icons, polylines) with a check box per entry
 * tagged with its display id. DoUpdateData checks the boxes whose tags are in the marker's
 * VisualKeys, and DoOnChanged writes the checked tags back.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities.MarkerEntityWidgets
{
	using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;

	internal class DeviceNodeSettingsWidget : MarkerEntitySettingsWidget
	{
		private readonly DeviceNodeMarker _marker;

		private readonly List<CheckBox> _boxes = new List<CheckBox>();

		public DeviceNodeSettingsWidget(IDevice node, DeviceNodeMarkerEntity entity) : base(entity)
        {
			_marker = entity.TypedMarker;
			BackgroundImage = Dialog.CreateBackgroundImage();

			var tableLayout = new TableLayout();
			var hideButton = HideButton;
			hideButton.Text = StringResources.VisualElement_Visualization_Settings;
			tableLayout.Add(hideButton, 0, 0, Alignment.LEFT);

			var boxLayout = BoxLayout.Vertical;

			addSection(boxLayout, node.Visualization.Icons);
			addSection(boxLayout, node.Visualization.Polylines);

			// When both lists are empty a label saying there is no visualization stands in for the
			// sections.
			if (!boxLayout.Items.Any())
				boxLayout.Items.Add(new Label(StringResources.VisualElement_NoVisualization) { AutoSize = true });

			tableLayout.Add(boxLayout, 0, 1);

			Layout = tableLayout;
		}

		protected override void OnHideChanged(object sender, global::System.EventArgs e)
		{
			var hideButton = HideButton;
			// The caption shows only while the hide button is checked.
			hideButton.Text = hideButton.IsChecked ? StringResources.VisualElement_Visualization_Settings : "";
			base.OnHideChanged(sender, e);
		}

		private void addSection(BoxLayout layout, IEnumerable<BusinessLayer.Contracts.IFriendlyNamedObject> visualizations)
		{
			if (!visualizations.Any())
				return;

			var widget = new UniversalWidget { AutoSize = true, BackgroundImage = Dialog.CreateBackgroundImage() };

			var widgetLayout = BoxLayout.Vertical;
			widgetLayout.Margin = new global::System.Windows.Forms.Padding(5);

			visualizations.ForEach(v =>
			{
				var box = new CheckBox("Button.CheckBox")
				{
					AutoSize = true,
					Text = v.DisplayName,
					Name = "visualizationCheckBox" + widgetLayout.Items.Count,
					Tag = v.DisplayId.Value,
				};
				box.CheckedChanged += (sender, e) => OnChanged(sender);
				_boxes.Add(box);
				widgetLayout.Items.Add(box);
			});

			widget.Layout = widgetLayout;

			layout.Items.Add(widget);
		}

		protected override void DoUpdateData()
		{
			_boxes.ForEach(box => box.IsChecked = _marker.VisualKeys.Contains(box.Tag as string));
		}

		protected override void DoOnChanged(object sender)
		{
			// At least one box stays checked: clearing the last one re-checks the first box of all
			// sections.
			if (!_boxes.Any(box => box.IsChecked))
				_boxes[0].IsChecked = true;

			var checkBox = sender as CheckBox;
			if (checkBox != null && checkBox.IsChecked)
				checkBox.Parent.Controls.OfType<CheckBox>().Where(b => b != checkBox).ForEach(b => b.IsChecked = false);

			// VisualKeys receives the tags of all boxes left checked.
			_marker.VisualKeys = _boxes.Where(b => b.IsChecked).Select(b => b.Tag as string);
		}
	}
}
