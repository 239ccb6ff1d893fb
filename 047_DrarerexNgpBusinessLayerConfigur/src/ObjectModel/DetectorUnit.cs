/*
 * Represents a single detector attached to a detector engine unit. Before the base constructor
 * runs, the detector's unit type is looked up in the registry: first the engine type by the
 * engine's driver name, driver version and engine name, then the detector type by name inside it.
 * A NotFoundException along that path is registered and the base receives a null type instead of
 * failing construction. The unit's uid and display string are built from the owning engine's.
 */
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class DetectorUnit : DetectorBaseUnit
    {
        public DetectorUnit(DetectorEngineUnit detectorEngine, short id, string detectorTypeName)
            : base(detectorEngine, getDetectorType(detectorEngine, detectorTypeName), id, true)
        {
            _detectorEngine = GuardBl.ArgumentNotNull(detectorEngine, "detectorEngine");
            _detectorTypeName = GuardBl.ArgumentNotNullOrEmpty(detectorTypeName, "detectorTypeName");
        }
        
        private static UnitType getDetectorType(DetectorEngineUnit detectorEngine, string detectorTypeName)
        {
            UnitType detectorType = null;
            try
            {
                IUnitTypeRegistry unitTypeRegistry = ServiceManager.Instance.UnitTypeRegistry;
                var dEType = unitTypeRegistry.GetDetectorEngineType(detectorEngine.DriverName,
                                                                    detectorEngine.DriverVersion,
                                                                    detectorEngine.DetectorEngineName);
                detectorType = dEType.FindDetector(detectorTypeName);
            }
            catch (NotFoundException e)
            {
                // Registered rather than rethrown, so a detector whose type is unknown to the
                // registry is still created.
                GuardBl.RegisterException(e, "DetectorUnit customize.");
            }

            return detectorType;
        }

        [System.ComponentModel.Browsable(false)]
        public override string DetectorTypeName
        {
            get
            {
                return _detectorTypeName;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string DetectorEngineTypeName
        {
            get
            {
                // An empty string, not null, when the engine or its type is missing.
                if (_detectorEngine == null || _detectorEngine.DetectorEngineType == null)
                {
                    return string.Empty;
                }
                return _detectorEngine.DetectorEngineType.Id;
            }
        }

        public override string GetUid()
        {
            // For an engine uid "E" and Id 3 this yields "E/detector.3".
            return string.Format("{0}/detector.{1}", _detectorEngine.GetUid(), Id);
        }

        public override string ToString()
        {
            // Uses the engine's ToString, followed by a slash and the detector type name.
            return string.Format("{0}/{1}", _detectorEngine, DetectorTypeName);
        }        

        private readonly string _detectorTypeName;
        private readonly DetectorEngineUnit _detectorEngine;
        
        [System.ComponentModel.Browsable(false)]
        public DetectorEngineUnit DetectorEngineUnit
        {
            get
            {
                return _detectorEngine;
            }
        }
    }
}
