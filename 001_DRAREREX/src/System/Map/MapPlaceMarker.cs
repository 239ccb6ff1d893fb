/*
 * Defines a serializable map marker whose component type is fixed to "MapPlace". It is built from
 * a component name and a position, or restored by the serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class MapPlaceMarker : Marker, IMapPlaceMarker
    {
        public const string COMPONENT_TYPE = "MapPlace";

        public MapPlaceMarker(string componentName, Vector3 position)
            : base(componentName, COMPONENT_TYPE, position)
        {
        }

        /// <summary>
        /// The body adds nothing, so restoring this marker is left entirely to Marker.
        /// </summary>
        public MapPlaceMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
