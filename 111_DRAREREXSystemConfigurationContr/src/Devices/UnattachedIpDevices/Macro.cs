using System.Collections.Generic;

namespace DRAREREX.System.Configuration.Controllers.Devices.UnattachedIpDevices
{
    /// <summary>
    /// An older macro, as the set-up command writes a camera's schedule recording: its mode, the conditions that start
    /// it and the rules (IMacroActionRule) it runs, each by its index. The zone keeps it among a timetable's rules.
    /// </summary>
    public class Macro
    {
        public object Mode { get; set; }

        public Dictionary<ushort, object> Conditions { get; set; }

        public Dictionary<ushort, object> EventRules { get; set; }
    }
}
