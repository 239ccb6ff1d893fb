using System.Threading.Tasks;
using DynamicData;
using Norvivio.Bl.Tz;
using TimeZone = Norvivio.Bl.Tz.TimeZone;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    /// <summary>
    /// The time zones (schedules) of a domain, kept up to date from the server.
    /// </summary>
    public interface ITimeZoneManager
    {
        /// <summary>
        /// The zones by their identifier.
        /// </summary>
        IObservableCache<TimeZone, string> TimeZones { get; }

        Task ChangeTimeZonesAsync(ChangeTimeZonesRequest request);

        /// <summary>
        /// Whether the zone exists and has an interval.
        /// </summary>
        bool IsTimezoneActive(string timezoneId);

        /// <summary>
        /// The domain's time synchronization (NTP server, interval, whether IP devices follow it); an empty one when it
        /// cannot be read.
        /// </summary>
        NTP GetNTP();

        void SetNTP(NTP ntp);
    }
}
