/*
 * Marker for immersion mode that adds nothing to Marker beyond the IImmersionModeMarker interface;
 * it is built from a component name and 3D position, or from serialized data.
 */
using System;
using System.Runtime.Serialization;
using Axiom.Math;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class ImmersionModeMarker : Marker, IImmersionModeMarker
    {
        public ImmersionModeMarker(string componentName, Vector3 position) : base(componentName, position) { }

        public ImmersionModeMarker(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
