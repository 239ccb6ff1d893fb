/*
 * Holds the editable parameters for creating a new detector engine, laid out for a property grid
 * through localized category, name and description attributes, with internal members hidden by
 * Browsable(false). The constructor fills the list of selectable engine types from the unit type
 * registry, skipping any the caller's delegate marks as forbidden, and preselects the first one
 * kept. Setters raise PropertyChanged only when the value really changes. The add-on module name
 * and version are read from the selected type's driver, with fallbacks when no type is selected.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;


namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class DetectorEngineFactoryParams : INotifyPropertyChanged
    {
        /// <summary>
        /// Returns true for a type id that must not be offered.
        /// </summary>
        public delegate bool IsForbiddenDelegate(string type);
        
        public DetectorEngineFactoryParams(IsForbiddenDelegate isDetectorEngineForbidden)
        {
            var types = ServiceManager.Instance.UnitTypeRegistry.DetectorEngineTypes;
            foreach (var detectorEngineType in types)
            {
                // A null delegate lets every registry type through.
                if (isDetectorEngineForbidden == null
                    || isDetectorEngineForbidden(detectorEngineType.Id) != true)
                {
                    // The first allowed type becomes the default selection; if none is allowed the
                    // selection stays null.
                    if (_types.Count == 0)
                    {
                        _detectorEngineType = detectorEngineType;
                    }
                    _types.Add(new UnitTypeWrapper(detectorEngineType));
                }
            }
            // Set through the property, but no listener can be attached yet during construction.
            DisplayName = "DetectorEngine 1";
        }
        
        [LocalizedCategory("Category_NewDetectorEngine")]
        [LocalizedDisplayName("DetectorEngineUnit_DisplayName")]
        [LocalizedDescription("DetectorEngineUnit_DisplayNameDescription")]
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    onPropertyChanged("DisplayName");
                }
            }
        }

        [Browsable(false)]
        public string DisplayId
        {
            get
            {
                return _displayId;
            }
            set
            {
                if (_displayId != value)
                {
                    _displayId = value;
                    onPropertyChanged("DisplayId");
                }
            }
        }

        /// <summary>
        /// The attribute names TypeNameEnum as the source of the selectable values for this
        /// property.
        /// </summary>
        [VariableValueEnumAttribute("TypeNameEnum")]
        [LocalizedCategory("Category_NewDetectorEngine")]
        [LocalizedDisplayName("DetectorEngineFactoryParams_TypeDisplayName")]
        [LocalizedDescription("DetectorEngineFactoryParams_TypeDisplayNameDescription")]
        public DetectorEngineType TypeDisplayName
        {
            get
            {
                return _detectorEngineType;
            }
            set
            {
                // Reference comparison, so an equal but distinct type instance still counts as a
                // change.
                if (!ReferenceEquals(_detectorEngineType, value))
                {
                    _detectorEngineType = value;
                    // The event reports "TypeDisplayName", so listeners bound to the property
                    // name itself are notified.
                    onPropertyChanged("TypeDisplayName");
                }
            }
        }
        
        [Browsable(false)]
        public string AddonModuleName
        {
            get
            {
                if (_detectorEngineType == null)
                {
                    // Reached when every registry type was forbidden or the registry had none.
                    return "Unknown";
                }
                return _detectorEngineType.Driver.Name;
            }
        }

        [Browsable(false)]
        public Version AddonModuleVersion
        {
            get
            {
                if (_detectorEngineType == null)
                {
                    // A default-constructed Version, which is 0.0, stands in when no type is
                    // selected.
                    return new Version();
                }
                return _detectorEngineType.Driver.Version;
            }
        }
        
        [Browsable(false)]
        public string NgpType
        {
            get
            {
                return NgpApplicationUnit.GetNgpType<DetectorEngineUnit>();
            }
        }

        [Browsable(false)]
        public ICollection<UnitTypeWrapper> TypeNameEnum
        {
            get
            {
                return _types;
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;

        protected void onPropertyChanged(string propertyName)
        {
            // Nothing is raised while no handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Initialised at declaration, so the list exists before the constructor body adds to it.
        /// </summary>
        private List<UnitTypeWrapper> _types = new List<UnitTypeWrapper>();        
        private DetectorEngineType _detectorEngineType;
        private string _displayId;
        private string _displayName = string.Empty;
    }
}
