using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// The settings of a business object (the older detectors tab asks the provider for a sensor's): those of a
    /// configurable object, null for any other.
    /// </summary>
    public static class BusinessObjectSettingsExtensions
    {
        public static ISettings GetSettingsForBusinessObject(this IBusinessLayerProvider businessLayerProvider, object businessObject)
        {
            return (businessObject as IConfigurable)?.GetSettings();
        }
    }
}
