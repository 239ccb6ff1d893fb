/*
 * Describes a reporting period either as fixed bounds or as a rule relative to a base time.
 * GetFrom and GetTo turn it into concrete bounds for the baseTime passed in. CurrentPeriodType
 * picks the rule. _from and _to serve the default case and UserDefinedPeriod3, while the three
 * counters feed the NDaysAgo, NHoursAgo and NMinutesAgo rules. The private fields carry
 * [JsonProperty], so Json.NET writes and restores the whole state even though the bounds have no
 * public setter. Several end bounds come from the DateTimeHelper extensions, which clamp to the
 * current clock, so a period's end can be "now" rather than the end of its interval.
 */
using System;
using DRAREREX.Intellect.DataTypes.Extensions;
using Newtonsoft.Json;
using SerializationException = System.Runtime.Serialization.SerializationException;

namespace DRAREREX.Intellect.DataTypes
{
	/// <summary>Представляет даты периода.</summary>
	[Serializable]
	public class DateTimePeriod
	{
		[JsonProperty]
		DateTime _from;

		[JsonProperty]
		DateTime _to;

		[JsonProperty]
		int _nDaysAgo;

		[JsonProperty]
        int _nHoursAgo;

		[JsonProperty]
        int _nMinutesAgo;

		[JsonProperty]
		DatePeriodType _currentPeriodType;

		/// <summary>
		/// В случае если при запросе построения плана размер соответствующего дня архива превысит заданный параметр,
		/// срабатывает оптимизация: из запроса исключаются дни, получить которые можно только из внешних источников.
		/// Это позволит построить план, пусть и менее точный.
		/// </summary>
		public int MaxCountDays { get; set; }
		#region --Methods--

		/// <summary>
		/// With NotDefined both bounds equal the construction instant, so GetFrom and GetTo return
		/// the same moment until a type or bounds are set. The defaults are 1 day, 1 hour and 5
		/// minutes.
		/// </summary>
		public DateTimePeriod()
		{
			_currentPeriodType = DatePeriodType.NotDefined;
			_from = DateTime.Now;
			_to = _from;
			_nDaysAgo = 1;
			_nHoursAgo = 1;
            _nMinutesAgo = 5;

			MaxCountDays = 0;
		}

		/// <summary>
		/// Only the default branch uses the full value. UserDefinedPeriod3 uses just its time of
		/// day.
		/// </summary>
		public void SetFrom(DateTime from)
		{
			_from = from;
		}

		public void SetTo(DateTime to)
		{
			_to = to;
		}

		/// <summary>
		/// There is no validation here. A negative count moves the start forward, so -1 under
		/// NDaysAgo gives tomorrow's midnight.
		/// </summary>
		public int NDaysAgo
		{
			get { return _nDaysAgo; }
			set { _nDaysAgo = value; }
		}

        public int NHoursAgo
        {
            get { return _nHoursAgo; }
            set { _nHoursAgo = value; }
        }

        public int NMinutesAgo
        {
            get { return _nMinutesAgo; }
            set { _nMinutesAgo = value; }
        }

