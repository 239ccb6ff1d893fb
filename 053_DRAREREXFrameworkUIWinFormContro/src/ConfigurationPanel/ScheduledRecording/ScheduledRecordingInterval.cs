/*
 * Models one editable recording interval: a start time, a length and a set of weekdays keyed by
 * id, where each day carries its own new and deleted flags. Mutators change the fields, mark the
 * interval modified where the change should be reported, and then call the base class's
 * UpdateEditingStatus. Removing a day that was created as new drops it outright, while a loaded
 * day is only flagged deleted so the removal stays visible. HasChanges reports Invalid unless at
 * least one day is not deleted and the length is nonzero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Tz;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording
{
    public class ScheduledRecordingInterval : ScheduledRecordingBaseItem, IScheduledRecordingInterval
    {
        public ScheduledRecordingInterval(bool isNew, string id, DateTime start, TimeSpan length)
            : base(isNew)
        {
            Id = id;
            _start = start;
            _length = length;

            _days = new Dictionary<string, IScheduledRecordingDayOfWeek>();
            UpdateEditingStatus();
        }

        public static ScheduledRecordingInterval CreateDefault()
        {
            // A default interval is new, gets a fresh Guid id, starts at midnight of DEFAULT_TIME
            // and lasts one day; it has no days, so HasChanges rates it Invalid until a day is
            // added.
            return new ScheduledRecordingInterval(true, Guid.NewGuid().ToString(), DEFAULT_TIME, TimeSpan.FromDays(1));
        }

        public string Id { get; }

        public DateTime Start
        {
            get => _start;
            set
            {
                // Comparing first keeps a reassignment of the same value from marking the interval
                // modified.
                if (_start != value)
                {
                    SetAndRaise(ref _start, value);
                    setModified();
                }
            }
        }

        public TimeSpan Length
        {
            get => _length;
            set
            {
                if (_length != value)
                {
                    _length = value;
                    SetAndRaise(ref _length, value);
                    setModified();
                }
            }
        }

        /// <summary>
        /// A deleted interval counts as Changed whatever its days or length, so its removal is
        /// reported even when it would otherwise be Invalid.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            if (IsDeleted)
                return EditingStatus.Changed;
            if (Days.Count != 0 && Length.Ticks != 0)
                return EditingStatus.GetModifiedStatus(_isModified || IsNew);
            return EditingStatus.Invalid;
        }

        /// <summary>
        /// Builds a new id-to-weekday dictionary on each call, leaving out days flagged deleted.
        /// </summary>
        public IDictionary<string, DayOfWeek> Days => GetDays(d => !d.IsDeleted);

        public IDictionary<string, DayOfWeek> GetDays(Predicate<IScheduledRecordingDayOfWeek> predicate)
        {
            return _days.Where(d => predicate(d.Value)).ToDictionary(d => d.Key, d => d.Value.DayOfWeek);
        }

        /// <summary>
        /// Used for loaded data: the day is created as not new and setModified is not called, so
        /// loading does not mark the interval modified. A weekday already present is ignored, even
        /// if that day is flagged deleted.
        /// </summary>
        public void AddDay(string id, TZStartPoint start)
        {
            var dayToAdd = getDayOfWeek(start);
            if (_days.Values.Any(value => value.DayOfWeek == dayToAdd))
                return;
            _days.Add(id, new ScheduledRecordingDayOfWeek(false, id, dayToAdd));
            UpdateEditingStatus();
        }

        public void AddDay(DayOfWeek dayToAdd)
        {
            // If the weekday exists but is deleted, it is only un-deleted and setModified is not
            // called; a missing weekday gets a new day with a Guid id and marks the interval
            // modified.
            var day = _days.FirstOrDefault(pair => pair.Value.DayOfWeek == dayToAdd).Value;
            if (day != null)
            {
                if (day.IsDeleted)
                    day.IsDeleted = false;
            }
            else
            {
                var newDay = new ScheduledRecordingDayOfWeek(true, Guid.NewGuid().ToString(), dayToAdd);
                _days.Add(newDay.Id, newDay);
                setModified();
            }

            UpdateEditingStatus();
        }

        public void RemoveDay(DayOfWeek dayToRemove)
        {
            // An unknown weekday changes nothing except refreshing the status.
            var day = _days.FirstOrDefault(pair => pair.Value.DayOfWeek == dayToRemove).Value;
            if (day != null)
            {
                if (day.IsNew)
                {
                    _days.Remove(day.Id);
                }
                else
                {
                    day.IsDeleted = true;
                    setModified();
                }
            }

            UpdateEditingStatus();
        }

        private static DayOfWeek getDayOfWeek(TZStartPoint start)
        {
            // A stored weekday of -1 is read as index 0, Sunday.
            return getDayOfWeek(start.DayOfWeek == -1 ? 0 : start.DayOfWeek);
        }

        private static DayOfWeek getDayOfWeek(int index)
        {
            if (index == 7) // backward capability
                index = 0;
            // Enum.GetValues returns DayOfWeek in value order, Sunday = 0 to Saturday = 6, so the
            // index equals the value; for example 3 gives Wednesday. An index outside 0 to 7
            // throws from GetValue.
            return (DayOfWeek) Enum.GetValues(typeof(DayOfWeek)).GetValue(index);
        }

        private void setModified()
        {
            // This class never clears the flag, so once set it keeps reporting a modified status.
            _isModified = true;
            UpdateEditingStatus();
        }

        private DateTime _start;
        private TimeSpan _length;
        private bool _isModified;
        private readonly Dictionary<string, IScheduledRecordingDayOfWeek> _days;
        /// <summary>
        /// Only the time of day of Start is meaningful; the zone matches intervals by hour and
        /// minute.
        /// </summary>
        private static readonly DateTime DEFAULT_TIME = new DateTime(1, 1, 1);
    }
}
