/*
 * Lets the user pick a temperature unit and a from/to range, and stores them in a
 * TemperatureSpanParameter. The constructor lays out a unit combo and two spin edits, limited at
 * first to the Celsius range. Changing either spin edit or the unit calls RefillData. FillData
 * copies the control values into the parameter and FillControls does the reverse. Both end in
 * setFilter, which mirrors the parameter into the source filter, and removal clears those filter
 * fields.
 */
using System;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Direction;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch.Properties;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using Label = DRAREREX.Framework.UI.GraphicControls.UniversalControls.Label;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules.ArchiveSearch
{
	public class TemperaturePropertyView : ArchiveSearchPropertyView<TemperatureSpanParameter>
	{
		/// <summary>
		/// Both spin edits report changes through the same handler, from_ValueChanged.
		/// </summary>
		private readonly SpinEdit _spinFrom = new SpinEdit(56);
		private readonly SpinEdit _spinTo = new SpinEdit(56);
		private readonly ComboBox _units = new ComboBox();
		public TemperaturePropertyView()
		{
			TableLayout layout = new TableLayout();

			layout.Add(new Label(StringResources.TemperatureEvent_ToolTip_Text), 0, 0);
			layout.Add(_units, 1, 0);
			layout.Add(new Separator(), 2, 0);

			layout.Add(new Label(StringResources.Global_From), 0, 1, Alignment.LEFT);
			// Until a unit is picked, both limits are the Celsius range 0..50.
			_spinFrom.Min = minValueOf(ETemperatureUnit.Unit_Celsius);
			_spinFrom.Max = maxValueOf(ETemperatureUnit.Unit_Celsius);
			_spinFrom.ValueChanged += from_ValueChanged;
			layout.Add(_spinFrom, 1, 1);
			layout.Add(new Separator(), 2, 1);

			layout.Add(new Label(StringResources.Global_To), 0, 2, Alignment.LEFT);
			_spinTo.Min = minValueOf(ETemperatureUnit.Unit_Celsius);
			_spinTo.Max = maxValueOf(ETemperatureUnit.Unit_Celsius);
			_spinTo.ValueChanged += from_ValueChanged;
			layout.Add(_spinTo, 1, 2);
			layout.Add(new Separator(), 2, 2);

			_units.CreateItems(new ItemDescription(
				StringResources.SystemMessageParameter_TemperatureUnitCelsius, ETemperatureUnit.Unit_Celsius),
				new ItemDescription(StringResources.SystemMessageParameter_TemperatureUnitFahrenheit, ETemperatureUnit.Unit_Fahrenheit),
				new ItemDescription(StringResources.SystemMessageParameter_TemperatureUnitKelvin, ETemperatureUnit.Unit_Kelvin));
			_units.ItemSelected += units_ItemSelected;

			layout.Padding = new global::System.Windows.Forms.Padding(4, 4, 0, 0);

			Layout = layout;
		}

		/// <summary>
		/// The lower limits 0 °C, 32 °F and 273 K and the upper limits 50 °C, 122 °F and 323 K
		/// describe the same span in each unit. Any other unit throws.
		/// </summary>
		private int minValueOf(ETemperatureUnit unit)
		{
			switch (unit)
			{
				case ETemperatureUnit.Unit_Celsius:
					return 0;
				case ETemperatureUnit.Unit_Fahrenheit:
					return 32;
				case ETemperatureUnit.Unit_Kelvin:
					return 273;
				default:
					throw new NotSupportedException("Unknown temperature unit");
			}
		}
		private int maxValueOf(ETemperatureUnit unit)
		{
		switch (unit)
			{
				case ETemperatureUnit.Unit_Celsius:
					return 50;
				case ETemperatureUnit.Unit_Fahrenheit:
					return 122;
				case ETemperatureUnit.Unit_Kelvin:
					return 323;
				default:
					throw new NotSupportedException("Unknown temperature unit");
			}
		}
	   
		private void from_ValueChanged(object sender, EventArgs e)
		{
			RefillData();
		}

		private void units_ItemSelected(object sender, EventArgs e)
		{
			// The handlers are detached so that any ValueChanged raised while the limits are reset
			// does not reach RefillData; a single call follows at the end.
			_spinFrom.ValueChanged -= from_ValueChanged;
			_spinTo.ValueChanged -= from_ValueChanged;

			// Widening to ±1000 first stops a new Min from landing above the old Max. Without it,
			// switching from Celsius to Kelvin would set Min 273 while Max is still 50.
			_spinTo.Min = _spinFrom.Min = -1000;
			_spinTo.Max = _spinFrom.Max = 1000;

			_spinTo.Min = _spinFrom.Min = minValueOf((ETemperatureUnit)_units.SelectedData);
			_spinTo.Max = _spinFrom.Max = maxValueOf((ETemperatureUnit)_units.SelectedData);

			_spinFrom.ValueChanged += from_ValueChanged;
			_spinTo.ValueChanged += from_ValueChanged;

			RefillData();
		}

		/// <summary>
		/// After base removal handling, the temperature range and unit are cleared from the source
		/// filter.
		/// </summary>
		protected override void OnBeforeRemoved(bool byRemoveButton)
		{
			base.OnBeforeRemoved(byRemoveButton);

			Source.Filter.Temperature = null;
			Source.Filter.TemperatureUnit = 0;
		}

		/// <summary>
		/// Copies the parameter's unit, from and to values into the controls and updates the
		/// filter; the returned task is already complete.
		/// </summary>
		protected override Task FillControls()
		{
			var from = Parameter.From;
			var to = Parameter.To;
			_units.SelectedData = (ETemperatureUnit) Parameter.Unit;
			_spinFrom.Value = from;
			_spinTo.Value = to;

			setFilter();

			return Task.CompletedTask;
		}
		protected override void FillData()
		{
			Parameter.From = _spinFrom.Value;
			Parameter.To = _spinTo.Value;
			// The unit is stored as the uint value of the selected enum member.
			Parameter.Unit = (uint) (ETemperatureUnit) _units.SelectedData;

			setFilter();
		}

		/// <summary>
		/// A reversed range becomes an empty range at the unit minimum; for example, Celsius 40..10
		/// turns into 0..0 with limits 0..50. An ordered range is kept as From..To within the unit
		/// limits.
		/// </summary>
		private void setFilter()
		{
			var minPossibleValue = minValueOf((ETemperatureUnit)Parameter.Unit);

			Source.Filter.Temperature = Parameter.From <= Parameter.To
				? new ValueRange<int>(Parameter.From, Parameter.To,
					minPossibleValue,
					maxValueOf((ETemperatureUnit)Parameter.Unit))
				: new ValueRange<int>(minPossibleValue, minPossibleValue,
					minPossibleValue,
					maxValueOf((ETemperatureUnit)Parameter.Unit));
			Source.Filter.TemperatureUnit = Parameter.Unit;
		}
	}
}
