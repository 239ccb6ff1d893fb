using System.Collections.Generic;
using System.Linq;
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
            if (createParameters == null)
                return Enumerable.Empty<UnitTypeWrapper>();

            var typeAttribute = (VariableValueEnumAttribute)createParameters.GetPropertyByName("DetectorType").Attributes.GetCustomAttribute(typeof(VariableValueEnumAttribute));
            var property = createParameters.SettingsDescriptor.Properties[typeAttribute.PropertyName];
            ISettingsPropertyValue types = createParameters.PropertiesValue[property];

            return types == null || !(types.Value is ICollection<UnitTypeWrapper>) ? Enumerable.Empty<UnitTypeWrapper>() : types.Value as ICollection<UnitTypeWrapper>;
        }
    }
}
