/*
 * Drives the hour field of a date-time picker: stepping moves the shared value by one hour, and
 * the display shows the hour followed by a localized short postfix.
 */
using System;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    public class HourPickerPart : AbstractPickerPart<DateTime>, IHourPickerPart
    {
        #region Private fields
        private readonly TimeSpan _valueDelta = new TimeSpan(1, 0, 0);
        #endregion

        #region Constructors
        public HourPickerPart(ValueContainer<DateTime> valueContainer, string skinId, IGraphicControlRenderer controlRenderer, IGraphicControlsFactory controlsFactory) : base(valueContainer, skinId, controlRenderer, controlsFactory)
        {}
        #endregion

        #region AbstractPickerPart overrides
        protected override void IncreaseValue()
        {
            // DateTime arithmetic carries into the date, so 23:00 plus one hour becomes 00:00 of
            // the next day; stepping beyond DateTime's range throws.
            ValueContainer.Value += _valueDelta;
        }
        protected override void DecreaseValue()
        {
            ValueContainer.Value -= _valueDelta;
        }
        protected override string GetStringValue()
        {
            // Hour runs from 0 to 23 and is formatted with the base class's DIGIT_FORMAT.
            return String.Format("{0} {1}", ValueContainer.Value.Hour.ToString(DIGIT_FORMAT), StringResources.Picker_HourShortPostfix);
        }
        #endregion
    }
}
