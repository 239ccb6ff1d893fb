/*
 * Double-valued text component plus a validator that uses it. Input is trimmed, parsed and clamped
 * into Min..Max, and blank text counts as 0. A lone "-" also passes validation so a negative
 * number can be started.
 */
using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	/// <summary>
	/// Keeps the user's raw text so partial input like "1." shows as typed until a numeric set
	/// or another value replaces it.
	/// </summary>
	public class DoubleValueComponent : ValueComponent
	{
		public override double ValueToDouble(object value)
		{
			return Convert.ToDouble(value);
		}

		string _strValue;
		/// <summary>
		/// Records which value the raw text produced, so the text is shown only while the value is
		/// still that one.
		/// </summary>
		object _strValueFor;

		public override void SetValue(ref object value, double newComponentValue)
		{
			value = MathHelper.FitToInterval(newComponentValue, Min, Max);
			_strValue = null;
		}

		public override void SetValue(ref object value, string newComponentValue)
		{
			double newValue;
			if (TryGetValue(newComponentValue, out newValue))
				value = newValue;
			// Text is stored even when it fails to parse, paired with the unchanged value.
			_strValue = newComponentValue;
			_strValueFor = value;
		}

		public override bool IsValid(string newComponentValue)
		{
			double newValue;

			return TryGetValue(newComponentValue, out newValue) || newComponentValue == "-";
		}

		public bool TryGetValue(string newComponentValue, out double result)
		{
			newComponentValue = newComponentValue.Trim();

			if (string.IsNullOrEmpty(newComponentValue))
				result = 0;
			else if (!double.TryParse(newComponentValue, out result))
				return false;

			// Example: with Min 0, the input "-5" parses and is then raised to 0.
			result = MathHelper.FitToInterval(result, Min, Max);

			return true;
		}

		public override string ValueToString(object value)
		{
			if (_strValue != null && Equals(value, _strValueFor))
				return _strValue;
			double doubleValue;
			if (value is double)
				doubleValue = (double)value;
			else
				return Convert.ToString(value);
			// Example: 3 shows as "3.0" and 2.456 as "2.46".
			return doubleValue.ToString("0.0#");
		}
	}

	class DoubleComponentsValidator : ComponentsValidator
	{
		/// <summary>
		/// Registers one component ranging from 0 to double.MaxValue.
		/// </summary>
		public DoubleComponentsValidator()
		{
			FormatString = "";
			Components.Add(new DoubleValueComponent()
			{
				Pos = new NumberRange(0, 100),
				Min = 0,
				Max = double.MaxValue
			});
		}
	}
}
