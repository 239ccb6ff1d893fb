/*
 * Serializable sequence of 3D points with a Closed flag, used as line data by markers.
 */
using System;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;

using DRAREREX.Framework.BaseUtils;
using Ext = DRAREREX.BusinessLayer.Contracts.V3;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class PolylineData : SerializableObject2
    {
        const string ENTRY_POINTS = "points";
        const string ENTRY_CLOSED = "closed";

        public Vector3[] Points { get; set; }
        public bool Closed { get; set; }

        public PolylineData() { }

        protected PolylineData(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            // Each value is assigned back from SerializeProperty so one method serves saving and
            // loading; points go through the Ext.Serialize converter, with null passed as the
            // default argument.
            Points = info.SerializeProperty(ENTRY_POINTS, Points, null, Ext.Serialize);
            Closed = info.SerializeProperty(ENTRY_CLOSED, Closed);
        }
    }
}
