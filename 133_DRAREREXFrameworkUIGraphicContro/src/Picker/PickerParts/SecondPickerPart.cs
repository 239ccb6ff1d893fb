/*
 * Seconds part of the date and time picker: each step moves the shared DateTime by one second, and
 * the text shows the second followed by a localized short postfix.
 */
using System;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    /// <summary>
	/// Компонента "секунда" в виджете выбора даты и вермени
    /// </summary>
    public class SecondPickerPart : AbstractPickerPart<DateTime>, ISecondPickerPart
	{
        /// <summary>
        /// A one-second step carries into minutes and beyond. Example: 10:00:59 plus one gives
        /// 10:01:00, and this part then shows 0 in DIGIT_FORMAT.
        /// </summary>
        private readonly TimeSpan _valueDelta = new TimeSpan(0, 0, 1);

        public SecondPickerPart(ValueContainer<DateTime> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory)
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
            // The number and the localized postfix are joined with a single space.
            return string.Format("{0} {1}", ValueContainer.Value.Second.ToString(DIGIT_FORMAT), StringResources.Picker_SecondShortPostfix);
        }
	}
}
