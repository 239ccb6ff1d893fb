/*
 * Creates detector units whose detector type is chosen by the caller. A derived class names the
 * property that holds the type, and the base template walk fills in the rest. The parent
 * descriptor's type and Uid are captured at construction.
 */
using Norvivio.Bl.Config;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public abstract class BaseDetectorUnitFactory : BaseUnitFactory, IDetectorUnitFactory
    {
        protected abstract string TypePropertyName { get; }

        protected BaseDetectorUnitFactory(IConfigUnit configUnit, IUnitTypeDescriptor parentUnit)
            : base(configUnit)
        {
            ParentType = parentUnit.Type;
            ParentUid = parentUnit.Uid;
        }

        public string ParentUid { get; }
        public UnitType ParentType { get; }

        public Unit Create(string detectorType)
        {
            // The property name is read once, before the initializer runs, instead of for each
            // property.
            var propertyId = TypePropertyName;
            return CreateUnitWithProperties((property, unitProperty) =>
            {
                if (property.Id == propertyId)
                {
                    // Returning true stops the base walk for this property, so the first
                    // enumeration item is not applied and its nested properties are not added.
                    unitProperty.ValueString = detectorType;
                    return true;
                }

                // Only for a tampering detector is OnlyKeyFrames forced to true; for other types
                // it keeps the template's default handling.
                if ((DetectorTypes)detectorType == DetectorTypes.TamperingDetector && (PropertyName)property.Id == PropertyName.OnlyKeyFrames)
                {
                    unitProperty.ValueBool = true;
                    return true;
                }

                return false;
            });
        }

        public PropertyDescriptor GetDetectorTypeProperty()
        {
            // ValueOrDefault gives null when the factory has no property under that name.
            return this[TypePropertyName].ValueOrDefault();
        }
    }
}
