/*
 * Turns stored timezone records into the intervals of a scheduled-recording zone. Each basic
 * record, and each composite group reduced to one start and a summed length, yields an interval
 * keyed by start time of day and length. If the zone already holds an interval with that key, it
 * is reused and the record's weekday is added to it. Equal time slots on different days therefore
 * merge into one interval with several days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.System.Configuration.Controllers.General
{
	public static class LoadTimezoneStrategy
	{
		public static void AddIntervalTo(IScheduledRecordingZone recordingZone, TimezoneBasic timezoneBasic)
		{
			// Matching uses only hour, minute and length, since getStartInterval fixes the date
			// part.
			IScheduledRecordingInterval interval = recordingZone.TryGetInterval(getStartInterval(timezoneBasic.Start), 
			                                                                    timezoneBasic.Length);
			if (interval == null)
			{
				interval = createInterval(timezoneBasic);
				recordingZone.AddInterval(interval);
			}

			setDayTo(interval, timezoneBasic.Start);
		}

		public static void AddCompositeIntervalTo(IScheduledRecordingZone recordingZone, 
		                                          TimezoneComposite intervalComposite, 
		                                          ISnapshot<Timezone> snapshot)
		{
			foreach (TimezoneComposite compositeChild in snapshot.Children(intervalComposite).OfType<TimezoneComposite>().ToList())
			{
				Pair<Start, TimeSpan> compositeIntervalData = getCompositeIntervalData(snapshot, compositeChild);
				// A child with no basic records or a zero total length ends the loop, so later
				// children of this composite are not added.
				if (compositeIntervalData.First == null || compositeIntervalData.Second == TimeSpan.Zero)
					return;

				IScheduledRecordingInterval interval = recordingZone.TryGetInterval(getStartInterval(compositeIntervalData.First),
				                                                                    compositeIntervalData.Second);
				if (interval == null)
				{
					interval = createInterval(compositeIntervalData.First, compositeIntervalData.Second, Guid.NewGuid());
					recordingZone.AddInterval(interval);
				}
				setDayTo(interval, compositeIntervalData.First);
			}
		}

		private static Pair<Start, TimeSpan> getCompositeIntervalData(ISnapshot<Timezone> snapshot, TimezoneComposite composite)
		{
			Start start = null;
			TimeSpan timeSpan = TimeSpan.Zero;

			IEnumerable<TimezoneBasic> dataComposite = snapshot.Children(composite).OfType<TimezoneBasic>().ToList();
			foreach (TimezoneBasic data in dataComposite)
			{
				// A Sunday start after midnight takes precedence, and its length is summed over
				// all records, not only those seen so far. Example: Monday 00:00 for 6h, then
				// Sunday 22:00 for 2h, gives Sunday 22:00 for 8h.
				if (getDay(data.Start) == DayOfWeek.Sunday && (getHour(data.Start) > 0 || getMinutes(data.Start) > 0))
				{
					start = data.Start;
					timeSpan = dataComposite.Aggregate(TimeSpan.Zero, (t, l) => t + l.Length);
					break;
				}

				// Otherwise the record with the lowest weekday number becomes the start; a record
				// without a weekday never replaces an existing start.
				if (start == null)
					start = data.Start;
				else if (data.Start.DayOfWeek < start.DayOfWeek.Value)
					start = data.Start;

				timeSpan += data.Length;
			}

			return new Pair<Start, TimeSpan>(start, timeSpan);
		}

		private static void setDayTo(IScheduledRecordingInterval interval, Start start)
		{
			if (start.DayOfWeek.HasValue)
				interval.AddDay(getDay(start));
		}

		private static DayOfWeek getDay(Start start)
		{
			return getDay(start.DayOfWeek ?? 0);
		}

		private static DayOfWeek getDay(short index)
		{
			// Weekday numbers 0 and 7 both map to Sunday; 1 to 6 map to Monday through Saturday by
			// the enum's order.
			if (index == 7)
				index = 0;
			return (DayOfWeek)Enum.GetValues(typeof(DayOfWeek)).GetValue(index);
		}

		private static IScheduledRecordingInterval createInterval(TimezoneBasic basic)
		{
			return createInterval(basic.Start, basic.Length, Guid.NewGuid());
		}

		private static IScheduledRecordingInterval createInterval(Start start, TimeSpan length, Guid id)
		{
			IScheduledRecordingInterval recordingInterval = new ScheduledRecordingInterval(id);
			recordingInterval.Start = getStartInterval(start);
			recordingInterval.Length = length;
			return recordingInterval;
		}

		private static DateTime getStartInterval(Start start)
		{
			// January 1 of year 1 serves as a fixed date, so only time of day tells starts apart;
			// a missing hour or minute counts as 0.
			return new DateTime(1, 1, 1, getHour(start), getMinutes(start), 0);
		}

		private static short getMinutes(Start start)
		{
			return start.Minute ?? 0;
		}

		private static short getHour(Start start)
		{
			return start.Hour ?? 0;
		}
	}
}
