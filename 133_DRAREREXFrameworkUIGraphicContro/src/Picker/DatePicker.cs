using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker
{
	/// <summary>
	/// Represents simple <see cref="DateTime"/> picker.
	/// </summary>
	public class DatePicker : AbstractPicker<DateTime>, IDatePicker
	{
		private bool _partsAdded;

		/// <summary>
		/// Initializes a new instance of the <see cref="DatePicker"/> class.
		/// </summary>
		/// <param name="initialValue">
		/// A initial value for the <see cref="AbstractPicker{TValue}.Value"/> property.
		/// </param>
		/// <param name="skinId">
		/// A identifier specifying a skin should be applied.
		/// </param>
		/// <param name="controlRenderer">
		/// Instance of <see cref="IGraphicControlRenderer"/>.
		/// </param>
		/// <param name="controlsFactory">
		/// Instance of <see cref="IGraphicControlsFactory"/>.
		/// </param>
		public DatePicker(
			DateTime initialValue,
			string skinId,
			IGraphicControlRenderer controlRenderer,
			IGraphicControlsFactory controlsFactory)
			: base(initialValue, skinId, controlRenderer, controlsFactory)
		{
		}

		#region Implementation of IDatePicker

		/// <summary>
		/// Gets or sets the width of <see cref="IWeekDayPickerPart"/>.
		/// </summary>
		public int WeekDayWidth { get; set; }

		/// <summary>
		/// Gets or sets the width of <see cref="IDayPickerPart"/>.
		/// </summary>
		public int DayWidth { get; set; }

		/// <summary>
		/// Gets or sets the width of <see cref="IMonthPickerPart"/>.
		/// </summary>
		public int MonthWidth { get; set; }

		/// <summary>
		/// Gets or sets the width of <see cref="IYearPickerPart"/>.
		/// </summary>
		public int YearWidth { get; set; }

		#endregion

		#region Overrides of WidgetBase

		/// <summary>
		/// Occurs when a skin has been applied.
		/// </summary>
		protected override void OnSkinApplied()
		{
			if (_partsAdded)
			{
				base.OnSkinApplied();
				return;
			}

			_partsAdded = true;

			// Parts are added in the order the localized format lists them, so the picker layout
			// follows the culture's day, month and year order.
			var formattingParsingResult = DateTimeFormatParser.Parse(StringResources.Global_DateFormat);

			foreach (var item in formattingParsingResult)
			{
				var key = item.Key;
				switch (key)
				{
					// Widths must be set before the skin is applied; at zero the part is added
					// with zero width.
					case DateTimeFormatEntity.Day:
						var dayPart = ControlsFactory.CreateDayPickerPart(ValueContainer, String.Empty);
						dayPart.Layer = Layer;
						AddPickerPart(dayPart, DayWidth);
						break;

					case DateTimeFormatEntity.DayName:
						var weekDayPart = ControlsFactory.CreateWeekDayPickerPart(ValueContainer, String.Empty);
						weekDayPart.Layer = Layer;
						AddPickerPart(weekDayPart, WeekDayWidth);
						break;

					case DateTimeFormatEntity.Month:
					// A numeric month and a month name both map to the same month part, so the
					// picker never distinguishes them.
					case DateTimeFormatEntity.MonthName:
						var monthPart = ControlsFactory.CreateMonthPickerPart(ValueContainer, String.Empty);
						monthPart.Layer = Layer;
						AddPickerPart(monthPart, MonthWidth);
						break;

					case DateTimeFormatEntity.Year:
						var yearPart = ControlsFactory.CreateYearPickerPart(ValueContainer, String.Empty);
						yearPart.Layer = Layer;
						AddPickerPart(yearPart, YearWidth);
						break;

					// Any other format entity, such as a time component, is logged and reported as
					// a failure, and no part is created for it.
					default:
						Guard.LogAndFail("[DatePicker] : Unsupported formatting value {0}", item.Key);
						break;
				}
			}

			// The base call runs after all parts are added so the base skin handling sees the
			// complete set of parts.
			base.OnSkinApplied();
		}

		#endregion
	}
}
