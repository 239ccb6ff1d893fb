/*
 * Turns posted form or query values into a DateTimePeriod during ASP.NET MVC model binding.
 * BindModel first reads the period type, stores it on the model and dispatches on it to one
 * per-type routine. Each routine looks up its own keys, mostly built by GetPropertyName from a
 * base name plus the period type, parses them as dates or times and writes the range through
 * SetFrom and SetTo, or sets a count such as NDaysAgo. Missing keys are passed to
 * Guard.ThrowValueNotSupported; values that fail to parse are only logged, and the model keeps its
 * earlier From and To. Every lookup goes through getValueProviderResult, which tries the
 * model-prefixed key before the bare one.
 */
using System;
using System.Globalization;
using System.Web.Mvc;

using DRAREREX.Intellect.DataTypes;
using DRAREREX.Intellect.DataTypes.Extensions;
using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Code;

namespace DRAREREX.Reporting.Plugin.ModelBinders
{
    public class DateTimePeriodBinder : IModelBinder
    {
        /// <summary>
        /// Unlike the date keys below, this key is looked up as is, with no period-type suffix
        /// appended.
        /// </summary>
        public const String PERIOD_TYPE_PROPERTY_NAME = "CurrentPeriodType";

        /// <summary>
        /// Base names for the date and time fields; GetPropertyName appends the period type, so
        /// From becomes From_SpecificDay when a single day is requested.
        /// </summary>
        public const String FROM_PROPERTY_NAME = "From";
        public const String FROM_TIME_PROPERTY_NAME = "From_Time";

        public const String TO_TIME_PROPERTY_NAME = "To_Time";

        public const String ONLY_TIME_PROPERTY_NAME = "OnlyTime";

        /// <summary>
        /// Count keys for the relative periods, read as they stand with no period-type suffix.
        /// </summary>
        public const String NDAYSAGO_PROPERTY_NAME = "NDaysAgo";
        public const String NHOURSAGO_PROPERTY_NAME = "NHoursAgo";
        public const String NMINUTESAGO_PROPERTY_NAME = "NMinutesAgo";

        /// <summary>
        /// Base name of the end-date field, suffixed the same way as From, e.g.
        /// To_UserDefinedPeriod.
        /// </summary>
        public const String TO_PROPERTY_NAME = "To";

        #region Implementation of IModelBinder

