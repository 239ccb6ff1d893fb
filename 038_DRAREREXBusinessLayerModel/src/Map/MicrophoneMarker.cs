/*
 * Microphone marker that takes all parent-name and pinning behaviour from IpDeviceEquipmentMarker,
 * adding only the IMicrophoneMarker interface and its two constructors.
 */
using System;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class MicrophoneMarker : IpDeviceEquipmentMarker, IMicrophoneMarker
    {
        public MicrophoneMarker(string componentName, string parentComponentName) : base(componentName, parentComponentName) { }

        public MicrophoneMarker(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
