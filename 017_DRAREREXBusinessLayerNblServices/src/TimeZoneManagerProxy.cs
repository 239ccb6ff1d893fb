/*
 * Keeps a local observable cache of time zones that mirrors a gRPC time-zone manager service, and
 * forwards NTP reads and writes and time-zone changes to that service. Construction starts a
 * background full load and subscribes to shared-config notifications. These are buffered in 500 ms
 * windows, and any window that names a time-zone entry triggers a fresh full listing.
 * ChangeTimeZonesAsync edits the cache before sending its request. Dispose tears down the
 * subscription and cancels the token used by list and change calls.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DynamicData;
using DRAREREX.Framework.Utility;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Disposables;
using Norvivio.Bl.Tz;
using static Norvivio.Bl.Tz.TimeZoneManager;
using DRAREREX.Framework.BaseUtils.Logging;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using TimeZone = Norvivio.Bl.Tz.TimeZone;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class TimeZoneManagerProxy : ITimeZoneManager, IDisposable
    {
        #region Const

        /// <summary>
        /// Substring looked for in the Name of shared-config events to decide whether a change
        /// concerns time zones.
        /// </summary>
        private const string TIME_ZONE_IDENTIFIER = "timezones/Zone";

        #endregion

        #region Fields

        private readonly IRootContainer _root;
        /// <summary>
        /// Holds 0 or 1 and is swapped atomically, so only one initial load can start; it is reset
        /// to 0 when that load fails.
        /// </summary>
        private int _timeZonesFirstTimeLoaded;
        private readonly CompositeDisposable _cleanup;
        private readonly CancellationDisposable _cancellationToken;

        /// <summary>
        /// Keyed by Id, so adding a zone whose Id already exists replaces the stored zone.
        /// </summary>
        private readonly SourceCache<TimeZone, string> _timeZones =
            new SourceCache<TimeZone, string>(x => x.Id);

        #endregion

        #region Constructors

        public TimeZoneManagerProxy(IRootContainer root)
        {
            _root = root;
            _cancellationToken = new CancellationDisposable();
            _cleanup = new CompositeDisposable(_cancellationToken);
            // The load runs in the background, so the constructor returns before any data arrives
            // and TimeZones may start empty.
            initialTimeZoneLoading();
            subscribeToSharedConfigChanged();
        }
        #endregion

        #region Implementation of ITimeZoneManager

        /// <summary>
        /// Read-only view; callers observe changes but cannot edit the source cache.
        /// </summary>
        public IObservableCache<TimeZone, string> TimeZones => _timeZones.AsObservableCache();

        public NTP GetNTP()
        {
            try 
            {
                return _root.Grpc.Execute((TimeZoneManagerClient client) =>
                client.GetNTP(
                new ListNTPRequest(),
                null,
                _root.DeadlineService.Deadline(client, EServiceOpertions.Get))).Ntp;

            }
            catch (Exception e)
            {
                // Failures are logged and a default NTP is returned instead of an exception;
                // SetNTP, by contrast, lets exceptions propagate.
                Log.Error(e, "Can`t load NTP synchronizer");
                return new NTP();
            }
        }

        public void SetNTP(NTP ntp)
        {
            _root.Grpc.Execute((TimeZoneManagerClient client) =>
                client.SetNTP(
                new SetNTPRequest { Ntp = ntp },
                null,
                _root.DeadlineService.Deadline(client, EServiceOpertions.Write)));
        }

        public Task ChangeTimeZonesAsync(ChangeTimeZonesRequest request)
        {
            // Added and modified zones both go through AddOrUpdate. The local edit happens before
            // the call is made and does not depend on its outcome.
            editTimeZones(request.AddedZones.Concat(request.ModifiedZones), request.RemovedZones);

            return _root.Grpc.ExecuteAsync(
                (TimeZoneManagerClient client) => client.ChangeTimeZonesAsync(request, cancellationToken: _cancellationToken.Token));
        }

        public bool IsTimezoneActive(string timezoneId)
        {
            // An unknown id yields false; a known zone counts as active only if it has at least
            // one interval.
            var timeZone = TimeZones.Lookup(timezoneId);
            return timeZone.HasValue &&
                   timeZone.Value.Intervals.Any();
        }

        #endregion

        #region Implementation of IDisposable

        public void Dispose()
        {
            _cleanup.Dispose();
        }

        #endregion

        #region Service members

        private void editTimeZones(IEnumerable<TimeZone> modified, IEnumerable<string> deleted)
        {
            _timeZones.Edit(
                updater =>
                {
                    // Removal runs before AddOrUpdate, so an id present in both lists ends up
                    // stored with its new value.
                    updater.Remove(deleted);
                    updater.AddOrUpdate(modified);
                });
        }

        private void initialTimeZoneLoading()
        {
            // Exchange returns the previous value, so only the caller that changes it from 0 to 1
            // goes on to start a load.
            if (Interlocked.Exchange(ref _timeZonesFirstTimeLoaded, 1) != 0)
                return;

            Task.Run(async () =>
            {
                try
                {
                    await listTimeZonesAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Log.Error(e, "Loading timezones failed.");
                    // Clearing the flag lets a later call to this method start the load again.
                    _timeZonesFirstTimeLoaded = 0;
                }
            });
        }

        private void subscribeToSharedConfigChanged()
        {
            // Buffer emits a list every window, even an empty one; Where drops the empty lists,
            // and Concat processes batches one after another so reloads never overlap.
            _cleanup.Add(_root.NotificationService.SharedConfigChanged
                .Connect()
                .Buffer(TimeSpan.FromMilliseconds(500))
                .Where(events => events.Count > 0)
                .Select((events) => Observable.FromAsync(() => processSharedConfigChangedAsync(events)))
                .Concat()
                .Subscribe());
        }

        private async Task processSharedConfigChangedAsync(IList<SharedConfigChangedEvent> events)
        {
            try
            {
                // For example, a window holding ten events whose Name contains the identifier and
                // whose Action is non-zero still causes a single reload.
                if (events.Any(e => e.Name.Contains(TIME_ZONE_IDENTIFIER) && e.Action != 0))
                {
                    await ReloadTimeZonesAsync(_cancellationToken.Token).ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Catching here keeps the Concat stream alive, so later notifications are still
                // processed.
                Log.Error(e, $"Failed to process shared config changed event.");
            }
        }

        private async Task ReloadTimeZonesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            await listTimeZonesAsync(cancellationToken).ConfigureAwait(false);
        }

        private async Task listTimeZonesAsync(CancellationToken token = default)
        {
            var response = await _root.Grpc.ExecuteAsync((TimeZoneManagerClient client) => client.ListTimeZonesAsync(
                new ListTimeZonesRequest
                {
                    View = ListTimeZonesRequest.Types.EViewMode.Details
                },
                cancellationToken: _cancellationToken.Token,
                deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.Get)
                )).ConfigureAwait(false);
            // An empty response leaves the cache untouched rather than clearing it.
            if (response.Items.Count > 0)
            {
                // Zones are matched by Id; cached zones missing from the response are treated as
                // removed.
                var removed = _timeZones.Items.Except(
                    response.Items,
                    new ExpressionComparer<TimeZone>((x, y) => x.Id.CompareTo(y.Id)));
                // Removal and update share one Edit, so subscribers receive them as a single
                // change set.
                _timeZones.Edit(
                    updater =>
                    {
                        updater.Remove(removed);
                        updater.AddOrUpdate(response.Items);
                    });
            }
        }

        #endregion

        static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<TimeZoneManagerProxy>();
    }
}
