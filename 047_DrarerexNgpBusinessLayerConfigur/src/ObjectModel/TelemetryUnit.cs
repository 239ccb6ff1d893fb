/*
 * Holds the settings of one telemetry unit of a device configuration (patrol, presets,
 * tag-and-track and control options) and shows them in a property grid through localized
 * attributes. Most setters change their field only on a real change, raise PropertyChanged and
 * call SetDirty. The tag-and-track and control-mode setters also flag the owning application as
 * needing a restart. GetOffers turns the current settings into service offers,
 * UpdateGenericProperties rebuilds the unit type's dynamic properties from a JSON message, and
 * SetPreset and RemovePreset edit the preset dictionary. While the unit is modified, it relays the
 * application's Saved event through OnSaved.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;
using System.Collections.Generic;
using System.Linq;
using Offers;
using System.ComponentModel;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class TelemetryUnit : GenericBaseUnit
    {
        /// <summary>
        /// These match the DefaultValue attributes on the corresponding properties; the field
        /// initializers below, not the attributes, set the starting values.
        /// </summary>
        private const int DEFAULT_PATROL_TIMEOUT = 10;
        private const int DEFAULT_PATROL_SPEED = 100;
        private const int DEFAULT_TAG_TRACK_FREQUENCY = 3;
        private const int DEFAULT_TAG_TRACK_PREDICTION_TIME = 500;
        private const int DEFAULT_TAG_TRACK_PTZ_COMMAND_TIMEOUT = 1000;
        private const int DEFAULT_HOME_PRESET = 0;
        private const int DEFAULT_HOME_PRESET_TIMEOUT = 0;
        /// <summary>
        /// Public so that code outside the class can match the Presets change notification by name.
        /// </summary>
        public const string PROPERTY_NAME_PRESETS = nameof(Presets);
        /// <summary>
        /// Set once at construction from the unit type's index, and used to build the offer ids in
        /// GetOffers.
        /// </summary>
        private readonly int _id;
        /// <summary>
        /// Backs EnablePatrol; GetOffers passes it as the initial state of the patrol offer.
        /// </summary>
        private bool _defaultEnablePatrol;
        private TagTrackPriority _tagTrackPriority;
        private bool _useDevicePresets;
        private int _homePresetIndex;
        private int _homePresetTimeout;
        private bool _discreteOverContinous;
        private bool _enableTelemetry2;

        private int _patrolTimeout = DEFAULT_PATROL_TIMEOUT;
        private int _patrolSpeed = DEFAULT_PATROL_SPEED;
        private Dictionary<int, PresetInfo> _presets = new Dictionary<int, PresetInfo>();

        private int _tagTrackFrequency = DEFAULT_TAG_TRACK_FREQUENCY;
        /// <summary>
        /// Starts empty; the TagTrackTrackers setter compares emptiness before and after a
        /// replacement to adjust the license count.
        /// </summary>
        private IList<garvito.ru.Equipment.Observer_package.Tracker> _trackers = new List<garvito.ru.Equipment.Observer_package.Tracker>();

        private bool _savePresetsOnDevice = true;
        private bool _enableMultipleControl = true;
        private uint _tagTrackPredictionTime = DEFAULT_TAG_TRACK_PREDICTION_TIME;
        private uint _tagTrackPTZCommandTimeout = DEFAULT_TAG_TRACK_PTZ_COMMAND_TIMEOUT;

        /// <summary>
        /// Overridden only to attach the localized grid attributes, while the value itself stays in
        /// the base class.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("TelemetryUnit_DisplayName")]
        [LocalizedDescription("TelemetryUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_Id")]
        [LocalizedDescription("TelemetryUnit_IdDescription")]
        public int Id
        {
            get { return _id; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("TelemetryUnit_Enabled")]
        [LocalizedDescription("TelemetryUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_EnablePatrol")]
        [LocalizedDescription("TelemetryUnit_EnablePatrolDescription")]
        [DefaultValue(false)]
        public bool EnablePatrol
        {
            get { return _defaultEnablePatrol; }
            set
            {
                if (_defaultEnablePatrol != value)
                {
                    _defaultEnablePatrol = value;
                    OnPropertyChanged(nameof(EnablePatrol));
                    SetDirty();
                }
            }
        }
        
        [LocalizedCategory("TelemetryProperties_TagnTrackCategory")]
        [LocalizedDisplayName("TelemetryProperties_TagnTrackFrequencyName")]
        [LocalizedDescription("TelemetryProperties_TagnTrackFrequencyDescription")]
        [DefaultValue(DEFAULT_TAG_TRACK_FREQUENCY)]
        public int TagTrackFrequency
        {
            get { return _tagTrackFrequency; }
            set
            {
                if (_tagTrackFrequency != value)
                {
                    _tagTrackFrequency = value;
                    OnPropertyChanged(nameof(TagTrackFrequency));
                    // Each tag-and-track setting flags the owning application for restart on every
                    // real change, and also marks this unit dirty.
                    NgpApplication.IsRestartRequired = true;
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("TelemetryProperties_TagnTrackCategory")]
        [LocalizedDisplayName("TelemetryProperties_TagnTrackPredictionTimeName")]
        [LocalizedDescription("TelemetryProperties_TagnTrackPredictionTimeDescription")]
        [DefaultValue(DEFAULT_TAG_TRACK_PREDICTION_TIME)]
        [ValueRange(0, 3000)]
        public uint TagTrackPredictionTime
        {
            get { return _tagTrackPredictionTime; }
            set
            {
                if (_tagTrackPredictionTime != value)
                {
                    _tagTrackPredictionTime = value;
                    OnPropertyChanged("TagnTrackPredictionTime");
                    NgpApplication.IsRestartRequired = true;
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("TelemetryProperties_TagnTrackCategory")]
        [LocalizedDisplayName("TelemetryProperties_TagnTrackPTZCommandTimeoutName")]
        [LocalizedDescription("TelemetryProperties_TagnTrackPTZCommandTimeoutDescription")]
        [DefaultValue(DEFAULT_TAG_TRACK_PTZ_COMMAND_TIMEOUT)]
        [ValueRange(100, 3000)]
        public uint TagTrackPTZCommandTimeout
        {
            get { return _tagTrackPTZCommandTimeout; }
            set
            {
                if (_tagTrackPTZCommandTimeout != value)
                {
                    _tagTrackPTZCommandTimeout = value;
                    OnPropertyChanged("TagnTrackPTZCommandTimeout");
                    NgpApplication.IsRestartRequired = true;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one applies even when the same list is assigned again: it
        /// always requests a restart and marks the unit dirty, and it raises no PropertyChanged.
        /// </summary>
        [Browsable(false)]
        public IList<garvito.ru.Equipment.Observer_package.Tracker> TagTrackTrackers
        {
            get { return _trackers; }

            set
            {
                // License usage is reported only when emptiness changes. Going from 0 trackers to
                // 2 adds 1 to the TagAndTrackPro count, going from 3 to 0 subtracts 1, and going
                // from 2 to 3 leaves the count alone. Those calls cast the application directly to
                // DeviceUnit, and a null value throws at value.Count before anything is stored.
                if (_trackers.Count == 0 && value.Count > 0)
                    ((DeviceUnit)NgpApplication).LicenseRestrictionChecker.CheckFeatureRestriction(GetUid(), "TagAndTrackPro", 1);
                else if (_trackers.Count > 0 && value.Count == 0)
                    ((DeviceUnit)NgpApplication).LicenseRestrictionChecker.CheckFeatureRestriction(GetUid(), "TagAndTrackPro", -1);
                _trackers = value;
                NgpApplication.IsRestartRequired = true;
                SetDirty();
            }
        }

        [LocalizedCategory("TelemetryProperties_TagnTrackCategory")]
        [LocalizedDisplayName("TelemetryProperties_TagnTrackPriorityName")]
        [LocalizedDescription("TelemetryProperties_TagnTrackPriorityDescription")]
        [DefaultValue(TagTrackPriority.None)]
        public TagTrackPriority TagTrackPriority
        {
            get { return _tagTrackPriority; }
            set
            {
                if (_tagTrackPriority != value)
                {
                    _tagTrackPriority = value;
                    OnPropertyChanged(nameof(TagTrackPriority));
                    NgpApplication.IsRestartRequired = true;
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_PatrolTimeout")]
        [LocalizedDescription("TelemetryUnit_PatrolTimeoutDescription")]
        [DefaultValue(DEFAULT_PATROL_TIMEOUT)]
        [ValueRange(1, 600000)]
        public int PatrolTimeout
        {
            get { return _patrolTimeout; }
            set
            {
                if (_patrolTimeout != value)
                {
                    _patrolTimeout = value;
                    OnPropertyChanged(nameof(PatrolTimeout));
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_PatrolSpeed")]
        [LocalizedDescription("TelemetryUnit_PatrolSpeedDescription")]
        [DefaultValue(DEFAULT_PATROL_SPEED)]
        [ValueRange(0, 100)]
        [MetaParameter("partolSpeed")]
        public int PatrolSpeed
        {
            get { return _patrolSpeed; }
            set
            {
                if (_patrolSpeed != value)
                {
                    _patrolSpeed = value;
                    OnPropertyChanged(nameof(PatrolSpeed));
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_SavePresetsOnDevice")]
        [LocalizedDescription("TelemetryUnit_SavePresetsOnDeviceDescription")]
        [VariableBrowsable(nameof(SavePresetsOnDeviceVisibility))]
        [DefaultValue(true)]
        public bool SavePresetsOnDevice
        {
            get { return _savePresetsOnDevice; }
            set
            {
                if (_savePresetsOnDevice != value)
                {
                    _savePresetsOnDevice = value;
                    OnPropertyChanged(nameof(SavePresetsOnDevice));
                    SetDirty();
                }
            }
        }
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_UseDevicePresets")]
        [LocalizedDescription("TelemetryUnit_UseDevicePresetsDescription")]
        [DefaultValue(false)]
        [MetaParameter("useDevicePresets")]
        public bool UseDevicePresets
        {
            get { return _useDevicePresets; }
            set
            {
                if (_useDevicePresets != value)
                {
                    _useDevicePresets = value;
                    OnPropertyChanged(nameof(UseDevicePresets));
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_EnableMultipleControl")]
        [LocalizedDescription("TelemetryUnit_EnableMultipleControlDescription")]
        [DefaultValue(true)]
        [MetaParameter("enableMultipleControl")]
        public bool EnableMultipleControl
        {
            get { return _enableMultipleControl; }
            set
            {
                if (_enableMultipleControl != value)
                {
                    _enableMultipleControl = value;
                    OnPropertyChanged(nameof(EnableMultipleControl));
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_EnableTelemetry2")]
        [LocalizedDescription("TelemetryUnit_EnableTelemetry2Description")]
        [DefaultValue(false)]
        [MetaParameter("enableTelemetry2")]
        public bool EnableTelemetry2
        {
            get { return _enableTelemetry2; }
            set
            {
                if (_enableTelemetry2 != value)
                {
                    _enableTelemetry2 = value;
                    OnPropertyChanged(nameof(EnableTelemetry2));
                    NgpApplication.IsRestartRequired = true;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Holds a preset index only; the setter does not look it up in Presets.
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_HomePreset")]
        [LocalizedDescription("TelemetryUnit_HomePresetDescription")]
        [DefaultValue(DEFAULT_HOME_PRESET)]
        [MetaParameter("homePreset")]
        public int HomePreset
        {
            get { return _homePresetIndex; }
            set
            {
                if (_homePresetIndex != value)
                {
                    _homePresetIndex = value;
                    OnPropertyChanged("HomePreset");
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_HomePresetTimeout")]
        [LocalizedDescription("TelemetryUnit_HomePresetTimeoutDescription")]
        [DefaultValue(DEFAULT_HOME_PRESET_TIMEOUT)]
        [MetaParameter("homePresetTimeout")]
        public int HomePresetTimeout
        {
            get { return _homePresetTimeout; }
            set
            {
                if (_homePresetTimeout != value)
                {
                    _homePresetTimeout = value;
                    OnPropertyChanged("HomePresetTimeout");
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("TelemetryUnit_DiscreteOverContinous")]
        [LocalizedDescription("TelemetryUnit_DiscreteOverContinousDescription")]
        [DefaultValue(false)]
        [MetaParameter("discreteOverContinous")]
        public bool DiscreteOverContinous
        {
            get { return _discreteOverContinous; }
            set
            {
                if (_discreteOverContinous != value)
                {
                    _discreteOverContinous = value;
                    OnPropertyChanged(nameof(DiscreteOverContinous));
                    // This setter requests an application restart, like the other restart-requiring
                    // settings.
                    NgpApplication.IsRestartRequired = true;
                    SetDirty();
                }
            }
        }

        /// <summary>
        /// Named by the VariableBrowsable attribute on SavePresetsOnDevice and hidden from the grid
        /// itself; it is a plain flag that raises no notification.
        /// </summary>
        [Browsable(false)]
        public bool SavePresetsOnDeviceVisibility { get; set; }

        /// <summary>
        /// The getter returns the live dictionary, so SetPreset and RemovePreset change it in place
        /// without raising this property's notification.
        /// </summary>
        [Browsable(false)]
        public Dictionary<int, PresetInfo> Presets
        {
            get { return _presets; }
            set
            {
                // A null assignment is ignored and keeps the current dictionary.
                if (value == null) return;
                // The new dictionary is taken only if the counts differ or some current key/value
                // pair is missing from it, judged by KeyValuePair equality on key and PresetInfo.
                // Example: the current {1:A, 2:B} and the new {1:A, 2:C} have equal counts, but
                // Except yields {2:B}, so the new one replaces it. This setter does not call
                // SetDirty.
                if (_presets.Count != value.Count || _presets.Except(value).Any())
                {
                    _presets = value;
                    OnPropertyChanged(PROPERTY_NAME_PRESETS);
                }
            }
        }

        /// <summary>
        /// The application argument is checked for null before the base constructor runs, and the
        /// IsModifiedChanged subscription here starts the save relay below.
        /// </summary>
        internal TelemetryUnit(NgpApplicationUnit ngpApplication, UnitType unitType) : base(GuardBl.ArgumentNotNull(ngpApplication, nameof(ngpApplication)), unitType)
        {
            _id = unitType.Index;

            IsModifiedChanged += isModifiedChanged;
        }

        /// <summary>
        /// Ties the Saved subscription to the modified state. When the unit becomes modified it
        /// subscribes to the application's Saved event, and when it returns to unmodified it
        /// unsubscribes, so an application save reaches OnSaved while this unit has unsaved
        /// changes.
        /// </summary>
        private void isModifiedChanged(object sender, System.EventArgs e)
        {
            if (IsModified)
            {
                NgpApplication.Saved += ngpApplicationUnitSaved;
            }
            else
            {
                NgpApplication.Saved -= ngpApplicationUnitSaved;
            }
        }

        private void ngpApplicationUnitSaved(object sender, System.EventArgs e)
        {
            OnSaved();
        }

        /// <summary>
        /// Builds the offers in a fixed order: the telemetry control filled by
        /// TelemetryOfferFactory, then the patrol state offer, then a TagAndTrackPro offer only
        /// when trackers are configured. For Id 3 the ids are "3", "telemetry:3" and "3".
        /// </summary>
        public override OfferBase[] GetOffers()
        {
            List<OfferBase> serviceOffers = new List<OfferBase>();

            var telemetryOffer = new TelemetryControl(Id.ToString())
            {
                friendly_name = DisplayNameLong
            };
            TelemetryOfferFactory.FillTelemetryControlOffer(telemetryOffer, this);

            // The patrol offer starts in the EnablePatrol state. It uses the application's event
            // channel name with its access point replaced by EventSupplier, and an access point
            // built from the telemetry offer and the application uid.
            var telemetryPatrolOffer = new PtzTourStateControl("telemetry:" + Id.ToString(), EnablePatrol, ObjectName.Parse(NgpApplication.EventChannel).ReplaceAccessPoint("EventSupplier").ToString(), OfferBase.ConstructAccessPoint(telemetryOffer, NgpApplication.GetUid().ToString()));

            serviceOffers.Add(telemetryOffer);
            serviceOffers.Add(telemetryPatrolOffer);

            if (TagTrackTrackers.Count > 0)
            {
                // Reads the telemetry control held by the patrol offer, so it has to come after
                // that offer is built.
                serviceOffers.Add(new TagAndTrackPro(Id.ToString(), telemetryPatrolOffer.telemetryControl));
            }

            return serviceOffers.ToArray();
        }

        /// <summary>
        /// Этот метод спользуется всеми потомками GenericBaseUnit и обновляет каждый тип устройства динамически, на основании JSON-сообщения, полученного в конфигурационном Iop-сообщении. 
        /// </summary>
        public override void UpdateGenericProperties(string jsonData, int childIndex)
        {
            // Without a unit type there are no properties to rebuild, so the JSON is ignored.
            if (BaseUnitType == null) return;

            //парсим свойства
            var deviceProperties = DeviceTypeJsonFactory.ParseProperties(BaseUnitType.Driver, jsonData);

            // Parsing runs before the lock. Inside it, the in-progress flag covers the swap of the
            // property set and the rebuild of the dynamic container. The removal loop copies the
            // matching entries with ToList first, because removing from a dictionary while
            // enumerating it would throw.
            lock (UpdatePropertiesLocker)
            {
                UpdatePropertiesInProgress = true;

                //удаляем все свойства, кроме ancillary
                foreach (var kvp in BaseUnitType.Properties.Where(kvp => !kvp.Value.IsAncillary).ToList())
                    BaseUnitType.Properties.Remove(kvp.Key);

                // добавляем все свойства, которые имеются в сообщении
                foreach (var deviceProperty in deviceProperties)
                    BaseUnitType.AddProperty(deviceProperty);

                // и обновляем DynamicPropertyContainer
                InitializeDynamicPropertyContainer(BaseUnitType);

                UpdatePropertiesInProgress = false;
            }

            //применяем настройки блокирования всех потомков устройства
            var deviceUnit = NgpApplication as DeviceUnit;

            // Only an application that is a DeviceUnit gets its blocking configuration applied
            // again; for any other owner the as-cast yields null and this step is skipped.
            if (deviceUnit != null)
                deviceUnit.ApplyBlockingConfiguration();
        }

        /// <summary>
        /// Stores the preset under the index, replacing any existing entry, after a null or empty
        /// label is turned into "-". For example, a preset with label "" at index 5 is stored with
        /// label "-". The unit is marked dirty, but no Presets notification is raised.
        /// </summary>
        public void SetPreset(int presetIndex, PresetInfo preset)
        {
            preset.label = (preset.label == null || preset.label.Length < 1) ? "-" : preset.label;
            if (Presets.ContainsKey(presetIndex)) Presets[presetIndex] = preset;
            else Presets.Add(presetIndex, preset);
            SetDirty();
        }

        /// <summary>
        /// Marks the unit dirty only if the index was present, so removing a missing preset changes
        /// nothing.
        /// </summary>
        public void RemovePreset(int presetIndex)
        {
            if (Presets.Remove(presetIndex))
                SetDirty();
        }
        /// <summary>
        /// Detaches both handlers before the base disposal runs.
        /// </summary>
        protected override void dispose(bool disposing)
        {
            IsModifiedChanged -= isModifiedChanged;
            NgpApplication.Saved -= ngpApplicationUnitSaved;
            base.dispose(disposing);
        }
    }
}
