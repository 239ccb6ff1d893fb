using System;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Picker
{
    /// <summary>
    /// Picker of a date, built from week-day, day, month and year parts in the order of the
    /// localized date format. Each width must be set before the skin is applied.
    /// </summary>
    public interface IDatePicker : IAbstractPicker<DateTime>
    {
        int WeekDayWidth { get; set; }
        int DayWidth { get; set; }
        int MonthWidth { get; set; }
        int YearWidth { get; set; }
    }
}
