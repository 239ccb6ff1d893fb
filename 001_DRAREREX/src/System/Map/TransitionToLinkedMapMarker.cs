/*
 * Marks a point on a map that leads to another map, identified by the GUID in LinkedMap. The
 * constructor sets that GUID along with the name and position. Serialize streams it after the base
 * marker data.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using Axiom.Math;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class TransitionToLinkedMapMarker : Marker, ITransitionToLinkedMapMarker
    {
        private const string ENTRY_LINKED_MAP = "linkedMap";

        public const string COMPONENT_TYPE = "TransitionToLinkedMap";

        public Guid LinkedMap { get; set; }

        public TransitionToLinkedMapMarker(string componentName, Guid linkedMap, Vector3 position)
            : base(componentName, COMPONENT_TYPE, position)
        {
            LinkedMap = linkedMap;
        }

        public TransitionToLinkedMapMarker(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);
            // Assigning the result back lets this one line restore LinkedMap when loading.
            LinkedMap = info.SerializeProperty(ENTRY_LINKED_MAP, LinkedMap);
        }
    }
}
