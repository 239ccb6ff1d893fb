/*
 * Collects the detector engine types that a new detector can be based on and keeps the chosen
 * engine in step with its allowed detector types. Each given engine unit is resolved through the
 * unit type registry of ServiceManager. The first one that resolves becomes the current engine.
 * Setting the engine rebuilds the inherited detector type list, filtered through the forbidden
 * check, and selects its first entry. ServiceManager must be initialized first, or its Instance
 * throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class DetectorFactoryParams : DetectorFactoryParamsBase
    {
        /// <summary>
        /// Returns true when a detector type must be hidden for an engine; it receives the engine
        /// type id and the detector type id.
        /// </summary>
        public delegate bool IsForbiddenDelegate(string engineType, string detectorType);
        private DetectorEngineType _detectorEngineType = null;
        private IsForbiddenDelegate _isDetectorForbidden;

        /// <summary>
        /// Wraps the single unit in a one-element array and hands it to the array constructor.
        /// </summary>
        public DetectorFactoryParams(DetectorEngineUnit detectorEngineUnit, IsForbiddenDelegate isDetectorForbidden)
            : this(new DetectorEngineUnit[] { detectorEngineUnit }, isDetectorForbidden)
        {
            GuardBl.ArgumentNotNull(detectorEngineUnit, "detectorEngineUnit");
        }

        public DetectorFactoryParams(DetectorEngineUnit[] detectorEngineUnits, IsForbiddenDelegate isDetectorForbidden)
        {
            // Stored before the loop because the DetectorEngineType setter, triggered from inside
            // the loop, already calls this delegate.
            _isDetectorForbidden = isDetectorForbidden;
            GuardBl.ArgumentNotNull(detectorEngineUnits, "detectorEngineUnits");

            IUnitTypeRegistry registry = ServiceManager.Instance.UnitTypeRegistry;

            DetectorEngineType type;
            foreach (DetectorEngineUnit eng in detectorEngineUnits)
            {
                try
                {
                    type = registry.GetDetectorEngineType(eng.DriverName, eng.DriverVersion, eng.DetectorEngineName);
                    // The count is checked before the Add, so only the first unit that resolves
                    // becomes current. For example, with units A (not found), B and C, B is
                    // selected and the list holds B and C.
                    if (_detectorEngineTypeList.Count == 0)
                    {
                        DetectorEngineType = type;
                    }

                    _detectorEngineTypeList.Add(new UnitTypeWrapper(type));
                }
                catch (NotFoundException e)
                {
                    // An unresolved unit is reported and skipped while the rest are still
                    // processed; if none resolve, DetectorEngineType stays null and the list stays
                    // empty.
                    GuardBl.RegisterException(e, string.Format("Couldn't find DetectorEngineType {0}.{1}.{2}"
                        , eng.DriverName, eng.DriverVersion, eng.DetectorEngineName));
                }
            }
        }

        /// <summary>
        /// A field initializer runs before the constructor body, so the list already exists when
        /// the constructor loop fills it.
        /// </summary>
        private List<UnitTypeWrapper> _detectorEngineTypeList = new List<UnitTypeWrapper>();

        /// <summary>
        /// The value-enum and read-only attributes name the companion properties below, which
        /// supply the choices and the read-only state.
        /// </summary>
        [VariableValueEnum("DetectorEngineTypeEnum")]
        [VariableReadOnly("DetectorEngineTypeReadOnly")]
        [Browsable(false)]
        [LocalizedDisplayName("DetectorFactoryParams_DetectorEngineType")]
        [LocalizedDescription("DetectorFactoryParams_DetectorEngineTypeDescription")]
        [LocalizedCategory("Category_NewDetector")]
        public DetectorEngineType DetectorEngineType
        {
            get
            {
                return _detectorEngineType;
            }
            set
            {
                // Assigning the current value again does nothing: there is no notification and no
                // rebuild of the detector types.
                if (_detectorEngineType != value)
                {
                    _detectorEngineType = value;
                    onPropertyChanged("DetectorEngineType");

                    // The list is cleared before the null check, so a null engine leaves no
                    // detector types to choose from.
                    _detectorTypeList.Clear();
                    if (_detectorEngineType == null)
                        return;

                    foreach (DetectorType type in _detectorEngineType.DetectorTypes)
                    {
                        // With no delegate every type is allowed. For example, with types X, Y and
                        // Z where Y is forbidden, the list becomes X and Z, and DetectorType is
                        // set to X.
                        if (_isDetectorForbidden == null || !_isDetectorForbidden(_detectorEngineType.Id, type.Id))
                        {
                            if (_detectorTypeList.Count == 0)
                                DetectorType = type;
                            _detectorTypeList.Add(new UnitTypeWrapper(type));
                        }
                    }

                }
            }
        }

        [Browsable(false)]
        public ICollection<UnitTypeWrapper> DetectorEngineTypeEnum
        {
            get
            {
                return _detectorEngineTypeList;
            }
        }

        [Browsable(false)]
        public bool DetectorEngineTypeReadOnly
        {
            get
            {
                // Zero or one engine type leaves nothing to choose between, so the choice is
                // read-only until there are at least two.
                return _detectorEngineTypeList.Count < 2;
            }
        }
    }
}
