using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// How far the system supports the device a factory method creates, from the creation status (Status, a
    /// <see cref="UnitCreationFlags"/>) of its create parameters: not supported, supported but needing its parameters
    /// set by hand, or fully supported. Unreadable parameters count as not supported.
    /// </summary>
    public static class FactoryMethodSupportExtensions
    {
        private const string STATUS_PROPERTY_NAME = "Status";

        public static bool IsUnsupported(this IConfigurableFactoryMethod factoryMethod)
        {
            return !has(factoryMethod, UnitCreationFlags.Supported);
        }

        public static bool NeedManualAdjustment(this IConfigurableFactoryMethod factoryMethod)
        {
            return has(factoryMethod, UnitCreationFlags.Supported | UnitCreationFlags.ManualAdjustment);
        }

        public static bool IsDeviceFullSupported(this IConfigurableFactoryMethod factoryMethod)
        {
            return has(factoryMethod, UnitCreationFlags.Supported) && !has(factoryMethod, UnitCreationFlags.ManualAdjustment);
        }

        private static bool has(IConfigurableFactoryMethod factoryMethod, UnitCreationFlags flags)
        {
            var parameters = factoryMethod.GetSafelyCreateParameters();
            return parameters != null && (parameters.GetPropertyValue<UnitCreationFlags>(STATUS_PROPERTY_NAME) & flags) == flags;
        }
    }
}
