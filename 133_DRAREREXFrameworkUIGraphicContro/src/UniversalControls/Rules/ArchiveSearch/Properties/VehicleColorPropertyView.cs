/*
 * Shows one check button per vehicle color, plus an unrecognized-color box and a select-all box.
 * It keeps Parameter.Colors and Source.Filter.VehicleColors equal to the names of the ticked
 * colors. FillControls ticks each button whose FunctionalColor name appears in Parameter.Colors.
 * Each later tick rewrites both arrays and sets select-all to checked, unchecked or indeterminate.
 * ColorUnknown travels as its enum name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties
{
	/// <summary>
	/// Параметр OCR-результата - Цвет транспортного средства
	/// </summary>
	[Caption("ParameterView_ColorRangeParameter")]
	class VehicleColorPropertyView : ArchiveSearchPropertyView<VehicleColorParameter>
	{
		/// <summary>
		/// Every VehicleColorType member except ColorUnknown, turned into a Color by name.
		/// Color.FromName keeps the name even when it is not a known color.
		/// </summary>
		private static readonly List<Color> _colors = Enum.GetValues(typeof(VehicleColorType))
			.Cast<VehicleColorType>()
			.Where(color => color != VehicleColorType.ColorUnknown)
			.Select(c => Color.FromName(c.ToString()))
			.ToList();
		private readonly IList<ColorCheckButton> _buttons;
		private readonly CheckBox _undefinedColorButton;
		private readonly CheckBox _selectAllButton;
		private readonly Label _headerLabel;

		public VehicleColorPropertyView()
		{
			_buttons = new List<ColorCheckButton>();
			// Buttons are created in the comparer's order, so this sort fixes the order in which
			// they appear in the wrap layout.
			_colors.Sort(new SpectrumColorComparer());
			foreach (var color in _colors)
			{
				// Beige alone uses the two-color constructor, with BurlyWood as the second color.
				var button = color == Color.Beige ? new ColorCheckButton(color, Color.BurlyWood) : new ColorCheckButton(color);
				button.CheckedChanged += coloredButton_CheckedChanged;
				_buttons.Add(button);
			}

			_undefinedColorButton = new CheckBox("Button.CheckBox", null, false) { AutoSize = true };
			_undefinedColorButton.CheckedChanged += undefinedColorButton_CheckedChanged;

			_selectAllButton = new CheckBox("Button.CheckBox", null, false) { AutoSize = true };
			_selectAllButton.CheckedChanged += selectAllButton_CheckedChanged;

			_headerLabel = new Label();

			localizeControls();

			Layout = createLayout();
		}

		private void selectAllButton_CheckedChanged(object sender, EventArgs e)
		{
			var isChecked = _selectAllButton.IsChecked;
			_buttons.ForEach(button => button.IsChecked = isChecked);
			_undefinedColorButton.IsChecked = isChecked;
		}

		protected override void OnBeforeRemoved(bool byRemoveButton)
		{
			base.OnBeforeRemoved(byRemoveButton);
			if (byRemoveButton)
				Source.Filter.VehicleColors = null;
		}

		protected override Task FillControls()
		{
			base.FillControls();
			// Copied to a list first, because ticking buttons below can run
			// coloredButton_CheckedChanged, which overwrites Parameter.Colors with a partly loaded
			// set.
			var colors = Parameter.Colors.ToList();
			foreach (var button in _buttons)
				button.IsChecked = colors.Contains(button.FunctionalColor.Name.ToString());
			_undefinedColorButton.IsChecked = colors.Contains(VehicleColorType.ColorUnknown.ToString());
			return Task.CompletedTask;
		}

		protected override void FillData()
		{
			base.FillData();
			updateSelectedColors();
		}

		protected override void OnSizeChanged()
		{
			base.OnSizeChanged();
			// Only a TableLayout holding a WrapLayout is adjusted. The wrap gets the view's width
			// so the color buttons re-flow on resize.
			var wrap = (Layout as TableLayout)?.Items.OfType<WrapLayout>().FirstOrDefault();
			if (wrap != null)
				wrap.AvailableWidth = LayoutRect.Width;
		}

		private void undefinedColorButton_CheckedChanged(object sender, EventArgs e)
		{
			updateSelectedColors();
			updateSelectAllButtonState();
		}

		private void coloredButton_CheckedChanged(object sender, EventArgs e)
		{
			updateSelectedColors();
			updateSelectAllButtonState();
		}

		private void localizeControls()
		{
			_undefinedColorButton.Text = StringResources.Color_Unrecognized;
			_selectAllButton.Text = StringResources.Global_SelectAll;
			_headerLabel.Text = StringResources.ParameterView_ColorRangeParameter;
		}

		private Layout createLayout()
		{
			var wrap = new WrapLayout {Padding = new Padding(4)};
			_buttons.ForEach(button => wrap.Items.Add(button));
			var layout = new TableLayout();
			layout.Add(_headerLabel, 0, 0, Alignment.LEFT);
			layout.Add(new Separator(), 1, 0);
			layout.Add(wrap, 0, 1);
			layout.Add(_undefinedColorButton, 0, 2);
			layout.Add(_selectAllButton, 0, 3);
			layout.Padding = LAYOUT_PADDING;
			return layout;
		}

		private void updateSelectAllButtonState()
		{
			// Detached while IsChecked is set here, so selectAllButton_CheckedChanged cannot run.
			// With three colors ticked the box turns unchecked, and without the detach that would
			// untick every color.
			_selectAllButton.CheckedChanged -= selectAllButton_CheckedChanged;
			var isChecked = _buttons.All(b => b.IsChecked) && _undefinedColorButton.IsChecked;
			// Indeterminate means some but not all are ticked. For example, two colors ticked with
			// the unrecognized box clear gives checked false and indeterminate true, while nothing
			// ticked gives both false.
			var indeterminate = !isChecked && (_buttons.Any(b => b.IsChecked) || _undefinedColorButton.IsChecked);
			_selectAllButton.IsChecked = isChecked;
			_selectAllButton.IsCheckedIndeterminate = !isChecked && indeterminate;
			_selectAllButton.CheckedChanged += selectAllButton_CheckedChanged;
		}

		private void updateSelectedColors()
		{
			var colors = _buttons.Where(b => b.IsChecked).Select(b => b.FunctionalColor.Name.ToString()).ToList();
			if (_undefinedColorButton.IsChecked)
				colors.Add(VehicleColorType.ColorUnknown.ToString());
			// With nothing ticked both receive an empty array, whereas removal by the remove
			// button sets the filter to null.
			Parameter.Colors = Source.Filter.VehicleColors = colors.ToArray();
		}
	}
}
