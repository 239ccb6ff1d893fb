/*
 * Keeps an editable local copy of the time-zone manager's time zones for a scheduled-recording
 * view, and turns the edits into a single change request. The constructor mirrors the manager's
 * cache into _zones, converting each TimeZone into a ScheduledRecordingZone. It also follows every
 * zone's EditingStatusChanged so the combined EditingStatus stays current. Setting View binds the
 * non-deleted zones, sorted by display name, to the view and handles its new-zone request.
 * ApplyChanges walks the zones to fill a ChangeTimeZonesRequest for the manager, while
 * CancelChanges drops new zones and rebuilds deleted or modified ones from the manager's cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Norvivio.Bl.Tz;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts;
using TimeZone = Norvivio.Bl.Tz.TimeZone;

namespace DRAREREX.System.Configuration.Controllers.General
{
    public class ScheduledRecordingController : IScheduledRecordingController
    {
        private IScheduledRecordingView _view;
        private readonly ITimeZoneManager _timeZoneManager;
        /// <summary>
        /// Local zones keyed by Id; adding a zone whose Id is already present replaces the stored
        /// one, which CancelChanges relies on to swap an edited zone for a fresh copy.
        /// </summary>
        private readonly SourceCache<IScheduledRecordingZone, string> _zones = new(x => x.Id);
        private readonly CompositeDisposable _cleanup;
        /// <summary>
        /// Bitwise OR of every zone's status, recomputed by updateEditingStatus.
        /// </summary>
        private EditingStatus _editingStatus;

        public ScheduledRecordingController(ITimeZoneManager timeZoneManager)
        {
            _timeZoneManager = timeZoneManager.ArgumentNotNull(nameof(timeZoneManager));

            // A time zone whose conversion throws is passed to transformTimeZoneErrorHandler for
            // logging, and the stream keeps running.
            var populateSub = _timeZoneManager.TimeZones
                .Connect()
                .TransformSafe(transform, transformTimeZoneErrorHandler)
                .PopulateInto(_zones);

            // For each zone added, the status is recomputed at once and then again on each of that
            // zone's EditingStatusChanged events; the per-zone subscription ends when the zone
            // leaves the cache, and OnItemRemoved recomputes so a removed zone no longer counts.
            var zoneEditStatusChangedSub = _zones.Connect()
                .SubscribeMany(zone =>
                    {
                        updateEditingStatus();
                        return Observable.FromEventPattern(
                                ev => zone.EditingStatusChanged += ev,
                                ev => zone.EditingStatusChanged -= ev)
                            .Subscribe(evp => updateEditingStatus());
                    })
                .OnItemRemoved(_ => updateEditingStatus())
                .Subscribe();

            // The local cache is disposed with the subscriptions that feed and watch it.
            _cleanup = new(populateSub, zoneEditStatusChangedSub, _zones);
        }

        public IScheduledRecordingView View
        {
            get => _view;
            set
            {
                _view = value.ArgumentNotNull("view");
                // AutoRefresh re-runs the filter when IsDeleted changes, so a zone marked deleted
                // leaves the view but stays in _zones, where ApplyChanges and CancelChanges still
                // find it.
                _view.Bind(_zones
                    .Connect()
                    .AutoRefresh(zone => zone.IsDeleted)
                    .Filter(zone => !zone.IsDeleted)
                    .Sort(SortExpressionComparer<IScheduledRecordingZone>.Ascending(t => t.DisplayName))
                    .ObserveOnMain());
                _view.NewTimeZoneRequested += view_NewTimeZoneRequested;
                // The view is disposed together with the controller.
                _cleanup.Add(_view);
            }
        }
        public EditingStatus EditingStatus
        {
            get => _editingStatus;
            set
            {
                // The event fires only on a real change, so recomputing to the same value stays
                // silent.
                if (_editingStatus != value)
                {
                    _editingStatus = value;
                    this.Call(EditingStatusChanged);
                }
            }
        }

        public event EventHandler EditingStatusChanged;

        public async Task ApplyChanges()
        {
            // Without a view or without changes, nothing is sent.
            if (_view is null || EditingStatus != EditingStatus.Changed)
                return;

            var request = new ChangeTimeZonesRequest();

            foreach (var zone in _zones.Items)
            {
                if (zone.IsDeleted)
                {
                    // A deleted zone that is new exists only locally and is simply dropped; a
                    // deleted existing zone sends its Id plus the day keys of all its intervals.
                    if (zone.IsNew)
                        _zones.Remove(zone);
                    else
                    {
                        request.RemovedZones.Add(zone.Id);
                        request.RemovedIntervals.AddRange(
                            zone.GetIntervals(i => true).SelectMany(interval => interval.Days.Keys));
                    }
                }
                else if (zone.IsModified())
                {
                    // A modified zone is sent whole through transform; for an existing zone its
                    // interval changes are listed as well.
                    var timezone = transform(zone);
                    if (zone.IsNew)
                        request.AddedZones.Add(timezone);
                    else
                    {
                        request.ModifiedZones.Add(timezone);
                        // New intervals add all their days and deleted ones remove all their days.
                        // Modified intervals split their days by each day's own flags: for
                        // example, Mon new, Tue kept and Wed deleted give one added, one modified
                        // and one removed entry.
                        zone.GetIntervals(i => true).ForEach(zoneInterval =>
                            {
                                if (zoneInterval.IsNew)
                                    request.AddedIntervals.AddRange(getAddedIntervals(zoneInterval, zone.Id, zoneInterval.Days));
                                else if (zoneInterval.IsDeleted)
                                    request.RemovedIntervals.AddRange(zoneInterval.GetDays(d => true).Select(d => d.Key));
                                else if (zoneInterval.IsModified())
                                {
                                    request.AddedIntervals.AddRange(getAddedIntervals(zoneInterval, zone.Id, zoneInterval.GetDays(d => d.IsNew)));
                                    request.ModifiedIntervals.AddRange(getModifiedIntervals(zoneInterval, zoneInterval.GetDays(d => !d.IsNew && !d.IsDeleted)));
                                    request.RemovedIntervals.AddRange(zoneInterval.GetDays(d => d.IsDeleted).Select(d => d.Key));
                                }
                            });
                    }
                }
            }

            // The whole request goes to the manager in one call.
            await _timeZoneManager.ChangeTimeZonesAsync(request).ConfigureAwait(false);
        }

        /// <summary>
        /// Each day key becomes one entry for the given zone, sharing the interval's start time and
        /// length; the uint cast keeps whole seconds, so 1.5 hours gives 5400.
        /// </summary>
        private IEnumerable<ChangeTimeZonesRequest.Types.NewIntervalEntry> getAddedIntervals(IScheduledRecordingInterval zoneInterval, string timeZoneId,
            IEnumerable<KeyValuePair<string, DayOfWeek>> days) => days.Select(day =>
                new ChangeTimeZonesRequest.Types.NewIntervalEntry()
                {
                    TimezoneId = timeZoneId,
                    Value = new()
                    {
                        Id = day.Key,
                        Start = getStart(zoneInterval.Start, day.Value),
                        LengthSeconds = (uint)zoneInterval.Length.TotalSeconds
                    }
                });

        private IEnumerable<TZInterval> getModifiedIntervals(IScheduledRecordingInterval zoneInterval,
            IEnumerable<KeyValuePair<string, DayOfWeek>> days) => days.Select(day => new TZInterval()
            {
                Id = day.Key,
                Start = getStart(zoneInterval.Start, day.Value),
                LengthSeconds = (uint)zoneInterval.Length.TotalSeconds
            });

        public void CancelChanges()
        {
            if(EditingStatus == EditingStatus.Unchanged)
                return;
            
            // The items are read before Edit, so the loop runs over the zones as they were when
            // the call began. Edit applies all removals and replacements as one batch.
            var zones = _zones.Items;
            _zones.Edit(updater =>
            {
                foreach (var zone in zones)
                {
                    if (zone.IsNew)
                        updater.Remove(zone);
                    else if (zone.IsDeleted || zone.IsModified())
                    {
                        // Clearing the flag on the local object makes the zone visible again even
                        // when the manager has no copy to restore.
                        if (zone.IsDeleted)
                            zone.IsDeleted = false;
                        // A deleted or modified zone is rebuilt from the manager's cached copy; if
                        // that copy is gone the zone keeps its local edits.
                        var tzOptional = _timeZoneManager.TimeZones.Lookup(zone.Id);
                        tzOptional.IfHasValue(value =>
                        {
                            var transformedZone = transform(value);
                            updater.AddOrUpdate(transformedZone);
                        });
                    }
                }
            });
        }

        public void Dispose() => _cleanup.Dispose();

        private IScheduledRecordingZone transform(TimeZone timeZone)
        {
            var zone = new ScheduledRecordingZone(false, timeZone.Id, timeZone.Name);
            zone.AddIntervals(timeZone.Intervals);
            return zone;
        }

        /// <summary>
        /// Flattens the zone into one TZInterval per day of each interval. For example, an 08:30
        /// interval lasting 2 hours on Monday and Sunday gives two entries. Both have hour 8,
        /// minute 30 and LengthSeconds 7200, with DayOfWeek 1 and 7.
        /// </summary>
        private TimeZone transform(IScheduledRecordingZone timeZoneView) => new()
        {
            Id = timeZoneView.Id,
            Name = timeZoneView.DisplayName,
            Intervals =
            {
                timeZoneView.Intervals.SelectMany(interval => interval.Days.Select(day => new TZInterval()
                {
                    Id = day.Key,
                    Start = getStart(interval.Start, day.Value),
                    LengthSeconds = (uint)interval.Length.TotalSeconds
                }))
            }
        };

        /// <summary>
        /// Only hour, minute and weekday come from the input; the date and seconds of start are
        /// dropped, and year, month and day of month are fixed at -1.
        /// </summary>
        private TZStartPoint getStart(DateTime start, DayOfWeek day) => new TZStartPoint()
        {
            Year = -1,
            Month = -1,
            DayOfMonth = -1,
            Hour = start.Hour,
            Minute = start.Minute,
            DayOfWeek = getDay(day)
        };

        /// <summary>
        /// .NET numbers Sunday 0 through Saturday 6; mapping Sunday to 7 gives Monday 1 through
        /// Sunday 7.
        /// </summary>
        private int getDay(DayOfWeek dayOfWeek)
        {
            int dayOfWeekNumber = (int)dayOfWeek;
            if (dayOfWeekNumber == 0) // Server and client use different reference points: for server - Monday, for client - Sunday
                dayOfWeekNumber = 7;
            return dayOfWeekNumber;
        }

        private void transformTimeZoneErrorHandler(Error<TimeZone, string> error)
        {
            // Logs the exception with the key of the time zone whose conversion failed.
            Log.Error(error.Exception, $"Macro '{error.Key}' transforming error.");
        }

        private void view_NewTimeZoneRequested(object sender, NewTimeZoneEventArgs e)
        {
            // The new zone starts with one default interval; AddOrUpdate replaces any zone already
            // holding the same Id.
            var zone = new ScheduledRecordingZone(true, e.Id, e.Name);
            zone.AddNewInterval();
            _zones.AddOrUpdate(zone);
        }

        /// <summary>
        /// Starts from Unchanged and ORs in each zone's status, so an empty cache gives Unchanged,
        /// and one Changed zone among unchanged ones gives Changed.
        /// </summary>
        private void updateEditingStatus() =>
            EditingStatus = _zones.Items.Aggregate(EditingStatus.Unchanged, (current, zone) => current | zone.EditingStatus);

    }
}
