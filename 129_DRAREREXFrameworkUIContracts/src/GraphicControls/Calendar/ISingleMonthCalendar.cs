using DRAREREX.Framework.Utility.CustomUIA;
using System;
using System.Drawing;
using System.Windows.Forms; 

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar
{
    /// <summary>
    /// The calendar depicts a single month. A user can navigate through months and select a date.
    /// The user can also specify a range of dates by holding the Shift key and selecting dates.
    /// </summary>
	
	public interface ISingleMonthCalendar : IGraphicControl, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
    {
        #region Properties

        /// <summary>
		/// Gets or sets the days to bold between these 2 dates (must not be null). 
        /// The method calls MarkDateRange and adds the 2 dates and any dates in between to an array which is passed in to the set method.
        /// </summary>
        DateTime[] BoldedDates { get; set; }

		/// <summary>
        /// Gets or sets the first day of the week as displayed on the calendar; using the Day enumeration.
        /// If you local culture says Monday is the first day of the week then that is what is reflected in the calendar.
        /// However, you can reset the day it starts on by calling this procedure.
        /// </summary>
        Day FirstDayOfWeek { get; set; }

        /// <summary>
		/// Gets or sets the maximum allowable date. Write when overridden in a derived class. 
		/// When the program attempts to set this to a value that is earlier than MinDate the following exception is thrown: ArgumentOutOfRangeException.
        /// The following exception is thrown when the program attempts to set the MaxDate to a value that is greater that the value set 
        /// in the DateTimePicker one level down type: ArgumentOutOfRangeException.
        /// </summary> 
        DateTime MaxDate { get; set; }

		/// <summary>
		/// Gets or sets the minimum allowable date. Write when overridden in a derived class.
		/// When the program attempts to set this to a value that is greater than MaxDate the following exception is thrown: ArgumentOutOfRangeException
		/// The following exception is thrown when the program attempts to set the MinDate to a value that is less than the value set
		/// in the DateTimePicker one level down type: ArgumentOutOfRangeException.
		/// </summary>
        DateTime MinDate { get; set; }

        /// <summary>
		/// Gets or sets the background color of the control.
        /// </summary>
        Color BackColor { get; set; }

        /// <summary>
        /// Gets or sets the foreground (text) color of the control.
        /// </summary>
        Color ForeColor { get; set; }

		/// <summary>
		/// Gets or sets the background color for the active month titlebar.
		/// </summary>
        Color TitleBackColor { get; set; }

		/// <summary>
		/// Gets or sets the foreground color for the active month titlebar.
		/// </summary>
        Color TitleForeColor { get; set; }

		/// <summary>
		/// This represents the color of the text that is not from the current month. 
		/// The display will trail the first few days of the week with the last week of the last month.
		/// </summary>
        Color TrailingForeColor { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the current date is noted.
		/// </summary>
        bool ShowToday { get; set; }

		/// <summary>
		/// Gets or sets the current date. This value may be set after the MinDate property. If set outside the range,
		/// Write when overridden in a derived class.
		/// </summary>
        DateTime TodayDate { get; set; }

        #endregion

        #region Events

        /// <summary>
		/// Occurs when the Date property value has changed, either through code or the user interface.
        /// </summary>
        event DateRangeEventHandler DateChanged;

        /// <summary>
        /// Occurs when the DateSelected property value has changed, either through code or the user interface.
        /// </summary>
        event DateRangeEventHandler DateSelected;

        #endregion
        /// <summary>
		/// Gets the selected date (or the date to be selected depending on the 'visible' parameter) as a SelectionRange object.
		/// Depending on the parameter this command will return the visible range or the range to be selected paying attention to the 
		/// SelectionRange.Start and SelectionRange.End. Since you can select a range of dates in the calendar you need to make sure
		/// that a selection has been made or you may find yourself running into little problems with variables and dates that don't exist.
		/// To avoid this error make sure to check the DateSelect() method and make sure a date or range of dates has been selected prior
		/// to a call of this command in the code.
		/// </summary>
		/// <param name="visible">
		/// If true retrieves the Visible Selection Range value. If false retrieves the Draw Selection Range value.
		/// </param>
		SelectionRange GetDisplayRange(bool visible);

		/// <summary>
		/// Sets the selection to a range of dates. If the selection range does not contain visible dates,
		/// the selection range is updated to the first visible date if the UpdateEvent is true. The SetSelRange subroutine does not reset the duration of the range.
		/// </summary>
		/// <param name="date">Indicated date.</param>
        void SetDate(DateTime date);
    }
}
