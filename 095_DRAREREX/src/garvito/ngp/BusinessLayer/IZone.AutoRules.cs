using System.Collections.Generic;
using garvito.ngp.BusinessLayer.Global;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The zone's automatic rules by the timetable they run in (the archives tab's older binding node writes its
    /// schedule-recording rule here).
    /// </summary>
    public partial interface IZone
    {
        IDictionary<Timezone, DetectorAutoRules> AutoRules { get; }
    }
}
