namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.NumericControl
{
	/// <summary>
	/// Value, formatting and admissible range behind a numeric input box.
	/// </summary>
	public interface INumberControlContext
	{
		decimal? NumericValue { get; set; }

		int SelectionStart { get; set; }

		int FractionLenght { get; set; }

		/// <summary>
		/// NumericValue as shown in the box; empty when there is no value.
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Pattern that typed text has to match to be taken as a number.
		/// </summary>
		string RegularExpression { get; }

		NumericLegitimateValues LegitimateValues { get; set; }

		/// <summary>
		/// True when NumericValue is set and lies within LegitimateValues.
		/// </summary>
		bool CheckLegitimateValue();
	}
}
