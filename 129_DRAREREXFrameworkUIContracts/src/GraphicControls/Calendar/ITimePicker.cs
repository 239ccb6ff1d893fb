using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.Utility.CustomUIA;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar
{
	/// <summary>
	/// Represents <see cref="IGraphicControl"/> that allow to set hours and minutes and time period.
	/// </summary>
	public interface ITimePicker : IGraphicControl, IUIAProviderSupport, IUIAObjectGuidSupport, IUIAHelpTextSupport
	{
		/// <summary>
		/// Occurs when the Time is changed.
		/// </summary>
		event EventHandler TimeChanged;

		/// <summary>
		/// Gets or sets the <see cref="DateTime"/> which is represented by <see cref="IPicker"/>s.
		/// </summary>
		DateTime Time { get; set; }

		/// <summary>
		/// Gets or sets the <see cref="ISimpleButton"/> which represented AM\PM.
		/// </summary>
		ISimpleButton PmButton { get; }

		/// <summary>
		/// Gets or sets the <see cref="IPicker"/>s of the <see cref="ITimePicker"/>.
		/// </summary>
		IList<IPicker> Pickers { get; }


		/// <summary>
		/// Sets <see cref="IPicker"/> reponsible for change current Show <see cref="ITimePicker"/> time.
		/// </summary>
		/// <param name="selectedPicker">
		/// Indicated picker.
		/// </param>
		void SetSelectedPicker(IPicker selectedPicker);

		/// <summary>
		/// Gets Time updating technical UI components (<see cref="IPicker"/>s are Views,
		/// <see cref="ISimpleButton"/> PmButton is View) according <see cref="ITimePicker"/> Time value.
		/// Returns DateTime object which is Time was switch from 24-hour to 12-hour start.  So if PM button set as pm, 10:00PM will be 22:00 = (10:00PM)
		/// If PM button set on AM then 10:00PM will be 10:00 -> (12:00 + 10:00)===> returns is DateTime object shifting Kind to PM. 
		/// </summary>
		/// <returns>
		/// The start shifted DateTime.
		/// </returns>
		DateTime GetTimeFromView();
	}
}
