/*
 * Defines a serializable IP-device equipment marker of component type "Sensor". It is built from a
 * component name and a camera name, or restored through the base constructor; here the type
 * constant is private.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class SensorMarker : IpDeviceEquipmentMarker, ISensorMarker
    {
        private const string COMPONENT_TYPE = "Sensor";

        public SensorMarker(string componentName, string cameraName) : base(componentName, COMPONENT_TYPE, cameraName)
        {
        }

        public SensorMarker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
