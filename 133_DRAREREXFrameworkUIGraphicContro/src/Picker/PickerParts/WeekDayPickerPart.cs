/*
 * Shows the picker's held date as the name of its weekday, taken from the string resources, in
 * place of the text the base day picker part would show. Only GetStringValue is changed, so value
 * handling is left to the base class.
 */
using System;

using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.Picker.PickerParts
{
    public class WeekDayPickerPart : DayPickerPart, IWeekDayPickerPart
    {
        public WeekDayPickerPart(
            ValueContainer<DateTime> valueContainer, 
            string skinId, 
            IGraphicControlRenderer controlRenderer, 
            IGraphicControlsFactory controlsFactory)
            : base(valueContainer, skinId, controlRenderer, controlsFactory)
        {
        }

        #region Protected members
        protected override string GetStringValue()
        {
            // The weekday comes from the shared value container. For example, a date that falls on
            // a Sunday returns DayOfWeek_Sunday.
            DateTime time = ValueContainer.Value;
            switch (time.DayOfWeek)
            {
                case DayOfWeek.Monday: return StringResources.DayOfWeek_Monday;
                case DayOfWeek.Tuesday: return StringResources.DayOfWeek_Tuesday;
                case DayOfWeek.Wednesday: return StringResources.DayOfWeek_Wednesday;
                case DayOfWeek.Thursday: return StringResources.DayOfWeek_Thursday;
                case DayOfWeek.Friday: return StringResources.DayOfWeek_Friday;
                case DayOfWeek.Saturday: return StringResources.DayOfWeek_Saturday;
                case DayOfWeek.Sunday: return StringResources.DayOfWeek_Sunday;
                // DayOfWeek has exactly seven named values, so this branch is reached only by an
                // out-of-range value cast to DayOfWeek. The return after the Guard call keeps
                // every path returning a string.
                default:
                    Guard.ThrowValueNotSupported(ValueContainer.Value.DayOfWeek, "DayOfWeek");
                    return string.Empty;
            }
        }
        #endregion
    }
}
