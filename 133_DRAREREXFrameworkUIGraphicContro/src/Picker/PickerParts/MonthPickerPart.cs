/*
 * Steps the month of a shared DateTime value up or down by one and shows the month as a localized
 * resource string. The increase and decrease overrides replace ValueContainer.Value, and
 * GetStringValue reads the month back from that same container. The display text therefore always
 * follows the current value.
 */
using System;

using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// Contains month value of the DateTime
    /// </summary>
    public class MonthPickerPart : AbstractPickerPart<DateTime>, IMonthPickerPart
    {
        /// <summary>
        /// Standard .NET custom format pattern for the full month name.
        /// </summary>
        public const string MONTH_FORMAT = "MMMM";

        /// <summary>
        /// One month per step, used with a plus sign by IncreaseValue and a minus sign by
        /// DecreaseValue.
        /// </summary>
        private readonly int _valueDelta = 1;

        public MonthPickerPart(ValueContainer<DateTime> valueContainer, string skinId, Contracts.GraphicControls.IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory)
            : base(valueContainer, skinId, controlRenderer, controlsFactory)
        {
        }

        /// <summary>
        /// AddMonths rolls the year over and clamps the day to the month's length. For example, 31
        /// Jan + 1 gives 28 Feb, or 29 Feb in a leap year, and 15 Dec + 1 gives 15 Jan of the next
        /// year.
        /// </summary>
        protected override void IncreaseValue()
        {
            ValueContainer.Value = ValueContainer.Value.AddMonths(_valueDelta);
        }

        protected override void DecreaseValue()
        {
            // Mirrors IncreaseValue, so 31 Mar − 1 gives 28 or 29 Feb and 10 Jan − 1 gives 10 Dec
            // of the previous year.
            ValueContainer.Value = ValueContainer.Value.AddMonths(-_valueDelta);
        }

        /// <summary>
        /// Picks a resource string per month number instead of formatting with MONTH_FORMAT, so the
        /// text comes from StringResources.
        /// </summary>
        protected override string GetStringValue()
        {
            switch (ValueContainer.Value.Month)
            {
                case 1:
                    return StringResources.DateTimePicker_MonthJanuary;
                case 2:
                    return StringResources.DateTimePicker_MonthFebruary;
                case 3:
                    return StringResources.DateTimePicker_MonthMarch;
                case 4:
                    return StringResources.DateTimePicker_MonthApril;
                case 5:
                    return StringResources.DateTimePicker_MonthMay;
                case 6:
                    return StringResources.DateTimePicker_MonthJune;
                case 7:
                    return StringResources.DateTimePicker_MonthJuly;
                case 8:
                    return StringResources.DateTimePicker_MonthAugust;
                case 9:
                    return StringResources.DateTimePicker_MonthSeptember;
                case 10:
                    return StringResources.DateTimePicker_MonthOctober;
                case 11:
                    return StringResources.DateTimePicker_MonthNovember;
                case 12:
                    return StringResources.DateTimePicker_MonthDecember;
                // DateTime.Month stays within 1–12, so every real value matches one of the cases
                // above.
                default:
                    Guard.ThrowValueNotSupported(ValueContainer.Value.Month, "Month");
                    return string.Empty;
            }
        }
    }
}
