/*
 * Map marker that links to another map by its Guid and writes that id as a string under its own
 * key during serialization.
 */
using System;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class TransitionToLinkedMapMarker : Marker, ITransitionToLinkedMapMarker
    {
        private const string ENTRY_LINKED_MAP = "linked_map_id";

        public Guid LinkedMap { get; set; }

        public TransitionToLinkedMapMarker(string componentName, Guid linkedMap, Axiom.Math.Vector3 position) : 
            base(componentName, position)
        {
            LinkedMap = linkedMap;
        }

        public TransitionToLinkedMapMarker(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        protected override void Serialize(StreamingInfo info)
        {
            base.Serialize(info);

            // The id is passed as a string, and the returned value, turned back into a Guid,
            // replaces LinkedMap, so this one call both supplies and takes the id.
            LinkedMap = info.SerializeProperty(ENTRY_LINKED_MAP, LinkedMap.ToString()).ToGuid();
        }
    }
}
