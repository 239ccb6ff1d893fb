/*
 * Map marker describing a zone as a 2D polygon plus index lists that pick vertices for its floor
 * and its walls. Each new region gets a random GUID as component name and a small square default
 * shape. The three shape members are public fields serialized under literal keys after the base
 * marker entries.
 */
using System;
using System.Collections.Generic;
using Axiom.Math;
using DRAREREX.Framework.UI.Utility;

using System.Runtime.Serialization;
using System.Drawing;

using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class RegionMarker : Marker
    {
        /// <summary> Описание 3D-объекта зоны. </summary>
        [Serializable]
        public class ZoneObject
        {
            /// <summary> Индексы полигонов. </summary>
            public List<int> Indices;
            /// <summary> Высота экструзии стен (если нужно). </summary>
            public float Height;

            public ZoneObject()
            {
                // Indices starts as an empty list rather than null.
                Indices = new List<int>();
            }
        }

        /// <summary> Вершины многоугольника. </summary>
        public List<PointF> Vertices;
        /// <summary> Раскладка полигонов пола. </summary>
        public ZoneObject Floor;
        /// <summary> Раскладка полигонов стен. </summary>
        public List<ZoneObject> Walls;

        public RegionMarker(Vector3 position)
          : base(global::System.Guid.NewGuid().ToString(), position)
        {
            // The default square is 0.2 by 0.2 units, centred on (0, 0), with its four vertices
            // listed in order around the edge.
            Vertices = new List<PointF>()
            {
                new PointF(-0.1f, -0.1f),   // 0
                new PointF(0.1f, -0.1f),    // 1
                new PointF(0.1f, 0.1f),     // 2
                new PointF(-0.1f, 0.1f),    // 3
            };
            // The floor uses all four vertices in order.
            Floor = new ZoneObject()
            {
                Indices = new List<int>() { 0, 1, 2, 3 }
            };
            // One wall spans vertices 0, 1 and 2 with a height of 0.1.
            Walls = new List<ZoneObject>(){
                new ZoneObject(){
                    Indices = new List<int>() { 0, 1, 2 },
                    Height = 0.1f
                }
            };
        }

        public RegionMarker(SerializationInfo info, StreamingContext context)
          : base(info, context) { }

        protected override void Serialize(Framework.Utility.StreamingInfo info)
        {
            base.Serialize(info);

            // The keys are literal strings and must stay as they are to read data saved under
            // them.
            info.Serialize("Vertices", ref Vertices);
            info.Serialize("Floor", ref Floor);
            info.Serialize("Walls", ref Walls);
        }
    }
}
