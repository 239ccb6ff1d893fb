using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Calendar
{
	/// <summary>
	/// Represents <see cref="IGraphicControl"/> that allow to pick any from days or hours or months or years.
	/// </summary>
	public interface IPicker : IGraphicControl
	{
		/// <summary>
		/// Occurs when <see cref="IPicker"/> value is changed.
		/// </summary>
		event DataEventHandler<int> ValueChanged;

		/// <summary>
		/// Occurs when <see cref="IPicker"/> is requested to be selected.
		/// </summary>
		event EventHandler SelectRequested;

		/// <summary>
		/// Occurs when <see cref="IPicker"/> Time is changed.
		/// </summary>
		event EventHandler TimeChanged;

		/// <summary>
		/// Occurs when TAB is pressed.
		/// </summary>
		event KeyValueDataEventHandler<bool, bool> TabPressed;

		/// <summary>
		/// Gets or sets whether <see cref="IPicker"/> is selected. 
		/// </summary>
		bool IsSelected { get; set; }

		/// <summary>
		/// Gets or sets minimal <see cref="IPicker"/> Value.
		/// </summary>
		int MinValue { get; set; }

		/// <summary>
		/// Gets or sets maximal <see cref="IPicker"/> Value.
		/// </summary>
		int MaxValue { get; set; }

		/// <summary>
		/// Gets or sets current <see cref="IPicker"/> Value.
		/// </summary>
		int CurrentValue { get; set; }

		/// <summary>
		/// Decreases <see cref="IPicker"/> Value.
		/// </summary>		
		void DecreaseValue();

		/// <summary>
		/// Increases <see cref="IPicker"/> Value.
		/// </summary>
		void IncreaseValue();
	}
}
