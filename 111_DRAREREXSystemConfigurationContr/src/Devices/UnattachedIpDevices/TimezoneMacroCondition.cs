using global::System;
using garvito.ru.NVRBL;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    /// <summary>
    /// An older macro's condition: the timetable's beginning or ending.
    /// </summary>
    public class TimezoneMacroCondition
    {
        public Guid TimezoneId { get; set; }

        public TimezonesBoundary BoundaryCase { get; set; }
    }
}
