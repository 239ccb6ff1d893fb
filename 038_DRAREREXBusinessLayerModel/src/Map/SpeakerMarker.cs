/*
 * Speaker marker that takes all parent-name and pinning behaviour from IpDeviceEquipmentMarker,
 * adding only the ISpeakerMarker interface and its two constructors.
 */
using System;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Model.Map
{
    [Serializable]
    public class SpeakerMarker : IpDeviceEquipmentMarker, ISpeakerMarker
    {
        public SpeakerMarker(string componentName, string parentComponentName) : base(componentName, parentComponentName) { }

        public SpeakerMarker(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
