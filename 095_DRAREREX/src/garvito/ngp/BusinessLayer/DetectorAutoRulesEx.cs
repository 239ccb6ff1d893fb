using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A detector's automatic rules with the time zone (schedule) they hold in (older business layer; 111's
    /// AutomaticRulesCollector gives them so).
    /// </summary>
    public class DetectorAutoRulesEx
    {
        public DetectorAutoRulesEx(DetectorAutoRules autoRules, Guid timezone)
        {
            AutoRules = autoRules;
            Timezone = timezone;
        }

        public DetectorAutoRules AutoRules { get; }

        public Guid Timezone { get; }
    }
}
