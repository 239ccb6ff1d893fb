using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The older form (111's AutomaticRulesCollector): the rules made at once from whether they run only while the zone
    /// is armed and their actions.
    /// </summary>
    public partial class DetectorAutoRules
    {
        public DetectorAutoRules()
        {
        }

        public DetectorAutoRules(bool onlyIfArmed, IList<object> actions)
        {
            OnlyIfArmed = onlyIfArmed;
            Actions = actions;
        }

        /// <summary>True when the actions run only while the zone is armed.</summary>
        public bool OnlyIfArmed { get; set; }
    }
}
