using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Visualization
{
    /// <summary>
    /// Everything a device can be drawn with: its icon sets and its polyline sets.
    /// </summary>
    public interface IVisualizationInfo
    {
        IEnumerable<IVisualization<IIconVisualization>> Icons { get; }

        IEnumerable<IVisualization<PolylineVisualization>> Polylines { get; }
    }
}
