using System;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Model.Map;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Map
{
    /// <summary>
    /// Place marker
    /// </summary>
    [Serializable]
    public class MapPlaceMarker : Marker, IMapPlaceMarker
    {
        public MapPlaceMarker(string componentName, Vector3 position)
            : base(componentName, position)
        {
        }

        /// <summary>
        /// Initializes a new instance of the MapPlaceMarker class with serialized information
        /// This constructor is called during the deserialization to reconstitute the object
        /// </summary>
        public MapPlaceMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
