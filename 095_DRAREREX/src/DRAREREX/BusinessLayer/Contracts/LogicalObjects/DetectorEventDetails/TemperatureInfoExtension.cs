/*
 * Formats a temperature reading as average, minimum and maximum, each a resource label, a
 * whole-number value and a fixed unit symbol.
 */
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.DetectorEventDetails
{
    public static class TemperatureInfoExtension
    {
        public static string ToLocalizedString(this ETemperatureUnit unit)
        {
            switch (unit)
            {
                case ETemperatureUnit.ET_Celsius: return "°C";
                case ETemperatureUnit.ET_Kelvin: return "K";
                case ETemperatureUnit.ET_Fahrenheit: return "°F";
                default: return unit.ToString();
            }
        }

        public static string ToLocalizedString(this TemperatureInfo temperature)
        {
            // Parts are joined with ": ", so the text reads label: value unit: label: value unit:
            // label: value unit; Avg, Min and Max must all be set.
            return toString(temperature.Avg, StringResources.TemperatureEvent_Temperature_Avg) + ": " +
                   toString(temperature.Min, StringResources.TemperatureEvent_Temperature_Min) + ": " +
                   toString(temperature.Max, StringResources.TemperatureEvent_Temperature_Max);
        }

        private static string toString(Temperature temperature, string name)
        {
            // The int cast truncates toward zero: 36.7 shows as 36 and -2.5 as -2.
            return $"{name}: {(int) temperature.Value}{temperature.Unit.ToLocalizedString()}";
        }
    }
}
