using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// This instance converts screen coordinates to coordinates 
    /// on the map, depending on the zoom and size.
    /// When zooming to a limited rectangle on the map, the following problem 
    /// may occur:
    /// for instance, we scale a map with Id.1. (max zoom = 18) to 
    /// a rectangle (Id.14, max zoom = 14), therefore the map is shifted and 
    /// a part of an area overlaps the base one by Id.1.
    /// To avoid that, we can recalculate map position depending on 
    /// the sizes of underlying maps.
    /// </summary>
    public interface ISmoothZoomPointConverter
    {
        /// <summary>
        /// Screen point in, map point out.
        /// </summary>
        PointF FromLocalToMapPoint(Point point);
        /// <summary>
        /// Inverse of FromLocalToMapPoint.
        /// </summary>
        Point FromMapPointToLocal(PointF point);
        /// <summary>
        /// Shown bounds adjusted for underlying maps.
        /// </summary>
        Rectangle GetMapDisplayBounds();
        /// <summary>
        /// Full bounds adjusted for underlying maps.
        /// </summary>
        Rectangle GetMapBounds();
    }
}
