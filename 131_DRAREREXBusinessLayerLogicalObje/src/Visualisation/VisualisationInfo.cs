/*
 * Bundles two visualisation sequences, icon forms and polyline forms, set once by the constructor
 * and read-only outside the class. Both sequences are stored as given, with no copy and no null
 * check.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Visualisation;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.LogicalObjects.Visualisation
{
    public class VisualisationInfo : IVisualisationInfo
    {
        public IEnumerable<IVisualisation<IIconVisualisation>> AsIcon { get; private set; }

        public IEnumerable<IVisualisation<PolylineVisualisation>> AsPolyline { get; private set; }

        public VisualisationInfo(IEnumerable<IVisualisation<IIconVisualisation>> icon, IEnumerable<IVisualisation<PolylineVisualisation>> polyline)
        {
            AsIcon = icon;
            AsPolyline = polyline;
        }
    }
}
