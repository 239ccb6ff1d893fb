/*
 * Orders StatusSeverity values by their numbers reversed, and picks the worst value of a sequence.
 */
using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public static class StatusSeverityComparer
    {
        public static int Compare(StatusSeverity firstState, StatusSeverity secondState)
        {
            // The arguments are swapped, so a higher underlying number compares as smaller.
            // Worse(a, b) is therefore true when a's number is greater than b's.
            return ((int)secondState).CompareTo(((int)firstState));
        }

        public static StatusSeverity Worst(IEnumerable<StatusSeverity> states)
        {
            var rv = StatusSeverity.Green;// assume green is the default
            foreach (var i in states){
                if (!i.Worse(rv)){
                    continue;
                }

                // The scan stops on the first Red that beats the current result, without reading
                // the rest of the sequence.
                if (i == StatusSeverity.Red)
                {
                    return StatusSeverity.Red;
                }

                rv = i;
            }
            // An empty sequence yields Green.
            return rv;
        }

        public static bool IsNormalState(this StatusSeverity state) {
            return state == StatusSeverity.Green;
        }

        public static bool IsCriticalState(this StatusSeverity state)
        {
            return state == StatusSeverity.Red;
        }

        public static bool Worse(this StatusSeverity state, StatusSeverity other)
        {
            return Compare(state, other) < 0;
        }
    }
}
