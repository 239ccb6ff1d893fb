/*
 * Defines a serializable IP-device equipment marker of component type "Relay". It is built from a
 * component name and a camera name, or restored through the base serialization constructor.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Map;

namespace DRAREREX.System.Map
{
    [Serializable]
    public class RelayMarker : IpDeviceEquipmentMarker, IRelayMarker
    {
        public const string COMPONENT_TYPE = "Relay";

        public RelayMarker(string componentName, string cameraName) : base(componentName, COMPONENT_TYPE, cameraName)
        {
        }

        protected RelayMarker(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
