using System.Collections.Generic;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Предоставляет функции - расширения для параметров создания устройств
    /// </summary>
    public static class DeviceNodeExtensions
    {
        /// <summary>
        /// Вовращает коллекцию типов устройств, под которые нужно создать DeviceNode.
        /// </summary>
        public static IEnumerable<UnitTypeWrapper> GetDeviceNodeTypeCollection(this ISettings createParameters)
        {
            return GetTypeCollection(createParameters, "DeviceNodeType");
        }

        /// <summary>
        /// The types that the given type property of the creation parameters offers (DetectorFactoryParametersExtensions
        /// reads a detector factory's through it).
        /// </summary>
        internal static IEnumerable<UnitTypeWrapper> GetTypeCollection(ISettings createParameters, string typePropertyName)
        {
            // Null parameters yield an empty sequence instead of an exception.
            if (createParameters == null)
                return Enumerable.Empty<UnitTypeWrapper>();

            // The types are found indirectly: the type property carries a
            // VariableValueEnumAttribute whose PropertyName names the property that holds the
            // actual values.
            var nodeTypeAttribute = (VariableValueEnumAttribute)createParameters.GetPropertyByName(typePropertyName).Attributes.GetCustomAttribute(typeof(VariableValueEnumAttribute));
            var property = createParameters.SettingsDescriptor.Properties[nodeTypeAttribute.PropertyName];
            ISettingsPropertyValue nodeTypes = createParameters.PropertiesValue[property];

            // An empty sequence is returned when the value is missing or is not a collection of
            // UnitTypeWrapper, so callers never receive null.
            return nodeTypes == null || !(nodeTypes.Value is ICollection<UnitTypeWrapper>) ? Enumerable.Empty<UnitTypeWrapper>() : nodeTypes.Value as ICollection<UnitTypeWrapper>;
        }
    }
}
