// Stand-in for the server's time zone manager: the domain's time zones (named weekly schedules, each a list of
// intervals from a weekday's hour and minute, that recording, layout and role settings name by id; the client's
// domain settings page "scheduled recording" edits them) and its NTP synchronization, kept in memory. A new server
// has no time zones and no NTP server; what the client changes is kept.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Tz;
using TimeZone = Norvivio.Bl.Tz.TimeZone;
using EViewMode = Norvivio.Bl.Tz.ListTimeZonesRequest.Types.EViewMode;

namespace NgpServer
{
    internal class TimeZoneManagerImpl : TimeZoneManager.TimeZoneManagerBase
    {
        private readonly List<TimeZone> _zones = new List<TimeZone>();
        private NTP _ntp = new NTP();

        /// <summary>The zones; the stripped view without their intervals.</summary>
        public override Task<ListTimeZonesResponse> ListTimeZones(ListTimeZonesRequest request, ServerCallContext context)
        {
            lock (_zones)
                return Task.FromResult(new ListTimeZonesResponse { Items = { _zones.Select(zone => request.View == EViewMode.ViewModeStripped
                    ? new TimeZone { Id = zone.Id, Name = zone.Name } : zone.Clone()) } });
        }

        /// <summary>Removed zones go, added and modified zones are taken whole (by id), then the intervals change by id:
        /// removed ones go from any zone, modified ones are replaced, added ones join their zone (an unknown zone is
        /// NotFound).</summary>
        public override Task<ChangeTimeZonesResponse> ChangeTimeZones(ChangeTimeZonesRequest request, ServerCallContext context)
        {
            lock (_zones)
            {
                _zones.RemoveAll(zone => request.RemovedZones.Contains(zone.Id));
                foreach (var zone in request.ModifiedZones.Concat(request.AddedZones))
                {
                    _zones.RemoveAll(z => z.Id == zone.Id);
                    _zones.Add(zone.Clone());
                }
                foreach (var zone in _zones)
                {
                    foreach (var interval in zone.Intervals.Where(i => request.RemovedIntervals.Contains(i.Id)).ToList())
                        zone.Intervals.Remove(interval);
                    foreach (var interval in request.ModifiedIntervals)
                        for (var i = 0; i < zone.Intervals.Count; i++)
                            if (zone.Intervals[i].Id == interval.Id)
                                zone.Intervals[i] = interval.Clone();
                }
                foreach (var entry in request.AddedIntervals)
                {
                    var zone = _zones.FirstOrDefault(z => z.Id == entry.TimezoneId)
                        ?? throw new RpcException(new Status(StatusCode.NotFound, "No time zone " + entry.TimezoneId));
                    if (zone.Intervals.All(i => i.Id != entry.Value.Id))
                        zone.Intervals.Add(entry.Value.Clone());
                }
            }
            return Task.FromResult(new ChangeTimeZonesResponse());
        }

        public override Task<ListNTPResponse> GetNTP(ListNTPRequest request, ServerCallContext context)
        {
            lock (_zones)
                return Task.FromResult(new ListNTPResponse { Ntp = _ntp.Clone() });
        }

        public override Task<SetNTPResponse> SetNTP(SetNTPRequest request, ServerCallContext context)
        {
            lock (_zones)
                _ntp = request.Ntp?.Clone() ?? new NTP();
            return Task.FromResult(new SetNTPResponse());
        }
    }
}
