using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// What the older map controller of a device node (101 DeviceNodeController) reads and does: the node's current
    /// states, their change, and the operations it can run by name.
    /// </summary>
    public partial interface IDeviceNode
    {
        IEnumerable<string> States { get; }

        event EventHandler StatesChanged;

        IEnumerable<IDeviceOperation> Operations { get; }

        void ExecuteOperation(string name);
    }
}
