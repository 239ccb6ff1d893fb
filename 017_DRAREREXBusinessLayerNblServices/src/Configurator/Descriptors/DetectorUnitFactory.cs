using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// Factory that creates <see cref="IUnitTypeDescriptor"/> objects of type Detector.
    /// </summary>
    public class DetectorUnitFactory : BaseDetectorUnitFactory
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetectorUnitFactory" /> class.
        /// </summary>
        /// <param name="configUnit">The configuration unit.</param>
        /// <param name="parentUnit">The parent unit.</param>
        public DetectorUnitFactory(IConfigUnit configUnit, IUnitTypeDescriptor parentUnit)
            : base(configUnit, parentUnit)
        {
        }

        protected override string TypePropertyName => PropertyName.DetectorTypeName;
    }
}
