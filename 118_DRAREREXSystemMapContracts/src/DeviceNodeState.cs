/*
 * Holds a device node's states as a set of strings, so duplicate entries collapse into one.
 */
using System.Collections.Generic;

namespace DRAREREX.System.Map.Contracts
{
    public class DeviceNodeState : HashSet<string> 
    {
        public DeviceNodeState(IEnumerable<string> states) : base(states) { }
    }
}
