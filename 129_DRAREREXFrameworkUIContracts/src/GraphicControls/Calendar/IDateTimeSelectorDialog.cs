using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Dialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar
{
	/// <summary>
	/// Represents <see cref="IDialog"/> with <see cref="ICustomMonthCalendar"/> and <see cref="ITimePicker"/> inside that hided each other depending on <see cref="IDateTimeSelectorDialog.CurrentPickerView"/>.
	/// </summary>
	public interface IDateTimeSelectorDialog : IDialog
	{
		/// <summary>
		/// Occurs when <see cref="IDialog"/> Position becomes changed.
		/// </summary>
		event DataEventHandler<DateTime> PositionChanged;

		/// <summary>
		/// Represents <see cref="ITimePicker"/> part of <see cref="IDateTimeSelectorDialog"/>
		/// </summary>
		ITimePicker TimePicker { get; }

		/// <summary>
		/// Represents <see cref="ICustomMonthCalendar"/> part of <see cref="IDateTimeSelectorDialog"/>.
		/// </summary>
		ICustomMonthCalendar Calendar { get; }

		/// <summary>
		/// Sets the initial Position value
		/// </summary>
        /// <param name="position">
		/// Indicated position value
		/// </param>
        void SetPosition(DateTime position);
	}
}
