/*
 * Immutable holder pairing the icon and polyline visualization sequences. The constructor stores
 * the references exactly as passed, without copying, and does not check them for null.
 */
using DRAREREX.BusinessLayer.Contracts.Visualization;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.LogicalObjects.Visualization
{
    public class VisualizationInfo : IVisualizationInfo
    {
        public IEnumerable<IVisualization<IIconVisualization>> Icons { get; private set; }
        public IEnumerable<IVisualization<PolylineVisualization>> Polylines { get; private set; }

        public VisualizationInfo(
            IEnumerable<IVisualization<IIconVisualization>> icons,
            IEnumerable<IVisualization<PolylineVisualization>> polylines)
        {
            Icons = icons;
            Polylines = polylines;
        }
    }
}
