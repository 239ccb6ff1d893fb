using System;
using System.Drawing;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    /// <summary>
    /// A people counter's marker (042's CounterAddingDragDropStrategy puts one on the map for a dragged counter; its
    /// component name is the counter's id): the counting line, a polyline with its own colour, saved after the base
    /// marker's entries (the storage message Maps.CounterMarker holds the same two). 001's older copy stands on 001's
    /// Marker.
    /// </summary>
    [Serializable]
    public class CounterMarker : Marker, IMarkerWithLine
    {
        private const string ENTRY_LINE_POINTS = "points";
        private const string ENTRY_LINE_COLOR = "color";

        private PolylineData _points;
        public PolylineData LinePoints
        {
            get { return _points; }
            set
            {
                // A null current value always counts as a change, so the first assignment sets the
                // points and raises an update even when the value is null.
                if (!(_points?.Equals(value) ?? false))
                {
                    _points = value;
                    OnUpdated(true);
                }
            }
        }

        private Color _lineColor = Color.Green;
        public Color LineColor
        {
            get { return _lineColor; }
            set
            {
                if (_lineColor != value)
                {
                    _lineColor = value;
                    OnUpdated(true);
                }
            }
        }

        public CounterMarker(string componentName, string domain)
            : base(componentName, Vector3.Zero, domain)
        {
        }

        protected CounterMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);

            // Data without a points entry reads back as a polyline with an empty point array,
            // never null.
            info.Serialize(ENTRY_LINE_POINTS, ref _points, () => new PolylineData { Points = new Vector3[0] });
            info.Serialize(ENTRY_LINE_COLOR, ref _lineColor, Color.Green);
        }
    }
}
