/*
 * Two-level catalogue of device types: a group has its own names and access point, plus
 * ChildTypes, which starts as an empty list so callers can add to it without a null check.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    public class AcfaDeviceTypeGroup
    {
        public string DisplayName { get; set; }
        public string DeviceTypeName { get; set; }
        public string AccessPoint { get; set; }
        public List<AcfaDeviceType> ChildTypes { get; set; } = new List<AcfaDeviceType>();
    }

    public class AcfaDeviceType
    {
        public string DisplayName { get; set; }
        public string DeviceTypeName { get; set; }
        public string AccessPoint { get; set; }
    }
}
