using System;
using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A detector's masked event: its kind and its named values (a water-level detector sends
    /// CurrentLevel, WarningThresholdLevel and AlertThresholdLevel).
    /// </summary>
    public class MaskedEventArgs : EventArgs
    {
        public MaskedEventArgs(EMaskedEventType type, IDictionary<string, object> @params)
        {
            Type = type;
            Params = @params;
        }

        public EMaskedEventType Type { get; }

        public IDictionary<string, object> Params { get; }
    }

    public enum EMaskedEventType
    {
        WaterLevel
    }
}
