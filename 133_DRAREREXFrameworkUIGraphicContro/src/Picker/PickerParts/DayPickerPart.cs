/*
 * Day part of the date and time picker: its arrows move the shared DateTime by whole days, and it
 * shows only the day of the month.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// Компонента "день" в виджете выбора даты и вермени
    /// </summary>
    public class DayPickerPart : AbstractPickerPart<DateTime>, IDayPickerPart
	{
        /// <summary>
        /// One day is added or subtracted, so the month and year roll over as well. Example: 31
        /// January plus one gives 1 February. Going past DateTime's range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private readonly TimeSpan _valueDelta = new TimeSpan(1, 0, 0, 0);

        public DayPickerPart(ValueContainer<DateTime> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory)
			: base(valueContainer, skinId, controlRenderer, controlsFactory)
        {
        }

        protected override void IncreaseValue()
        {
            ValueContainer.Value += _valueDelta;
        }

        protected override void DecreaseValue()
        {
            ValueContainer.Value -= _valueDelta;
        }

        protected override string GetStringValue()
        {
            // Only the day-of-month number is formatted, so after a rollover the month change
            // shows only in the other parts.
            return ValueContainer.Value.Day.ToString(DIGIT_FORMAT);
        }
	}
}
