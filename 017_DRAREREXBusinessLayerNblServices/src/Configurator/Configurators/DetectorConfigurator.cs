using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using System.Linq;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    /// <summary>
    /// Handles detector units and visual elements, and builds descriptors extended with helpers
    /// bound to the root container given at construction.
    /// </summary>
    public class DetectorConfigurator: BaseConfigurator
    {
        /// <summary>
        /// All Detectors types plus VisualElement; used for AcceptFactory and as the first test in
        /// Match.
        /// </summary>
        private static readonly UnitType[] _acceptFactories = UnitType.Detectors.Concat(UnitType.VisualElement).ToArray();

        private readonly IRootContainer _root;
        public DetectorConfigurator(IRootContainer root)
        {
            _root = root;
        }

        /// <summary>
        /// Goes through MatchByUnitId, so an exception thrown during matching is logged and the
        /// unit is rejected instead of the error propagating.
        /// </summary>
        public override bool Accept(IConfigUnit configUnit)
        {
            return MatchByUnitId(configUnit);
        }

        public override bool AcceptFactory(UnitType factoryType)
        {
            return factoryType.In(_acceptFactories);
        }

        /// <summary>
        /// If the type is not one of the factory types, the uid is parsed and its ObjectType is
        /// compared, ignoring case, with the AvDetector, AppDataDetector and DetectorEx names. An
        /// unparseable uid gives a null ParseUid result and a null type name, which equals none of
        /// them, so the result is false.
        /// </summary>
        protected override bool Match(string unitId, UnitType unitType)
        {
            if (AcceptFactory(unitType))
            {
                return true;
            }

            var objectName = ParseUid(unitId);
            var typeName = objectName?.ObjectType;

            return String.Equals(typeName, (string)UnitType.AvDetector, StringComparison.OrdinalIgnoreCase) ||
                String.Equals(typeName, (string)UnitType.AppDataDetector, StringComparison.OrdinalIgnoreCase) ||
                String.Equals(typeName, (string)UnitType.DetectorEx, StringComparison.OrdinalIgnoreCase);
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var unit = transform(configUnit, domain, displayMode, parent);
            // The dynamic-properties and device-data builders both use the root passed to the
            // constructor.
            unit.Extend(new DynamicPropertiesBuilder(_root), new DeviceAdditionalDataBuilder(_root));
            return unit;
        }

        /// <summary>
        /// VisualElement gets a visual-element descriptor and Detector an embedded-detector
        /// descriptor. Every other accepted unit, including units matched only by uid, gets the
        /// general detector descriptor.
        /// </summary>
        private static UnitTypeDescriptor transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.VisualElement)
            {
                return new VisualElementUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            if ((UnitType)configUnit.Type == UnitType.Detector)
            {
                return new EmbeddedDetectorUnitTypeDescriptor(configUnit, domain, displayMode, parent);
            }

            return new DetectorUnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }      

        /// <summary>
        /// Returns null if either argument is null; the batch path filters such nulls out.
        /// </summary>
        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            if (configUnit == null || parent == null)
            {
                return null;
            }

            // Tested before the general Detectors check, so a Detector under a VideoChannel parent
            // gets the embedded factory even if Detector also passes that check.
            if ((UnitType)configUnit.Type == UnitType.Detector && parent.Type == UnitType.VideoChannel)
            {
                return new EmbeddedDetectorUnitFactory(configUnit, parent);
            }

            if (((UnitType)configUnit.Type).In(UnitType.Detectors))
            {
                return new DetectorUnitFactory(configUnit, parent);
            }

            if ((UnitType)configUnit.Type == UnitType.VisualElement)
            {
                return new VisualElementUnitFactory(configUnit);
            }

            return base.TransformFactory(configUnit, parent);
        }
    }
}
