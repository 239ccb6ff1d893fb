/*
 * Contract for a map preview widget: SetMap supplies the map and the view size; zoom bounds,
 * default zoom and default position are settable, while current zoom, position and layer names are
 * read-only.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapPreview
{
    public interface IMapPreview : IWidget
    {
        int MinZoom { get; set; }
        int MaxZoom { get; set; }
        int Zoom { get; }
        int DefaultZoomValue { get; set; }
        PointF DefaultPosition { get; set; }
        PointF Position { get; }
        IEnumerable<string> MapLayers { get; }

        void SetMap(IMap map, Size mapViewSize);
    }
}
