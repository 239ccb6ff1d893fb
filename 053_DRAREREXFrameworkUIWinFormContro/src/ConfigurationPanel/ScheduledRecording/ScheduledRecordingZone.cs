/*
 * Models an editable recording zone made of a display name and a list of intervals that are either
 * added fresh or built from stored TZInterval records. AddIntervals merges stored records that
 * share a start hour, minute and length into one interval with several weekdays. The zone
 * subscribes to each interval's EditingStatusChanged, so an edit inside any interval re-runs
 * UpdateEditingStatus. The zone's own status ORs together the name's status, its newness and the
 * status of every interval.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Norvivio.Bl.Tz;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording
{
    public class ScheduledRecordingZone : ScheduledRecordingBaseItem, IScheduledRecordingZone
    {
        public ScheduledRecordingZone(bool isNew, string id, string displayName) : base(isNew)
        {
            Id = id;
            _intervals = new List<IScheduledRecordingInterval>();
            _displayName = displayName;
            // An empty name makes the name status Invalid; otherwise the status follows whether
            // the zone is new.
            _displayNameEditingStatus = _displayName.IsNullOrEmpty() ? EditingStatus.Invalid : EditingStatus.GetModifiedStatus(IsNew);
        }

        public string DisplayName
        {
            get => _displayName;
            set
            {
                if (_displayName == value)
                    return;
                SetAndRaise(ref _displayName, value);
                // Any non-empty change counts as Changed, even a change back to the loaded name.
                _displayNameEditingStatus = _displayName.IsNullOrEmpty() ? EditingStatus.Invalid : EditingStatus.Changed;
                UpdateEditingStatus();
            }
        }

        public string Id { get; }

        protected override EditingStatus HasChanges()
        {
            if (IsDeleted)
                return EditingStatus.Changed;

            var status = _displayNameEditingStatus | EditingStatus.GetModifiedStatus(IsNew);

            // The aggregate runs over all intervals, including ones flagged deleted, so a deleted
            // interval still contributes its status. A zone with no live intervals is Invalid even
            // when its name is valid.
            if (_intervals.Count(i => !i.IsDeleted) != 0)
                return _intervals.Aggregate(status, (current, interval) => current | interval.EditingStatus);

            return EditingStatus.Invalid;
        }

        public IEnumerable<IScheduledRecordingInterval> Intervals => GetIntervals(i => !i.IsDeleted);

        public IEnumerable<IScheduledRecordingInterval> GetIntervals(Predicate<IScheduledRecordingInterval> predicate)
        {
            // Intervals created in this class all start on 1/1/1, so ordering by Start orders them
            // by time of day.
            return _intervals.Where(i => predicate(i)).OrderBy(item => item.Start);
        }

        public IScheduledRecordingInterval AddNewInterval()
        {
            var interval = ScheduledRecordingInterval.CreateDefault();
            _intervals.Add(interval);
            // The subscription lets later edits to the interval refresh the zone's status.
            interval.EditingStatusChanged += interval_EditingStatusChanged;

            UpdateEditingStatus();
            return interval;
        }

        public void AddIntervals(IEnumerable<TZInterval> intervals)
        {
            foreach (var interval in intervals)
            {
                // Example: two records at 08:30 lasting 3600 s with weekdays 1 and 3. The first
                // record creates an interval with its own id and adds Monday. The second record
                // finds that interval and adds Wednesday under its own record id.
                var existing = TryGetInterval(getStartInterval(interval.Start), TimeSpan.FromSeconds(interval.LengthSeconds));

                if (existing == null)
                {
                    existing = createInterval(interval);
                    _intervals.Add(existing);
                    existing.EditingStatusChanged += interval_EditingStatusChanged;
                }

                // A record with weekday -1 adds no day, which leaves a newly created interval
                // Invalid.
                if (interval.Start.DayOfWeek != -1)
                    existing.AddDay(interval.Id, interval.Start);
            }

            UpdateEditingStatus();
        }

        private static DateTime getStartInterval(TZStartPoint start)
        {
            // An hour or minute of -1 becomes 0, and the seconds are always 0.
            return new DateTime(1, 1, 1, getHour(start), getMinutes(start), 0);
        }

        private static int getMinutes(TZStartPoint start)
        {
            return start.Minute == -1 ? 0 : start.Minute;
        }

        private static int getHour(TZStartPoint start)
        {
            return start.Hour == -1 ? 0 : start.Hour;
        }

        private static IScheduledRecordingInterval createInterval(TZInterval interval)
        {
            return new ScheduledRecordingInterval(false, interval.Id, getStartInterval(interval.Start),
                TimeSpan.FromSeconds(interval.LengthSeconds));
        }

        private void interval_EditingStatusChanged(object sender, EventArgs e)
        {
            UpdateEditingStatus();
        }

        public void RemoveIntervalBy(string id)
        {
            var itemToRemove = _intervals.FirstOrDefault(interval => interval.Id == id);
            if (itemToRemove != null)
            {
                // A new interval is unsubscribed and removed entirely; a loaded one is only
                // flagged deleted and stays subscribed, so its later status changes still reach
                // the zone.
                if (itemToRemove.IsNew)
                {
                    itemToRemove.EditingStatusChanged -= interval_EditingStatusChanged;
                    _intervals.Remove(itemToRemove);
                }
                else
                    itemToRemove.IsDeleted = true;
            }

            UpdateEditingStatus();
        }

        public IScheduledRecordingInterval TryGetInterval(DateTime start, TimeSpan length)
        {
            // Only non-deleted intervals are searched, and the date and seconds are ignored, so a
            // record whose slot matches only a deleted interval gets a new interval.
            return Intervals.FirstOrDefault(interval =>
                interval.Start.Hour == start.Hour &&
                interval.Start.Minute == start.Minute &&
                interval.Length == length);
        }

        private string _displayName;
        private readonly IList<IScheduledRecordingInterval> _intervals;
        private EditingStatus _displayNameEditingStatus;
    }
}