        /// <summary>
        /// Entry point called by MVC. It reuses a model already present in the binding context or
        /// creates one, binds the period type first and then the fields that belong to that type.
        /// </summary>
        public Object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext)
        {
            Guard.ArgumentNotNull(bindingContext, "bindingContext");

            // this will occur because bindingContext.ModelName will be "" in those cases
            if (!String.IsNullOrEmpty(bindingContext.ModelName) &&
                !bindingContext.ValueProvider.ContainsPrefix(bindingContext.ModelName))
            {
                // A non-empty model name with no matching prefix in any value provider means
                // nothing was posted for this model, so binding yields null instead of an empty
                // period.
                return null;
            }

            // Get the model from the ModelBindingContext as it was created and passed in by the ModelBindingProvider.
            DateTimePeriod model = bindingContext.Model as DateTimePeriod ?? new DateTimePeriod();

            // Model PeriodType deduced from Selector 
            DatePeriodType? type = getNullableValue<DatePeriodType>(PERIOD_TYPE_PROPERTY_NAME, bindingContext);
            if (type != null)
            {
                // The type must be on the model before dispatch, because bindDateTimePeriod
                // switches on it and every suffixed key name is built from it.
                model.CurrentPeriodType = type.Value;
                bindDateTimePeriod(controllerContext, bindingContext, model);
            }
            else
            {
                // Without a period type no routine can be chosen; if control comes back from
                // Guard, the model is returned with none of its dates bound.
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("{0} key not found in bindingContext.", PERIOD_TYPE_PROPERTY_NAME));
            }
            return model;
        }

        /// <summary>
        /// Builds the suffixed key from Enum.ToString, which yields the member name: ("To",
        /// UserDefinedPeriod) gives "To_UserDefinedPeriod", and ("From_Time", UserDefinedPeriod3)
        /// gives "From_Time_UserDefinedPeriod3".
        /// </summary>
        public static String GetPropertyName(String name, DatePeriodType type)
        {
            return String.Format("{0}_{1}", name, type.ToString());
        }

        #endregion

        /// <summary>
        /// Maps each supported period type to its binding routine; a type with no case leaves
        /// activeFunc null, so the model keeps only its CurrentPeriodType.
        /// </summary>
        private void bindDateTimePeriod(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            Action<ControllerContext, ModelBindingContext, DateTimePeriod> activeFunc = null;
            switch (model.CurrentPeriodType)
            {
                case DatePeriodType.SpecificDateAndTime:
                    activeFunc = bindSpecificDateAndTime;
                    break;
                case DatePeriodType.SpecificDay:
                    activeFunc = bindSpecificDay;
                    break;
                case DatePeriodType.SpecificMonth:
                    activeFunc = bindSpecificMonth;
                    break;
                case DatePeriodType.SpecificYear:
                    activeFunc = bindSpecificYear;
                    break;
                case DatePeriodType.UserDefinedPeriod:
                    activeFunc = bindUserDefinedPeriod;
                    break;
                case DatePeriodType.UserDefinedPeriodWithTime:
                    activeFunc = bindUserDefinedPeriodWithTime;
                    break;
                case DatePeriodType.UserDefinedPeriod3:
                    activeFunc = bindUserDefinedPeriod3;
                    break;
                case DatePeriodType.NDaysAgo:
                    activeFunc = bindNDaysAgo;
                    break;
                case DatePeriodType.NHoursAgo:
                    activeFunc = bindNHoursAgo;
                    break;
                case DatePeriodType.NMinutesAgo:
                    activeFunc = bindNMinutesAgo;
                    break;
                case DatePeriodType.SpecificWeek:
                    activeFunc = bindSpecificWeek;
                    break;
                case DatePeriodType.UserDefinedPeriodOnlyTime:
                    activeFunc = bindUserDefinedPeriodOnlyTime;
                    break;

            }
            if (activeFunc != null)
            {
                activeFunc(controllerContext, bindingContext, model);
            }
        }

        /// <summary>
        /// Reads one date field and one time field for a single instant and stores that instant as
        /// both ends of the range, so From equals To.
        /// </summary>
        private void bindSpecificDateAndTime(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);
            String timePropertyName = GetPropertyName(FROM_TIME_PROPERTY_NAME, model.CurrentPeriodType);

            String periods = getValue<String>(propertyName, bindingContext);
            String timeValue = getValue<String>(timePropertyName, bindingContext);
            // Surrounding spaces are trimmed from the time only; the date string goes to
            // TryParseExact exactly as posted.
            String time = timeValue != null ? timeValue.Trim() : null;

            if (periods == null || time == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0} or {1}  not found in bindingContext.", propertyName, timePropertyName));
                // The return keeps a missing value away from the parser if Guard does not end the
                // call.
                return;
            }

            DateTime value;
            if (DateTime.TryParseExact(periods, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out value))
            {
                DateTime startOfTime;
                // The 12-hour pattern with the current culture's AM/PM designator is tried first,
                // then 24-hour HH:mm with the invariant culture; in a culture whose PM designator
                // is "PM", both "02:30 PM" and "14:30" give 14:30.
                if (DateTime.TryParseExact(time, "hh:mm tt", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out startOfTime) ||
                    DateTime.TryParseExact(time, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out startOfTime))
                {

                    // Subtracting the parsed value's own date leaves only its time of day; for
                    // 14:30 that span is 14 h 30 min, which is added to the parsed date.
                    value = value.Add(startOfTime - startOfTime.Date);
                    model.SetFrom(value);
                    model.SetTo(value);
                }
                else
                {
                    // On a parse failure only a log entry is written; From and To stay as they
                    // were and BindModel still returns the model.
                    Log.Error("Current date and time were not parsed properly from strings: {0} and {1}",
                        periods, time);
                }
            }
        }

        /// <summary>
        /// Sets the range to what GetStartOfDay and GetEndOfDay return for the date posted under
        /// From_SpecificDay.
        /// </summary>
        private void bindSpecificDay(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);
         
            String value = getValue<String>(propertyName, bindingContext);

            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("The key {0} not found in bindingContext.", propertyName));
                return;
            }

            DateTime curDate;
            if (DateTime.TryParseExact(value, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out curDate))
            {
                model.SetFrom(curDate.GetStartOfDay());
                model.SetTo(curDate.GetEndOfDay());
            }
            else
            {
                Log.Error("Current day value was not parsed properly from strings: {0}.", value);
            }
        }
        /// <summary>
        /// Same flow as bindSpecificDay, but the bounds come from GetStartOfWeek and GetEndOfWeek
        /// applied to the posted date.
        /// </summary>
        private void bindSpecificWeek(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);
            String value = getValue<String>(propertyName, bindingContext);

            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
                    String.Format("The key {0} not found in bindingContext.", propertyName));
                return;
            }

            DateTime curDate;
            if (DateTime.TryParseExact(value, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out curDate))
            {
                model.SetFrom(curDate.GetStartOfWeek());
                model.SetTo(curDate.GetEndOfWeek());
            }
            else
            {
                Log.Error("Current day value was not parsed properly from strings: {0}.", value);
            }
        }
        
        /// <summary>
        /// Fills the range from GetStartOfMonth and GetEndOfMonth of the parsed value; the
        /// month-picker pattern is tried before the full date pattern.
        /// </summary>
        private void bindSpecificMonth(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);

            String value = getValue<String>(propertyName, bindingContext);
            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("The key {0} not found in bindingContext.", propertyName));
                return;
            }

            DateTime curMonth;
            // Для возможности запросить отчет за месяц, если не выбирать день в datepicker-е
            if (DateTime.TryParseExact(value, DateTimeFormat.MonthPicker, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out curMonth) ||
                DateTime.TryParseExact(value, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out curMonth))
            {
                model.SetFrom(curMonth.GetStartOfMonth());
                model.SetTo(curMonth.GetEndOfMonth());
            }
            else
            {
                Log.Error("Current month value was not parsed properly from strings: {0}.", value);
            }
        }

        /// <summary>
        /// Same flow as the month routine, with the year-picker pattern tried first and the bounds
        /// taken from GetStartOfYear and GetEndOfYear.
        /// </summary>
        private void bindSpecificYear(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);

            String value = getValue<String>(propertyName, bindingContext);
            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("The key key {0} not found in bindingContext.", propertyName));
                return;
            }

            DateTime curYear;
            if (DateTime.TryParseExact(value, DateTimeFormat.YearPicker, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out curYear) ||
                DateTime.TryParseExact(value, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out curYear))
            {
                model.SetFrom(curYear.GetStartOfYear());
                model.SetTo(curYear.GetEndOfYear());
            }
            else
            {
                Log.Error("Current year value was not parsed properly from strings: {0}.", value);
            }
        }

        /// <summary>
        /// Binds a from/to pair of dates; both must parse, otherwise neither end is set. From is
        /// the GetStartOfDay of the first date and To the GetEndOfDay of the second.
        /// </summary>
        private void bindUserDefinedPeriod(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String fromPropertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);
            String toPropertyName = GetPropertyName(TO_PROPERTY_NAME, model.CurrentPeriodType);

            String from = getValue<String>(fromPropertyName, bindingContext);
            String to = getValue<String>(toPropertyName, bindingContext);

            if (from == null  || to == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0} or {1}  not found in bindingContext.", fromPropertyName, toPropertyName));
                return;
            }

            DateTime tmp1;
            DateTime tmp2;

            if (DateTime.TryParseExact(from, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmp1) && 
                DateTime.TryParseExact(to, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmp2))
            {
                model.SetFrom(tmp1.GetStartOfDay());
                model.SetTo(tmp2.GetEndOfDay());
            }
            else
            {
                Log.Error("User defined periode was not parsed properly from strings: {0} and {1}", from, to);
            }
        }

        /// <summary>
        /// Like bindUserDefinedPeriod, but each end also takes a time of day from its own From_Time
        /// or To_Time key.
        /// </summary>
        private void bindUserDefinedPeriodWithTime(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String fromPropertyName = GetPropertyName(FROM_PROPERTY_NAME, model.CurrentPeriodType);
            String toPropertyName = GetPropertyName(TO_PROPERTY_NAME, model.CurrentPeriodType);
            String fromTimePropertyName = GetPropertyName(FROM_TIME_PROPERTY_NAME, model.CurrentPeriodType);
            String toTimePropertyName = GetPropertyName(TO_TIME_PROPERTY_NAME, model.CurrentPeriodType);

            String from = getValue<String>(fromPropertyName, bindingContext);
            String to = getValue<String>(toPropertyName, bindingContext);

            String fromTime = getValue<String>(fromTimePropertyName, bindingContext);
            String toTime = getValue<String>(toTimePropertyName, bindingContext);

            // Only the date keys are checked here; a missing time string reaches DateTime.TryParse
            // as null, which returns false, so the period is logged as unparsed instead of being
            // rejected through Guard.
            if (from == null || to == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0} or {1}  not found in bindingContext.", fromPropertyName, toPropertyName));
                return;
            }

            DateTime tmp1;
            DateTime tmp2;
            DateTime tmpTime1;
            DateTime tmpTime2;

            // The time strings go through culture-sensitive DateTime.TryParse with no fixed
            // pattern, unlike the dates, which need DateTimeFormat.Date.
            if (DateTime.TryParseExact(from, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmp1) && 
                DateTime.TryParseExact(to, DateTimeFormat.Date, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmp2) &&
                DateTime.TryParse(fromTime, out tmpTime1) && DateTime.TryParse(toTime, out tmpTime2))
            {
                tmp1 = tmp1.GetStartOfDay();
                // Keeps only the time-of-day part: a from time of 08:00 adds 8 h to the value
                // GetStartOfDay returns for the from date.
                tmp1 = tmp1.Add(tmpTime1 - tmpTime1.Date);
                tmp2 = tmp2.GetStartOfDay();
                tmp2 = tmp2.Add(tmpTime2 - tmpTime2.Date);

                model.SetFrom(tmp1);
                model.SetTo(tmp2);
            }
            else
            {
                Log.Error("User defined periode was not parsed properly from strings: {0} and {1}", from, to);
            }
        }

        /// <summary>
        /// Fixes the dates to yesterday and today and takes only the two times from the request;
        /// times 20:00 and 08:00 give a range from 20:00 yesterday to 08:00 today.
        /// </summary>
        private void bindUserDefinedPeriod3(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String fromTimePropertyName = GetPropertyName(FROM_TIME_PROPERTY_NAME, model.CurrentPeriodType);
            String toTimePropertyName = GetPropertyName(TO_TIME_PROPERTY_NAME, model.CurrentPeriodType);

            String fromTime = getValue<String>(fromTimePropertyName, bindingContext);
            String toTime = getValue<String>(toTimePropertyName, bindingContext);

            // Both ends read DateTime.Now separately; their own times are not kept, since
            // GetStartOfDay is applied and the parsed time added below.
            DateTime from = DateTime.Now.AddDays(-1);
            DateTime to = DateTime.Now;

            DateTime tmpTime1;
            DateTime tmpTime2; 

            // No key check here: a missing time is null, TryParse fails, and the error is logged
            // instead of raised through Guard.
            if (DateTime.TryParse(fromTime, out tmpTime1) && DateTime.TryParse(toTime, out tmpTime2))
            {
                from = from.GetStartOfDay();
                from = from.Add(tmpTime1 - tmpTime1.Date);
                to = to.GetStartOfDay();
                to = to.Add(tmpTime2 - tmpTime2.Date);

                model.SetFrom(from);
                model.SetTo(to);
            }
            else
            {
                Log.Error("User defined periode was not parsed properly from strings: {0} and {1}", fromTime, toTime);
            }
        }

        /// <summary>
        /// Binds a range given only as two times of day; each must match hh:mm tt or HH:mm, tried
        /// in that order, both with the current culture.
        /// </summary>
        private void bindUserDefinedPeriodOnlyTime(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String fromTimePropertyName = GetPropertyName(FROM_TIME_PROPERTY_NAME, model.CurrentPeriodType);
            String toTimePropertyName = GetPropertyName(TO_TIME_PROPERTY_NAME, model.CurrentPeriodType);

            String fromTime = getValue<String>(fromTimePropertyName, bindingContext);
            String toTime = getValue<String>(toTimePropertyName, bindingContext);

            if (fromTime == null || toTime == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0} or {1}  not found in bindingContext.", fromTimePropertyName, toTimePropertyName));
                return;
            }

            DateTime tmpTime1;
            DateTime tmpTime2;

            if ((DateTime.TryParseExact(fromTime, "hh:mm tt", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmpTime1) ||
                DateTime.TryParseExact(fromTime, "HH:mm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmpTime1)) 
                && (DateTime.TryParseExact(toTime, "hh:mm tt", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmpTime2) ||
                   DateTime.TryParseExact(toTime, "HH:mm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out tmpTime2)))
            {
                // A pattern with no date part parses onto the current date, so both ends fall on
                // today; the start-of-day plus time-of-day step rebuilds each value on top of
                // GetStartOfDay.
                DateTime startOfDay1 = tmpTime1.GetStartOfDay();
                tmpTime1 = startOfDay1.Add(tmpTime1 - tmpTime1.Date);
                DateTime startOfDay2 = tmpTime2.GetStartOfDay();
                tmpTime2 = startOfDay2.Add(tmpTime2 - tmpTime2.Date);

                model.SetFrom(tmpTime1);
                model.SetTo(tmpTime2);
            }
            else
            {
                Log.Error("User defined periode was not parsed properly from strings: {0} and {1}", fromTime, toTime);
            }
        }

        /// <summary>
        /// Relative periods store only the count on the model; no From or To is computed here. The
        /// key is unsuffixed, e.g. NDaysAgo=7 stores 7.
        /// </summary>
        private void bindNDaysAgo(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = NDAYSAGO_PROPERTY_NAME;

            // ConvertTo turns the posted text into an int using the value provider result's
            // culture.
            int? value = getNullableValue<int>(propertyName, bindingContext);

            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0}  not found in bindingContext.", propertyName));
                return;
            }

            model.NDaysAgo = value.Value;
        }

        /// <summary>
        /// Same flow as bindNDaysAgo, with the count stored in NHoursAgo.
        /// </summary>
        private void bindNHoursAgo(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = NHOURSAGO_PROPERTY_NAME;

            int? value = getNullableValue<int>(propertyName, bindingContext);

            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0}  not found in bindingContext.", propertyName));
                return;
            }

            model.NHoursAgo = value.Value;
        }

        /// <summary>
        /// Same flow as bindNDaysAgo, with the count stored in NMinutesAgo.
        /// </summary>
        private void bindNMinutesAgo(ControllerContext controllerContext, ModelBindingContext bindingContext, DateTimePeriod model)
        {
            String propertyName = NMINUTESAGO_PROPERTY_NAME;

            int? value = getNullableValue<int>(propertyName, bindingContext);

            if (value == null)
            {
                Guard.ThrowValueNotSupported(bindingContext, "bindingContext",
               	    String.Format("Key {0}  not found in bindingContext.", propertyName));
                return;
            }

            model.NMinutesAgo = value.Value;
        }

        #region Routines
        /// <summary>
        /// Returns null for an empty name or a missing key, otherwise the converted value as T?, so
        /// callers can tell an absent value from zero.
        /// </summary>
        private Nullable<T> getNullableValue<T>(String propertyName, ModelBindingContext bindingContext)
            where T : struct
        {
            if (String.IsNullOrEmpty(propertyName))
                return null;

            ValueProviderResult valueProviderResult = getValueProviderResult(propertyName, bindingContext);
            return valueProviderResult == null ? null : (Nullable<T>)valueProviderResult.ConvertTo(typeof(T));
        }

        /// <summary>
        /// Reference-type counterpart of getNullableValue; the date routines use it with String to
        /// get the raw posted text.
        /// </summary>
        private T getValue<T>(String propertyName, ModelBindingContext bindingContext)
            where T : class
        {
            if (String.IsNullOrEmpty(propertyName))
                return null;

            ValueProviderResult valueProviderResult = getValueProviderResult(propertyName, bindingContext);
            return valueProviderResult == null ? null : (T)valueProviderResult.ConvertTo(typeof(T));
        }

        /// <summary>
        /// Looks up ModelName.propertyName first: with ModelName "period" the key is
        /// "period.From_SpecificDay". The bare "From_SpecificDay" is tried only if that is absent
        /// and the context allows an empty prefix.
        /// </summary>
        private static ValueProviderResult getValueProviderResult(String propertyName, ModelBindingContext bindingContext)
        {
            // Check the value provider to see if it meets the prefix condition.
            var valueProviderResult = bindingContext.ValueProvider.GetValue(bindingContext.ModelName + "." + propertyName);
            if (valueProviderResult == null && bindingContext.FallbackToEmptyPrefix)
            {
                // We are at the top level and we could not find the value in the secondary
                // value provider sources ( like action method parameter, form, querystring etc) . 
                // try again without prefixing with the parameter name/model prefix
                valueProviderResult = bindingContext.ValueProvider.GetValue(propertyName);
            }
            // Null here means the key was found under neither form.
            return valueProviderResult;
        }
        #endregion
    }
}
