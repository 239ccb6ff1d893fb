/*
 * Detector node for lost-object scene description. It counts as started only when the base
 * detector is started and its parent unit's DetectUnattendedObjects property is true.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects
{
    public sealed class SceneDescriptionLostObjectDetectorConfigurableObject : DetectorConfigurableObject
    {
        public SceneDescriptionLostObjectDetectorConfigurableObject(IDetectorUnitTypeDescriptor detectorUnit) : base(detectorUnit) { }

        public override bool IsStarted => base.IsStarted &&
                        BusinessObject.Parent.Value.GetPropertyValue<bool>(PropertyName.DetectUnattendedObjects);
    }
}
