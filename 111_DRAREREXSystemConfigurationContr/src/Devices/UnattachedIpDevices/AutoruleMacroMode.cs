using global::System;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    /// <summary>
    /// The mode of an older macro that runs as a zone's automatic rule while the timetable holds.
    /// </summary>
    public class AutoruleMacroMode
    {
        /// <summary>The timetable (Timezone.Id).</summary>
        public Guid Timezone { get; set; }

        public bool OnlyIfArmed { get; set; }

        /// <summary>The zone (camera) by its name.</summary>
        public string Zone { get; set; }
    }
}
