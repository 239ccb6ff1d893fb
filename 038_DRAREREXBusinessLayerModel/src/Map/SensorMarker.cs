/*
 * Marker for a sensor on an IP device; it adds nothing to IpDeviceEquipmentMarker except the
 * sensor marker interface.
 */
using System;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class SensorMarker : IpDeviceEquipmentMarker, DRAREREX.BusinessLayer.Contracts.Map.ISensorMarker
    {
        public SensorMarker(string componentName, string parentComponentName) :
            base(componentName, parentComponentName)
        {
        }

        /// <summary>
        /// Deserialization constructor; all state is restored by the base.
        /// </summary>
        public SensorMarker(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }
}
