/*
 * Picker part that steps the year of a shared DateTime up or down by one and shows it as a
 * two-digit year.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
	public class YearPickerPart : AbstractPickerPart<DateTime>, IYearPickerPart
	{
		#region Constants

		public const string YEAR_FOROMAT = "yy";

		#endregion Constants

		#region Fields

		/// <summary>
		/// Step size for both directions.
		/// </summary>
		private readonly int _valueDelta = 1;

		#endregion

		#region Cstr

		public YearPickerPart(ValueContainer<DateTime> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory)
			: base(valueContainer, skinId, controlRenderer, controlsFactory)
		{
		}

		#endregion Cstr

		#region Methods

		protected override void IncreaseValue()
		{
			// AddYears keeps month and day, moves February 29 to February 28 in a non-leap year,
			// and throws if the result leaves the DateTime range.
			ValueContainer.Value = ValueContainer.Value.AddYears(_valueDelta);
		}

		protected override void DecreaseValue()
		{
			ValueContainer.Value = ValueContainer.Value.AddYears(-_valueDelta);
		}

		protected override string GetStringValue()
		{
			// With "yy", years a century apart display the same.
			return ValueContainer.Value.ToString(YEAR_FOROMAT);
		}

		#endregion Methods
	}
}
