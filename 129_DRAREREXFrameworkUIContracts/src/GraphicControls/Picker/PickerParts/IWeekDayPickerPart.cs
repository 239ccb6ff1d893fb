using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker.PickerParts
{
    /// <summary>
    /// The week-day part of a date and time picker.
    /// </summary>
    public interface IWeekDayPickerPart : IAbstractPickerPart<DateTime>
    {
    }
}
