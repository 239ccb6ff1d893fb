/*
 * Binds a MoreOrLessTime, a MoreLess condition plus a time of day, from request values. BindModel
 * reads Condition as a MoreLess and reads the time string from the key built by GetPropertyName.
 * It parses that string against several 24- and 12-hour patterns in the invariant culture, and
 * only on success sets both fields. A missing or unparsable time is reported through
 * Guard.ThrowValueNotSupported. The two private readers share one lookup order: the prefixed key
 * first, then the bare name when an empty prefix is allowed.
 */
using System;
using System.Globalization;
using System.Web.Mvc;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class MoreOrLessIntBinder : IModelBinder
    {
        public const string CONDITION = "Condition";

        public const string ONLY_TIME_PROPERTY_NAME = "OnlyTime";
        public object BindModel(ControllerContext controllerContext,
                                           ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            if (!string.IsNullOrEmpty(bindingContext.ModelName) && !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                return null;
            }

            var moreOrLessTime = bindingContext.Model as MoreOrLessTime ?? new MoreOrLessTime();

            // The time field is named after the Time period type, giving "OnlyTime_Time", so the
            // value must arrive under that suffixed name.
            var key = GetPropertyName(ONLY_TIME_PROPERTY_NAME, DatePeriodType.Time);

            var condition = getNullableValue<MoreLess>(CONDITION, bindingContext);

            var onlyTimeSourceString = getValue<string>(key, bindingContext);

            // These patterns accept input such as "14:30", "14:30:15", "2:30" and "02:30 PM"; only
            // the time of day of the parsed DateTime is kept.
            var patterns = new[] { @"HH\:mm", @"HH\:mm\:ss", @"hh\:mm", @"hh\:mm\:ss", @"h\:mm", @"h\:mm\:ss", "hh:mm tt", "h:mm tt" };

            DateTime resultDate;
            if (DateTime.TryParseExact(onlyTimeSourceString, patterns, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultDate))
            {
                moreOrLessTime.Condition = condition.Value;
                moreOrLessTime.Time = resultDate.TimeOfDay;
            }
            else
            {
                // The exception is raised only when no pattern matches, which also covers a null
                // string when the key is absent.
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext", String.Format("{0} {1} key not found in bindingContext.", CONDITION, ONLY_TIME_PROPERTY_NAME));
            }
            return moreOrLessTime;
        }

        private Nullable<T> getNullableValue<T>(string propertyName, ModelBindingContext bindingContext) where T : struct
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // Keys follow the "ModelName.Property" form, so the model name "Filter" and the
            // property "Condition" give "Filter.Condition".
            var key = bindingContext.ModelName + "." + propertyName;
            var pVal = bindingContext.ValueProvider.GetValue(key);
            if (pVal == null && bindingContext.FallbackToEmptyPrefix)
            {
                pVal = bindingContext.ValueProvider.GetValue(propertyName);
            }

            if (pVal == null)
            {
                return null;
            }

            return (T?)pVal.ConvertTo(typeof(T));
        }

        private T getValue<T>(string propertyName, ModelBindingContext bindingContext) where T : class
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            var key = bindingContext.ModelName + "." + propertyName;
            var pVal = bindingContext.ValueProvider.GetValue(key);
            if (pVal == null && bindingContext.FallbackToEmptyPrefix)
            {
                pVal = bindingContext.ValueProvider.GetValue(propertyName);
            }

            if (pVal == null)
            {
                return null;
            }

            return (T)pVal.ConvertTo(typeof(T));
        }

        /// <summary>
        /// Joins the name and the period type with an underscore; for example ("OnlyTime",
        /// DatePeriodType.Time) gives "OnlyTime_Time".
        /// </summary>
        public static string GetPropertyName(string name, DatePeriodType type)
        {
            return string.Format("{0}_{1}", name, type);
        }
    }
}
