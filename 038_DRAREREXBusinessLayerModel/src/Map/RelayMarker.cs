/*
 * Marker for a relay on an IP device; it adds nothing to IpDeviceEquipmentMarker except the relay
 * marker interface.
 */
using System;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class RelayMarker : IpDeviceEquipmentMarker, DRAREREX.BusinessLayer.Contracts.Map.IRelayMarker
    {
        public RelayMarker(string componentName, string parentComponentName) 
            : base(componentName, parentComponentName)
        {
        }

        /// <summary>
        /// Deserialization constructor; all state is restored by the base.
        /// </summary>
        protected RelayMarker(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }
    }
}
