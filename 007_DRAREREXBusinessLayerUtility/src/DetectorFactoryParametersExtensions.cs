using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Reads a detector factory's creation parameters (111 CreateDetectorCommand), as DeviceNodeExtensions reads a
    /// device's.
    /// </summary>
    public static class DetectorFactoryParametersExtensions
    {
        /// <summary>
        /// The detector types the factory can create: the values of the property that the DetectorType property's
        /// VariableValueEnumAttribute names; empty when there are none.
        /// </summary>
        public static IEnumerable<UnitTypeWrapper> GetDetectorTypeCollection(this ISettings createParameters)
        {
            return DeviceNodeExtensions.GetTypeCollection(createParameters, "DetectorType");
        }
    }
}
