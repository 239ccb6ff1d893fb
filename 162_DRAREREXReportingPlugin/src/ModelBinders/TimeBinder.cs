/*
 * Binds a Time from a single request value named Time under the model's prefix. BindModel reads
 * the text through getValue and getValueProviderResult and pads a three-character entry with a
 * leading zero. It then tries several TimeSpan formats and, failing those, a 12-hour clock
 * pattern, storing the time of day in TimeOclock. Text that matches none of them is handed to
 * Guard.ThrowValueNotSupported.
 */
using System;
using System.Web.Mvc;
using System.Globalization;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class TimeBinder : IModelBinder
    {
        #region IModelBinder


        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            if (!string.IsNullOrEmpty(bindingContext.ModelName) && !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                return null;
            }

            // An existing Time on the binding context is updated in place; otherwise a new one is
            // made.
            var range = bindingContext.Model as Time ?? new Time();

            string val = "Time";
            string time = this.getValue<string>(val, bindingContext);
            // Padding turns "930" into "0930", so it fits the two-digit-hour format "hhmm" and
            // binds as 9:30.
            if (time != null && time.Length == 3)
            {
                time = "0" + time;
            }
            // Formats are tried with the invariant culture, so "0930", "930" and "09:30" are
            // accepted, and "9:30 PM" as a clock time; text that fits none of them is rejected.
            var formats = new[] { "hhmm", "hmm", @"hh\:mm", @"h\:mm\:ss", @"h\:mm" };
            TimeSpan timeSpan;
            DateTime clock;
            // The TimeSpan formats are tried first, so "09:30" and "9:30:15" bind here. A null
            // time fails every parse and falls through to the last branch.
            if (TimeSpan.TryParseExact(time, formats, CultureInfo.InvariantCulture, out timeSpan))
            {
                range.TimeOclock = timeSpan;
            }
            else if (DateTime.TryParseExact(time, "h:mm tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out clock))
            {
                range.TimeOclock = clock.TimeOfDay;
            }
            else
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
                   string.Format("{0} {1} key not found in bindingContext.", "From_Time", "To_Time"));
            }
            return range;
        }
        #endregion IModelBinder

        #region private
        private Nullable<T> getNullableValue<T>(string propertyName, ModelBindingContext bindingContext) where T : struct
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            var valueProviderResult = getValueProviderResult(propertyName, bindingContext);
            if (valueProviderResult == null)
            {
                return null;
            }
            return (Nullable<T>)valueProviderResult.ConvertTo(typeof(T));
        }

        private static ValueProviderResult getValueProviderResult(string propertyName, ModelBindingContext bindingContext)
        {
            // Looks up "Model.Time" first and, only if that is absent and FallbackToEmptyPrefix is
            // set, the bare "Time".
            var valueProviderResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + "." + propertyName);
            if (valueProviderResult == null && bindingContext.FallbackToEmptyPrefix)
            {
                valueProviderResult = bindingContext.ValueProvider.GetValue(propertyName);
            }
            return valueProviderResult;
        }


        /// <summary>
        /// Converts the raw value to T. Returns null when the property name is empty or when no key
        /// is found under either the prefixed or the bare name.
        /// </summary>
        private T getValue<T>(string propertyName, ModelBindingContext bindingContext) where T : class
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            var valueProviderResult = getValueProviderResult(propertyName, bindingContext);
            if (valueProviderResult == null)
            {
                return null;
            }

            return (T)valueProviderResult.ConvertTo(typeof(T));
        }


        /// <summary>
        /// Joins a name and the enum member's name with an underscore, so "From" with
        /// DatePeriodType.Day gives "From_Day".
        /// </summary>
        public static string GetPropertyName(string name, DatePeriodType type)
        {
            return string.Format("{0}_{1}", name, type.ToString());
        }
        #endregion private
    }
}
