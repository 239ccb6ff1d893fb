using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// An older macro's action rule: the action (e.g. RecordMultimediaAction) and the conditions, by their index, that
    /// cancel it.
    /// </summary>
    public class MacroActionRule : IMacroActionRule
    {
        public object Action { get; set; }

        public Dictionary<ushort, object> CancelConditions { get; set; }
    }
}
