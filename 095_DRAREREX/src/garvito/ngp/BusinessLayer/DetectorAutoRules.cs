using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The automatic rules of a detector, a sensor or a zone's schedule (older business layer): the actions (RuleAction
    /// structs) its events start.
    /// </summary>
    public partial class DetectorAutoRules
    {
        public IList<object> Actions { get; set; }
    }
}
