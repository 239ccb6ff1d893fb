/*
 * A picker part that moves a DateTime held in the base class's ValueContainer up or down by
 * exactly one minute and shows only its minute field. It adds a localized short suffix to that
 * field. The base class decides when to call the increase, decrease and display overrides.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    public class MinutePickerPart : AbstractPickerPart<DateTime>, IMinutePickerPart
    {
        private readonly TimeSpan _valueDelta = new TimeSpan(0, 1, 0);

        public MinutePickerPart(ValueContainer<DateTime> valueContainer, string skinId, IGraphicControlRenderer controlRenderer,
            IGraphicControlsFactory controlsFactory) : base(valueContainer, skinId, controlRenderer, controlsFactory)
        {
        }

        protected override void IncreaseValue()
        {
            // Adding a whole minute carries into the hour and date, so 10:59 becomes 11:00 instead
            // of wrapping to 10:00. Stepping past DateTime.MaxValue or below MinValue throws
            // ArgumentOutOfRangeException.
            ValueContainer.Value += _valueDelta;
        }

        protected override void DecreaseValue()
        {
            ValueContainer.Value -= _valueDelta;
        }

        protected override string GetStringValue()
        {
            // Only the Minute component is shown, formatted with the base class's DIGIT_FORMAT, so
            // 14:05 and 09:05 display the same text.
            return string.Format("{0} {1}", ValueContainer.Value.Minute.ToString(DIGIT_FORMAT),
                                 StringResources.Picker_MinuteShortPostfix);
        }
    }
}