		public DateTime GetFrom(DateTime baseTime)
		{
			switch (CurrentPeriodType)
			{
				// Midnight of baseTime's day, in baseTime's Kind.
				case DatePeriodType.CurrentDay:
                    return baseTime.GetStartOfDay();
				case DatePeriodType.CurrentDateAndTime:
					return baseTime;
				case DatePeriodType.CurrentWeek:
					return baseTime.GetStartOfWeek();
				case DatePeriodType.CurrentMonth:
                    return baseTime.GetStartOfMonth();
                case DatePeriodType.CurrentYear:
                    return baseTime.GetStartOfYear();
				case DatePeriodType.LastDay:
					baseTime = baseTime.AddDays(-1);
					return baseTime.GetStartOfDay();
				// Stepping back 7 days always lands in the previous Monday-to-Sunday week, whose
				// Monday is returned.
				case DatePeriodType.LastWeek:
					baseTime = baseTime.AddDays(-7);
					return baseTime.GetStartOfWeek();
				// AddMonths clamps the day, so the 31st of March becomes the last day of February.
				// That is still in the previous month, so its first day is returned.
				case DatePeriodType.LastMonth:
					baseTime = baseTime.AddMonths(-1);
					return baseTime.GetStartOfMonth();
				// One hour back with minutes and seconds zeroed: 14:25 gives 13:00, and 00:10
				// gives 23:00 of the previous day. The plain DateTime constructor yields Kind
				// Unspecified, unlike the helper-based branches.
				case DatePeriodType.LastHour:
					baseTime = baseTime.AddHours(-1);
                    return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, 0, 0);
				case DatePeriodType.LastYear:
                    baseTime = baseTime.AddYears(-1);
                    return baseTime.GetStartOfYear();
                // Start of the day N days before baseTime. GetTo pairs it with the end of
                // baseTime's own day, so with N = 1 the period covers yesterday plus today so far.
                case DatePeriodType.NDaysAgo:
			    	return baseTime.AddDays(-_nDaysAgo).GetStartOfDay();
			    case DatePeriodType.CurrentHour:
			        return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, 0, 0);
                // This keeps the minute and drops only the seconds: 14:25:40 with N = 1 gives
                // 13:25:00, whereas LastHour would give 13:00.
                case DatePeriodType.NHoursAgo:
                    var hoursAgo = baseTime.AddHours(-_nHoursAgo);
                    return new DateTime(hoursAgo.Year, hoursAgo.Month, hoursAgo.Day, hoursAgo.Hour, hoursAgo.Minute, 0);
			    case DatePeriodType.NMinutesAgo:
			        baseTime = baseTime.AddMinutes(-_nMinutesAgo);
                    return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, baseTime.Minute, 0);
                // Start is the day before today by the system clock, at _from's time of day. With
                // _from at 20:00 and _to at 08:00, the period runs from 20:00 yesterday to 08:00
                // today.
                case DatePeriodType.UserDefinedPeriod3:
			        var dateTime = DateTime.Now;
			        var prevDate = dateTime.AddDays(-1);
			        prevDate = prevDate.GetStartOfDay().Add(_from.TimeOfDay);
			        return prevDate;
				// NotDefined and every type not listed return the stored _from unchanged.
				default:
					return _from;
			}
		}

		public DateTime GetTo(DateTime baseTime)
		{
			switch (CurrentPeriodType)
			{
				// GetEndOfDay gives 23:59:59.999, but never later than DateTime.Now, so for today
				// this is the current time.
				case DatePeriodType.CurrentDay:
			        return baseTime.GetEndOfDay();				
				case DatePeriodType.CurrentDateAndTime:
				    return baseTime;				    
				case DatePeriodType.CurrentWeek:
                    return baseTime.GetEndOfWeek();				    
				case DatePeriodType.CurrentMonth:
                    return baseTime.GetEndOfMonth();				    
                case DatePeriodType.CurrentYear:
                    return baseTime.GetEndOfYear();                    
				case DatePeriodType.LastDay:
                    baseTime = baseTime.AddDays(-1);
                    return baseTime.GetEndOfDay();
				case DatePeriodType.LastWeek:
					baseTime = baseTime.AddDays(-7);
                    return baseTime.GetEndOfWeek();
				case DatePeriodType.LastMonth:
					baseTime = baseTime.AddMonths(-1);
                    return baseTime.GetEndOfMonth();
				// This ends at hh:59:59 with zero milliseconds, whereas the helper-based ends use
				// .999.
				case DatePeriodType.LastHour:
					baseTime = baseTime.AddHours(-1);
                    return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, 59, 59);                    
				case DatePeriodType.LastYear:
                    baseTime = baseTime.AddYears(-1);
                    return baseTime.GetEndOfYear();                    
                // The end does not depend on _nDaysAgo. It is always the end of baseTime's day,
                // clamped to now.
                case DatePeriodType.NDaysAgo:
			    	return baseTime.GetEndOfDay();
			    case DatePeriodType.CurrentHour:
			        return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, 59, 59);
                // The end is baseTime cut to the minute: 14:25:40 gives 14:25:00. The NMinutesAgo
                // branch below does the same.
                case DatePeriodType.NHoursAgo:
                    return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, baseTime.Minute, 0);
                case DatePeriodType.NMinutesAgo:
			        return new DateTime(baseTime.Year, baseTime.Month, baseTime.Day, baseTime.Hour, baseTime.Minute, 0);
                case DatePeriodType.UserDefinedPeriod3:
			        var dateTime = DateTime.Now;
			        var prevDate = dateTime;
			        prevDate = prevDate.GetStartOfDay().Add(_to.TimeOfDay);
			        return prevDate;
				default:
					return _to;
			}
		}

		#endregion --Methods--

		#region --Properties--

		public DatePeriodType CurrentPeriodType
		{
			get { return _currentPeriodType; }
			set { _currentPeriodType = value; }
		}

		#endregion --Properties--

        /// <summary>
        /// Resolves both bounds against the same current instant and formats them in the current
        /// culture.
        /// </summary>
        public override string ToString()
        {
            DateTime now = DateTime.Now;
            return String.Format("{0} - {1}", GetFrom(now).ToString(), GetTo(now).ToString());
        }
	}
}
