/*
 * Holds a sequence of 3D points and a flag saying whether the line is closed. Both are streamed by
 * one Serialize override on top of SerializableObject2.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class PolylineData : SerializableObject2
    {
        private const string ENTRY_POINTS = "points";
        private const string ENTRY_CLOSED = "closed";

        public Vector3[] Points { get; set; }

        public bool Closed { get; set; }

        public PolylineData()
        {
        }

        protected PolylineData(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            // The call's result is assigned back to the property, so the same line can restore the
            // points when loading. The points go through the custom routine passed in.
            Points = info.SerializeProperty(ENTRY_POINTS, Points, custom: V3.Serialize);
            Closed = info.SerializeProperty(ENTRY_CLOSED, Closed);
        }
    }
}
