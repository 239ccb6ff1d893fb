/*
 * Describes a map region as a marker named with a fresh GUID. It holds a list of 2D vertices, a
 * floor and walls, and each ZoneObject refers to vertices by index into that list, with a height
 * for walls. The position constructor seeds a small starting shape, and Serialize streams the
 * three members after the base marker data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class RegionMarker : Marker
    {
        public const string COMPONENT_TYPE = "Region";

        public List<PointF> Vertices;

        public ZoneObject Floor;

        public List<ZoneObject> Walls;

        public RegionMarker(Vector3 position)
            : base(Guid.NewGuid().ToString(), COMPONENT_TYPE, position)
        {
            // Four corners of a 0.2 by 0.2 square centred on the origin, from (-0.1, -0.1) to
            // (0.1, 0.1), taken in order around the square.
            Vertices = new List<PointF>
            {
                new PointF(-0.1f, -0.1f),
                new PointF( 0.1f, -0.1f),
                new PointF( 0.1f,  0.1f),
                new PointF(-0.1f,  0.1f)
            };

            // The floor uses all four vertices, indices 0 to 3.
            Floor = new ZoneObject
            {
                Indices = new List<int>
                {
                    0, 1, 2, 3
                }
            };

            Walls = new List<ZoneObject>
            {
                new ZoneObject
                {
                    Indices = new List<int>
                    {
                        0,
                        1,
                        2
                    },
                    Height = 0.1f
                }
            };
        }

        public RegionMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            // The fields are passed by ref so that the same calls can fill them when loading.
            info.Serialize("Vertices", ref Vertices);
            info.Serialize("Floor", ref Floor);
            info.Serialize("Walls", ref Walls);
        }

        [Serializable]
        public class ZoneObject
        {
            public List<int> Indices;
            public float Height;

            public ZoneObject()
            {
                // Indices is never null on a new ZoneObject, even when no initializer sets it.
                Indices = new List<int>();
            }
        }
    }
}
