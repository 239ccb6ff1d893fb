/*
 * Context menu processor for device nodes that is given a write-only dictionary of operations and
 * raises a key-value event to request one of them.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts
{
    public interface IDeviceNodeContextMenuProcessor: IMarkerEntityContextMenuProcessor
    {
        event KeyValueDataEventHandler<string, string> RequestToProcessOperation;
        IDictionary<string, string> Operations { set; }
    }
}
