using global::System;
using global::System.Drawing;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    /// <summary>
    /// The camera marker's sector turned to a camera's geographic azimuth (the editable map view places cameras on a
    /// geo map so).
    /// </summary>
    internal static class VideoCameraMarkerExtensions
    {
        /// <summary>
        /// Turns the sector to the azimuth (degrees clockwise from north, north being up the map, +Y) and keeps its
        /// angle and length; a marker being created, so no one is told of the change.
        /// </summary>
        public static void SetFieldOfViewDirectionByAzimuth(this VideoCameraMarker marker, double azimuth)
        {
            var fieldOfView = marker.FieldOfView;
            double length = Math.Sqrt(fieldOfView.Direction.X * fieldOfView.Direction.X + fieldOfView.Direction.Y * fieldOfView.Direction.Y);
            double radians = azimuth * Math.PI / 180;
            marker.ChangeFieldOfView(new VideoCameraFieldOfView
            {
                Angle = fieldOfView.Angle,
                Direction = new PointF((float)(length * Math.Sin(radians)), (float)(length * Math.Cos(radians)))
            });
        }
    }
}
