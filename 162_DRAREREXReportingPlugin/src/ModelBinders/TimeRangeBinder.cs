/*
 * MVC model binder that builds a TimeRange from two time-of-day strings posted under the From_Time
 * and To_Time field names. BindModel builds the field names with GetPropertyName and fetches each
 * value through getValueProviderResult, which tries the model-prefixed key before the bare one. It
 * then parses both values against a fixed format list and sets TimeBegin and TimeEnd only when
 * both parse.
 */
using System;
using System.Web.Mvc;

using DRAREREX.Intellect.DataTypes;
using System.Globalization;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    /// <summary>
    /// Биндер, обеспечивающий привязку TimeRange к модели.
    /// </summary>
    public class TimeRangeBinder : IModelBinder
    {
        #region IModelBinder Members

        public object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            // Returns null when a model name is given but no posted key starts with it; an empty
            // model name always goes on.
            if (!(string.IsNullOrEmpty(bindingContext.ModelName) || bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName)))
                return null;

            // Updates an existing model instance in place, otherwise fills a new one.
            TimeRange range = bindingContext.Model as TimeRange ?? new TimeRange();

            string timeStartName = GetPropertyName("From_Time", DatePeriodType.TwoPart);
            string timeEndName = GetPropertyName("To_Time", DatePeriodType.TwoPart);

            string timeStart = getValue<string>(timeStartName, bindingContext);
            string timeEnd = getValue<string>(timeEndName, bindingContext);
            DateTime tempTimeStart;
            DateTime tempTimeEnd;

            // Accepts 24-hour and 12-hour forms in the invariant culture; e.g. "14:30", "14:30:15"
            // and "2:30 PM" all give 14:30 as the time of day.
            string[] formats = {
                                   "HH\\:mm", "HH\\:mm\\:ss",
                                   "hh\\:mm", "hh\\:mm\\:ss",
                                   "h\\:mm", "h\\:mm\\:ss",
                                   "hh:mm tt", "h:mm tt"
                               };

            // The parsed date part is discarded; only TimeOfDay is kept.
            if (DateTime.TryParseExact(timeStart, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempTimeStart) &&
                DateTime.TryParseExact(timeEnd, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out tempTimeEnd))
            {
                range.TimeBegin = tempTimeStart.TimeOfDay;
                range.TimeEnd = tempTimeEnd.TimeOfDay;
            }
            else
            {
                // Reached when either value is missing or fits no format; the message names both
                // keys.
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext", string.Format("{0} {1} key not found in bindingContext.", "From_Time", "To_Time"));
            }
               
            return range;
        }

        private Nullable<T> getNullableValue<T>(string propertyName, ModelBindingContext bindingContext) where T : struct
        {
            if (string.IsNullOrEmpty(propertyName))
                return null;

            ValueProviderResult valueProvider = getValueProviderResult(propertyName, bindingContext);

            if (valueProvider == null)
                return null;

            return (T?)valueProvider.ConvertTo(typeof(T));
        }

        private static ValueProviderResult getValueProviderResult(string propertyName, ModelBindingContext bindingContext)
        {
            // Looks up "ModelName.Property" first, then the bare property name when the context
            // allows falling back to an empty prefix.
            ValueProviderResult valueProvider = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + "." + propertyName);

            if (valueProvider == null && bindingContext.FallbackToEmptyPrefix)
                valueProvider = bindingContext.ValueProvider.GetValue(propertyName);
            return valueProvider;
        }

        private T getValue<T>(string propertyName, ModelBindingContext bindingContext) where T : class
        {
            if (string.IsNullOrEmpty(propertyName))
                return null;

            ValueProviderResult valueProvider = getValueProviderResult(propertyName, bindingContext);

            if (valueProvider == null)
                return null;

            return (T)valueProvider.ConvertTo(typeof(T));
        }

        #endregion

        public static string GetPropertyName(string name, DatePeriodType type)
        {
            // Joins the base name and the string form of the period type with an underscore.
            return string.Format("{0}_{1}", name, type);
        }
    }
}
