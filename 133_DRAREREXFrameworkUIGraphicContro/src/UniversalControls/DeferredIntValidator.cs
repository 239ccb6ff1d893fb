/*
 * Integer validator that never rejects text for being unparsable: such text becomes 0. Range
 * checks and numeric sets then work on that parsed value.
 */
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	class DeferredIntValidator : IntComponentsValidator
	{
		int parseValue(string input)
		{
			int val;
			// Empty, non-numeric or out-of-int-range text yields 0, so "abc" behaves exactly like
			// "0" in the checks below.
			if (!int.TryParse(input, out val))
				return 0;
			return val;
		}

		public override bool IsMinValue(int component, object value)
		{
			return parseValue(value.ToString()) <= Components[component].Min;
		}

		public override bool IsMaxValue(int component, object value)
		{
			return parseValue(value.ToString()) >= Components[component].Max;
		}

		public override bool IsValid(string newValue)
		{
			int val = parseValue(newValue);
			// Only component 0's Max is checked here.
			return base.IsValid(val.ToString()) && val <= Components[0].Max;
		}

		public override void SetValue(int component, ref object value, string newValue)
		{
			value = parseValue(newValue);
		}

		public override void SetValue(int component, ref object value, double newComponentValue)
		{
			// Example: Min 0, Max 10, input 12.6 converts to 13 and is then clamped down to 10.
			value = global::System.Math.Max(MathHelper.Round(Components[component].Min), global::System.Math.Min(MathHelper.Round(Components[component].Max), global::System.Convert.ToInt32(newComponentValue)));
		}
	}
}
