using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Visualization;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// What the older map-object dialog (133 MapObjectDialog, MapObjectTreePanel) reads of a device node: the looks it
    /// can be drawn with on a map and the nodes it holds.
    /// </summary>
    public partial interface IDeviceNode
    {
        IVisualizationInfo MapVisualisation { get; }

        IEnumerable<IDeviceNode> Nodes { get; }
    }
}
