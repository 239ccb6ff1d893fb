using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
  /// <summary>
  /// A spin text box whose value is validated through Validator.
  /// </summary>
  public interface ISpinEditTextBox : IGraphicControl
  {
	/// <summary>
	/// Событие изменени значения
	/// </summary>
	event EventHandler ValueChanged;

	/// <summary>
	/// Валидатор табличного значения
	/// </summary>
	ComponentsValidator Validator { get; }

	/// <summary>
	/// Значение в контроле
	/// </summary>
	object Value { get; set; }

	/// <summary>
	/// Refreshes the spin state from the current value.
	/// </summary>
	void UpdateSpin();
  }
}
