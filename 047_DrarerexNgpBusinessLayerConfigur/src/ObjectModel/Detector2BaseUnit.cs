/*
 * Keeps the configuration of one detector unit: its stored settings, the dynamically typed
 * properties and visual-element children built from its detector type, and the trading offers and
 * endpoints for the data streams that type emits. A unit is either built from media, driver and
 * type-name arguments or filled in through LoadFinished. Both paths run customize to resolve the
 * detector type before events, properties or visual-element factories are used. SavingStarted
 * copies the live property values back into the shared settings object under a lock and hands out
 * a version-15 configuration. LoadFinished brings a stored configuration to the latest shape and
 * pushes its values onto the properties. Setters mark the unit dirty and request a restart, and
 * the VMDA switch and licensed features depend on matching the detector type id.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Domain;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using omg.org.CosNaming;
using omg.org.CosTrading;
using System;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using garvito.ngp.Component;
using System.Linq;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using SLicensedFeature = garvito.ru.InfraServer.SLicensedFeature;
using ConfiguratorInterface;


namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// Subclasses hook in through the virtual Customize, which runs only once a detector type has
    /// been resolved; settings storage, offers and endpoints all live here.
    /// </summary>
    public abstract class Detector2BaseUnit : NgpApplicationUnit, IDetectorUnit, IUnit, IDisposable, IPersistent
    {
        #region const
        /// <summary>
        /// Property names passed to OnPropertyChanged by the matching setters below.
        /// </summary>
        public const string PROPERTY_NAME_DRIVER_NAME = "DriverName";
        public const string PROPERTY_NAME_SOURCE = "Source";
        public const string PROPERTY_NAME_DATA_SUPPLIER = "DataSupplier";
        public const string PROPERTY_NAME_PERIOD = "Period";
        public const string PROPERTY_NAME_KEY_FRAMES_ONLY = "KeyFramesOnly";

        /// <summary>
        /// Used by applyDynamicParams: for detector "SceneDescription" and an element named "Zone"
        /// with uid "ve1", the group becomes "VideoAnalytics.SceneDescription" and the parameter
        /// name "VisualElement.Zone:ve1".
        /// </summary>
        public const string VISUAL_ELEMENT_GROUP_FORMAT = "VideoAnalytics.{0}";
        public const string VISUAL_ELEMENT_BASE_NAME_FORMAT = "VisualElement.{0}:{1}";

        public const string DETECTOR_NAME_MOTION_DETECTOR = "MotionDetection";
        public const string DETECTOR_NAME_FACE_DETECTOR = "TvaFaceDetector";
        public const string DETECTOR_NAME_FACE_DETECTOR_VISION_LABS = "VLFaceDetector";

        /// <summary>
        /// Name of the private parameter that carries Guid through save and load.
        /// </summary>
        internal const string DETECTOR_GUID = "Guid";

        /// <summary>
        /// Set by customize, either from the detector type's events or to an empty array when the
        /// type lookup fails, and read by MakeOffers, IsTrackerDetector and IsMaskDetector.
        /// </summary>
        private Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.EventConfig[] _events;
        #endregion

        #region field

        /// <summary>
        /// Used only by ShouldWriteVmdaData to reserve or release license features.
        /// </summary>
        private readonly ILicenseRestrictionCheckerInternal _licenseRestrictionChecker;
        /// <summary>
        /// Used by ShouldWriteVmdaData to look for other application offers on the same data
        /// supplier.
        /// </summary>
        private readonly TradingHelper _trading;
        /// <summary>
        /// Set from the constructor arguments for a loaded unit and left false for a new one.
        /// </summary>
        private bool _shouldWriteMaskData;
        private bool _shouldWriteVmdaData;
        private bool _showDecimationProperties;
        /// <summary>
        /// Upper bound of the Period range, and the value Period reports while the stored period is
        /// zero.
        /// </summary>
        private const double _maxFramerateValue = 100;

        protected ILicenseRestrictionCheckerInternal LicenseRestrictionChecker
        {
            get { return _licenseRestrictionChecker; }
        }

        protected TradingHelper TradingHelper { get { return _trading; } }
        #endregion

        /// <summary>
        /// Property names given the ANN filter category for SceneDescription detectors; they are
        /// matched against the property Name, not its localization key.
        /// </summary>
        public readonly string[] PROPERTY_ANNFILTER_SETTINGS = {
                                                                    "ANNFilterForMovingObjects",
                                                                    "ANNFilterForUnattendedObjects",
                                                                    "SceneDescription/ApplyANNFilter",
                                                                    "SceneDescription/ANNHardwareForMovingObjects",
                                                                    "SceneDescription/ANNHardwareForUnattendedObjects"
                                                                };


        #region ctor
        /// <summary>
        /// Field initializers run before the base constructor, so _data and a fresh random _guid
        /// exist before either constructor body runs; data2Detectors replaces _guid with the saved
        /// one when the stored settings carry it.
        /// </summary>
        private DetectorServiceConfigSettingsLatest _data = new DetectorServiceConfigSettingsLatest();
        private string _guid = System.Guid.NewGuid().ToString();
        /// <summary>
        /// Held by SavingStarted while it writes the properties into _data.
        /// </summary>
        private readonly object _lockThis = new object();

        /// <summary>
        /// Constructor for an existing unit: the write flags come from the caller, and the other
        /// settings come from whatever Load leaves in _data.
        /// </summary>
        protected Detector2BaseUnit(GuiClient.AdminClientHelper adminHelper,
                                    string accessPoint,
                                    
                                    ILicenseRestrictionCheckerInternal licenseCheckerInternal,
                                    TradingHelper trading,
                                    bool shouldWriteVmdaData,
                                    bool shouldWriteMaskData)
            : base(false, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            _shouldWriteVmdaData = shouldWriteVmdaData;
            _shouldWriteMaskData = shouldWriteMaskData;
            _trading = trading;
            _licenseRestrictionChecker = licenseCheckerInternal;
            // Subscribed before Load, so visual elements added while loading also reach SetDirty.
            VisualElements.CollectionChanged += visualElementsCollectionChanged;
            
            Load();
            // The data supplier starts out equal to the stored source; it can be changed on its
            // own afterwards.
            _dataSupplier = _data.Source;
        }

        /// <summary>
        /// Constructor for a new unit; the base is told true where the loading constructor passes
        /// false.
        /// </summary>
        protected Detector2BaseUnit(string mediaOrigin, string mediaSource, string accessPoint, string driverName, Version driverVersion,
                                    string typeName, string eventChannel, GuiClient.AdminClientHelper adminHelper,
                                    ILicenseRestrictionCheckerInternal licenseCheckerInternal, TradingHelper trading, string parentsSource)
            : base(true, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            _trading = trading;
            _licenseRestrictionChecker = licenseCheckerInternal;
            VisualElements.CollectionChanged += visualElementsCollectionChanged;

            // A new detector: the settings a loaded one reads from its config come from the arguments; customize
            // needs the driver, version and detector name to find the type, and autoCreateVisualElements its factories.
            _data.MediaOrigin = NamesConverter.Unqualify(mediaOrigin);
            _data.Source = NamesConverter.Unqualify(mediaSource);
            _data.Module = driverName;
            _data.Version = driverVersion.ToString();
            _data.Name = typeName;
            _data.EventChannel = NamesConverter.Unqualify(eventChannel);
            _data.AdditionalSource = parentsSource;
            _dataSupplier = _data.Source;
            customize();
            autoCreateVisualElements();
            // Placed after customize because the check reads DetectorType, which stays null until
            // the type lookup succeeds.
            SetDecimationPropertiesVisibility();
        }

        /// <summary>
        /// Only ever turns the flag on. Example: a CoreDetector whose type has Normal input shows
        /// the decimation properties; if DetectorType is null, the null-conditional yields null,
        /// the comparison is false and the flag keeps its value.
        /// </summary>
        private void SetDecimationPropertiesVisibility()
        {
            // показывать пропертя decimation только для детекторов типа Input
            if ((DriverName == "CoreDetector" || DriverName == "LprDetector") && DetectorType?.Input == DetectorType.InputType.Normal)
            {
                ShowDecimationProperties = true;
            }
        }

        /// <summary>
        /// Any add or remove of a visual element counts as an unsaved change.
        /// </summary>
        private void visualElementsCollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            SetDirty();
        }

        /// <summary>
        /// Returns a latest-format config unchanged, converts a v14 config through ToLatest, and
        /// returns null for any other type.
        /// </summary>
        private DetectorServiceConfigurationLatest toLatestConfig(BoostConfig data)
        {
            var dataLatest = data as DetectorServiceConfigurationLatest;

            if (dataLatest == null && data is DetectorServiceConfiguration_v14)
            {
                return ((DetectorServiceConfiguration_v14)data).ToLatest();
            }

            return dataLatest;
        }

        /// <summary>
        /// Detaches the handler before the base class disposes the children.
        /// </summary>
        protected override void dispose(bool disposing)
        {
            VisualElements.CollectionChanged -= visualElementsCollectionChanged;
            base.dispose(disposing);
        }

        /// <summary>
        /// Sends live parameter values only for an enabled unit; a disabled one returns without
        /// sending anything.
        /// </summary>
        protected override void applyDynamicParams()
        {
            if (!Enabled)
            {
                return;
            }

            var properties = new List<_Property>();

            // Detector parameters go under the detector name as their group.
            ExtractParams(DetectorName, _data.Params, ref properties);

            // Each visual element parameter is renamed with the element's name and uid, so
            // parameters of elements that share a name stay distinct within the group.
            foreach (var pair in _data.VisualElements)
            {
                var group = string.Format(VISUAL_ELEMENT_GROUP_FORMAT,
                                          DetectorName);

                var prefixedParams = new DetectorParams(
                    string.Format(VISUAL_ELEMENT_BASE_NAME_FORMAT, pair.Value.Name, pair.Uid),
                    pair.Value.Type,
                    pair.Value.Value,
                    pair.Value.IsGeneric);

                ExtractParam(group, prefixedParams, ref properties);
            }
            SendToConfigurable(properties.ToArray(), false);
        }

        /// <summary>
        /// Adds category attributes on top of what the base returns, keyed by localization key; a
        /// property that already has an entry is never touched again.
        /// </summary>
        protected override IDictionary<string, IEnumerable<Attribute>> GetAdditionalAttributes(UnitType unitType)
        {
            var additinalAttributes = base.GetAdditionalAttributes(unitType);
            IList<Attribute> attrsAdvanced = new List<Attribute> { new LocalizedCategoryAttribute("Detector2BaseUnit_Category_Advanced") };

            // Where is evaluated lazily, so keys added earlier in this loop are seen by the
            // filter, and two properties that share a localization key do not cause a duplicate
            // Add.
            foreach (var property in unitType.Properties.Values.Where(p => !additinalAttributes.ContainsKey(p.LocalizationKey)))
            {
                // Case-insensitive test: a key containing "(advanced)" in any casing is put in the
                // Advanced category.
                if (property.LocalizationKey.ToLower().Contains("(Advanced)".ToLower()))
                {
                    additinalAttributes.Add(property.LocalizationKey, attrsAdvanced);
                }
            }

            IList<Attribute> attrsAnnFilter = new List<Attribute> { new LocalizedCategoryAttribute("Detector2BaseUnit_Category_ANNFilter") };

            // Runs after the Advanced pass and skips keys it assigned, so Advanced wins over ANN
            // filter for a property that qualifies for both.
            foreach (var property in unitType.Properties.Values.Where(p => !additinalAttributes.ContainsKey(p.LocalizationKey)))
            {
                if (_data.Name == "SceneDescription" && PROPERTY_ANNFILTER_SETTINGS.Contains(property.Name))
                {
                    additinalAttributes.Add(property.LocalizationKey, attrsAnnFilter);
                }
            }            

            return additinalAttributes;
        }

        protected virtual string parentDetector()
        {
            return null;
        }

        /// <summary>
        /// Builds the offers from the current events and supplier each time it is called;
        /// _objectName names the publishing object.
        /// </summary>
        protected override IEnumerable<SOffer> getOffers()
        {
            return OfferBase.ConvertToOffers(MakeOffers(), _objectName);
        }

        /// <summary>
        /// Adds one ApplicationDataSource offer per kind of stream found among Events, all on the
        /// data supplier without its qualification and all pointing at "{uid}/EventSupplier".
        /// </summary>
        private OfferBase[] MakeOffers()
        {
            var ds = NamesConverter.Unqualify(DataSupplier);
            var guid = GetUid();
            var offers = new List<OfferBase>();

            // Sets the magic field according to detector and driver: 0 for NeuroTracker, a MODC
            // fourcc for MotionDetection on CoreDetector, and a FREE fourcc for everything else
            // except SceneDescription on SituationDetector, which keeps the offer's own default.
            if (Array.Exists(Events, eventConfig => eventConfig.Name == "TargetList"))
            {
                var offer = new Offers.ApplicationDataSource("vmda", ds, "application/vmda", string.Format("{0}/EventSupplier", GetUid()));

                if (DetectorName == "NeuroTracker")
                {
                    offer.magic = 0;
                }
                else if (DetectorName == DETECTOR_NAME_MOTION_DETECTOR && DriverName == "CoreDetector")
                {
                    offer.magic = garvito.ngp.Common.Utils.MakeFourcc('M', 'O', 'D', 'C');
                }
                else if (DetectorName != "SceneDescription" || DriverName != "SituationDetector")
                {
                    offer.magic = garvito.ngp.Common.Utils.MakeFourcc('F', 'R', 'E', 'E');
                }

                offers.Add(offer);
            }

            // The match is a substring test, so an event named "DepthMask" also produces this mask
            // offer in addition to the depthMask offer below.
            if (Array.Exists(Events, eventConfig => eventConfig.Name.ToLower().Contains("mask")))
            {
                offers.Add(new Offers.ApplicationDataSource("mask", ds, "application/mask", string.Format("{0}/EventSupplier", GetUid())));
            }

            if (Array.Exists(Events, eventConfig => eventConfig.Name == "HumanBoneTargetList"))
            {
                offers.Add(new Offers.ApplicationDataSource("humanBone", ds, "application/humanBone", string.Format("{0}/EventSupplier", GetUid())));
            }

            if (Array.Exists(Events, eventConfig => eventConfig.Name == "TemperatureMatrix"))
            {
                offers.Add(new Offers.ApplicationDataSource("temperatureMatrix", ds, "application/temperatureMatrix", string.Format("{0}/EventSupplier", GetUid())));
            }

            if (Array.Exists(Events, eventConfig => eventConfig.Name == "DepthMask"))
            {
                offers.Add(new Offers.ApplicationDataSource("depthMask", ds, "application/depthMask", string.Format("{0}/EventSupplier", GetUid())));
            }

            return offers.ToArray();
        }

        /// <summary>
        /// Resolves the detector type from driver name, version and detector name, then builds
        /// events, visual-element factories, media type and dynamic properties from it. It returns
        /// at once when the dynamic properties already exist, so calling it from both the
        /// constructor and LoadFinished does the work once.
        /// </summary>
        private void customize()
        {
            if (IsDynamicPropertiesInitialized)
            {
                return;
            }

            DetectorType unitType = null;

            try
            {
                // The assignment stores the type in BaseUnitType, which DetectorType reads, and
                // keeps a typed local for Customize.
                unitType = (DetectorType)(BaseUnitType = RepositoryManager.Get().UnitTypeRegistry.GetDetectorType(DriverName, DriverVersion, DetectorName));
            }
            catch (NotFoundException ex)
            {
                // Both failures leave _events as an empty array so later event checks find
                // nothing, and the remaining setup, including the dynamic properties, is skipped.
                _events = new EventConfig[0];
                Log.Error(ex, "DetectorUnit customize.");
                return;
            }
            catch (Exception ex)
            {
                _events = new EventConfig[0];
                Log.Error(ex, "RepositoryManager.Get().UnitTypeRegistry.GetDetectorType(DriverName, DriverVersion, DetectorName);");
                return;
            }
            

            GuardBl.ArgumentNotNull(BaseUnitType, "BaseUnitType");
            GuardBl.ArgumentNotNull(DetectorType, "DetectorType");

            
            // A failure here is only logged; the unit keeps going without the supported
            // visual-element types, so autoCreateVisualElements has no factories to use.
            try
            {
                ((UnitCollection<IVisualElement>)VisualElements).SupportedTypes = DetectorBaseUnit.GetVisualElementFactories(this, DetectorType);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "((UnitCollection<IVisualElement>)VisualElements).SupportedTypes = DetectorBaseUnit.GetVisualElementFactories(this, DetectorType);");
            }

            GuardBl.ArgumentNotNull(DetectorType.Events, "DetectorType.Events");
            
            var events = new List<EventConfig>();

            // Each event of the type becomes an EventConfig with its id, type and localized
            // display name.
            foreach (var eventInfo in DetectorType.Events)
            {
                var eventConfig = new EventConfig();
                eventConfig.Name = eventInfo.EventId;
                eventConfig.Type = eventInfo.EventType;
                eventConfig.LocalizedName = DetectorType.GetLocalization(eventInfo.LocalizationKey);
                events.Add(eventConfig);
            }
            _events = events.ToArray();

            // A read-only string "input" property with a default fixes the media type the detector
            // consumes.
            UnitProperty input = DetectorType.FindProperty("input");

            if (input != null && input.IsReadOnly && input.HasDefaultValue && input.PropertyType == typeof(string))
            {
                _data.MediaType = input.DefaultValue as string;
            }

            // Customize runs before the dynamic property container is initialized from the same
            // type.
            if (unitType != null)
            {
                Customize(unitType);
                InitializeDynamicPropertyContainer(unitType);
            }
        }

        /// <summary>
        /// Per-type hook for subclasses; it does nothing here and runs only when the type lookup
        /// succeeded.
        /// </summary>
        protected virtual void Customize(DetectorType unitType)
        {

        }

        /// <summary>
        /// Writes the live state into _data for saving: the Guid as the only private parameter,
        /// every browsable dynamic property as a detector parameter, and the visual-element config
        /// derived from those parameters.
        /// </summary>
        private void detectors2Data()
        {
            _data.PrivateParams = new[] { new DetectorParams(DETECTOR_GUID, DetectorParams.ConvertToEnum(typeof(string)), Guid) };

            var detParams = new List<DetectorParams>(DynamicPropertiesSerializeHelper.GetDetectorParams(this, System.ComponentModel.BrowsableAttribute.Yes));
            _data.Params = detParams.ToArray();

            _data.VisualElements = DetectorBaseUnit.GetVisualElementConfig(this, detParams).ToArray();
        }

        /// <summary>
        /// Applies loaded settings to the live unit: each stored parameter is set on the dynamic
        /// property of the same name, visual elements are configured, the saved Guid replaces the
        /// random one, and decimation visibility is rechecked now that the driver and type are
        /// known.
        /// </summary>
        private void data2Detectors()
        {
            if (_data.Params != null)
            {
                var propertyDescriptorCollection = DynamicPropertiesTypeDescription.GetDynamicProperties(this);

                foreach (var dp in _data.Params)
                {
                    DynamicPropertiesSerializeHelper.SetValue(this, SafeTypeDescriptor.Find(propertyDescriptorCollection, dp.Name), dp);
                }
            }

            if (_data.VisualElements!= null)
            {
                DetectorBaseUnit.ConfigureVisualElements(this, _data.visual_elements);
            }

            // Without a saved Guid parameter the unit keeps the Guid it was created with.
            var dpGuid = Array.Find(_data.PrivateParams, p => p.Name == DETECTOR_GUID);

            if (dpGuid != null)
            {
                _guid = dpGuid.Value;
            }

            SetDecimationPropertiesVisibility();
        }

        /// <summary>
        /// Named by VariableBrowsable on ShouldWriteVmdaData: the VMDA switch is shown only for
        /// types with a TargetList or HumanBoneTargetList event.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsTrackerDetector
        {
            get { return Events.Any(ec => ec.Name == "TargetList") || Events.Any(ec => ec.Name == "HumanBoneTargetList"); }
        }

        /// <summary>
        /// Named by VariableBrowsable on ShouldWriteMaskData; true when any event name contains
        /// "mask" in any casing.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsMaskDetector
        {
            get { return Events.Count(ev => ev.Name.ToLower().Contains("mask")) > 0; }
        }

        /// <summary>
        /// Shown only when IsMaskDetector is true; a change raises PropertyChanged only when the
        /// value differs.
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("DetectorEngineUnit_ShouldWriteMaskData")]
        [LocalizedDescription("DetectorEngineUnit_ShouldWriteMaskDataDescription")]
        [VariableBrowsableAttribute("IsMaskDetector")]
        public bool ShouldWriteMaskData
        {
            get { return _shouldWriteMaskData; }
            set
            {
                if (value != _shouldWriteMaskData)
                {
                    _shouldWriteMaskData = value;
                    OnPropertyChanged("ShouldWriteMaskData");
                }
            }
        }

        /// <summary>
        /// The new value is kept only if the license check for this detector kind allows it;
        /// otherwise the old value stays and no change is raised.
        /// </summary>
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("DetectorEngineUnit_ShouldWriteVmdaData")]
        [LocalizedDescription("DetectorEngineUnit_ShouldWriteVmdaDataDescription")]
        [VariableBrowsableAttribute("IsTrackerDetector")]
        public bool ShouldWriteVmdaData
        {
            get { return _shouldWriteVmdaData; }
            set
            {
                if (value != _shouldWriteVmdaData)
                {
                    bool flag = true;

                    // The SceneDescription test runs first, so an id containing both names follows
                    // the SceneDescription path. Switching on asks for one VmdaChannelBinding unit
                    // and switching off passes -1 to give it back.
                    if (DetectorType.Id.ToLower().Contains("SceneDescription".ToLower()))
                    {
                        if (value)
                        {
                            flag = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "VmdaChannelBinding", 1);

                        }

                        else
                        {
                            flag = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "VmdaChannelBinding", -1);
                        }
                    }
                    else if (DetectorType.Id.ToLower().Contains(DETECTOR_NAME_MOTION_DETECTOR.ToLower()))
                    {
                        // For motion detection, the light feature is charged only when no other
                        // unit publishes an ApplicationDataSource offer on this data supplier;
                        // offers whose access point contains this unit's uid are excluded so the
                        // unit does not count itself.
                        var offers = _trading.GetApplicationOffersByPredicate(ThOfferType.Make("ApplicationDataSource"), delegate (Offer offer)
                        {
                            var dataSupplier = Trading.GetPropertyValueAs<string>(offer, "data_supplier", false);
                            return offer.GetDataSupplier().Contains(DataSupplier) && !offer.GetAccessPoint().Contains(GetUid());
                        });

                        if (offers.Length == 0)
                        {
                            if (value)
                            {
                                flag = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "VmdaChannelBindingLight", 1);

                            }

                            else
                            {
                                flag = LicenseRestrictionChecker.CheckFeatureRestrictionExSafe(GetUid(), "VmdaChannelBindingLight", -1);
                            }
                        }
                    }

                    // For detector types matching neither branch, flag stays true and the change
                    // is always accepted.
                    if (flag)
                    {
                        _shouldWriteVmdaData = value;
                        OnPropertyChanged("ShouldWriteVmdaData");
                    }
                }

            }
        }
        #endregion

        #region public properties
        /// <summary>
        /// Stored in _data.Module; the private setter notifies only on an actual change.
        /// </summary>
        [Browsable(false)]
        public string DriverName
        {
            get { return _data.Module; }
            private set
            {
                if (_data.Module != value)
                {
                    _data.Module = value;
                    OnPropertyChanged(PROPERTY_NAME_DRIVER_NAME);
                }
            }
        }

        /// <summary>
        /// Parsed from the stored string on each read; an empty or null version gives new
        /// Version(), which is 0.0.
        /// </summary>
        [Browsable(false)]
        public Version DriverVersion
        {
            get { return string.IsNullOrEmpty(_data.Version) ? new Version() : new Version(_data.Version); }
        }

        [Browsable(false)]
        public string DetectorName
        {
            get { return _data.Name; }
        }

        /// <summary>
        /// A cast of BaseUnitType, so it stays null until customize resolves the type.
        /// </summary>
        [Browsable(false)]
        public DetectorType DetectorType
        {
            get { return (DetectorType)BaseUnitType; }
        }

        /// <summary>
        /// Stored unqualified and returned qualified; a real change marks the unit dirty and
        /// requires a restart.
        /// </summary>
        [Browsable(false)]
        public string Source
        {
            get { return NamesConverter.Qualify(_data.Source); }
            set
            {
                value = NamesConverter.Unqualify(value);

                if (_data.Source != value)
                {
                    _data.Source = value;
                    OnPropertyChanged(PROPERTY_NAME_SOURCE);
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        /// <summary>
        /// Kept as given, unlike Source; MakeOffers and ShouldWriteVmdaData use it to tie offers to
        /// a supplier.
        /// </summary>
        [Browsable(false)]
        public string DataSupplier
        {
            get { return _dataSupplier; } 
            set
            {
                if (_dataSupplier != value)
                {
                    _dataSupplier = value;
                    OnPropertyChanged(PROPERTY_NAME_DATA_SUPPLIER);
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        /// <summary>
        /// Both constructors overwrite this initial value with the source.
        /// </summary>
        private string _dataSupplier = "-";

        [Browsable(false)]
        public bool ShowDecimationProperties
        {
            get { return _showDecimationProperties; }
            set
            {
                _showDecimationProperties = value;
            }
        }

        /// <summary>
        /// The Period property is shown only when the detector type declares a "defaultPeriod"
        /// property.
        /// </summary>
        [Browsable(false)]
        public bool ShowPeriodProperty
        {
            get { return DetectorType?.FindProperty("defaultPeriod") != null; }
        }


        /// <summary>
        /// Shown only for decimation-capable detectors; a real change marks the unit dirty and
        /// requires a restart.
        /// </summary>
        [LocalizedDisplayName("DetectorEngineUnit_KeyFrameQoS")]
        [LocalizedDescription("DetectorEngineUnit_KeyFrameQoSDescription")]
        [VariableBrowsableAttribute("ShowDecimationProperties")]
        public bool KeyFramesOnly
        {
            get { return _data.KeyframesOnly; }
            set
            {
                if (_data.KeyframesOnly != value)
                {
                    _data.KeyframesOnly = value;
                    OnPropertyChanged(PROPERTY_NAME_KEY_FRAMES_ONLY);
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        
        /// <summary>
        /// Shown as a rate between 0.016 and 100 but stored as an integer: 1000 divided by the
        /// shown value, floored.
        /// </summary>
        [System.ComponentModel.DefaultValue(_maxFramerateValue)]
        [LocalizedDisplayName("DetectorEngineUnit_Period")]
        [LocalizedDescription("DetectorEngineUnit_PeriodDescription")]
        [ValueRange(0.016, _maxFramerateValue)]
        [VariableBrowsableAttribute("ShowPeriodProperty")]
        public double Period
        {
            get
            {
                var period = 0.0;

                // A stored zero reads as the maximum, 100.
                if (_data.Period == 0)
                {
                    period = _maxFramerateValue;
                }
                else
                {
                    // Example: stored 40 reads as 25; stored 400 gives 2.5, which Math.Round takes
                    // to 2 by rounding half to even; stored 3000 gives 0.333, since values of 1 or
                    // less keep three decimals.
                    period = 1000d / _data.Period;
                    period = period > 1 ? Math.Round(period) : Math.Round(period, 3);
                }

                return period;
            }
            set
            {
                // Example: 25 stores 40 and reads back as 25, while 30 stores 33 and reads back as
                // 30 after rounding; 0.016 stores 62500. The dirty and restart flags are set only
                // when the stored integer changes.
                var period = (int)Math.Floor(1000.0 / value);

                if (_data.Period != period)
                {
                    _data.Period = period;
                    OnPropertyChanged(PROPERTY_NAME_PERIOD);
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        /// <summary>
        /// Overridden only to attach the category, display name and description attributes; the
        /// value itself lives in the base.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("DetectorUnit_DisplayName")]
        [LocalizedDescription("DetectorUnit_DisplayNameDescription")]
        public override string DisplayName
        {
            get { return base.DisplayName; }
            set { base.DisplayName = value; }
        }

        /// <summary>
        /// Hidden from the property grid; storage stays in the base.
        /// </summary>
        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return base.DisplayNameShort; }
            set { base.DisplayNameShort = value; }
        }

        /// <summary>
        /// Overridden only to attach attributes; applyDynamicParams sends nothing while this is
        /// false.
        /// </summary>
        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("DetectorUnit_Enabled")]
        [LocalizedDescription("DetectorUnit_EnabledDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        [Browsable(false)]
        public Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.EventConfig[] Events
        {
            get { return _events; }
        }
        #endregion

        #region base overridden
        /// <summary>
        /// Example: driver "CoreDetector", version "1.2" and detector "MotionDetection" give
        /// "CoreDetector.v1.2/MotionDetection".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.v{1}/{2}", DriverName, DriverVersion, DetectorName);
        }

        protected override string GetEventChannel()
        {
            return NamesConverter.Qualify(_data.EventChannel);
        }

        /// <summary>
        /// Always reports the fixed ratio 1/32, whatever the detector type.
        /// </summary>
        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            num = 1;
            den = 32;
        }

        /// <summary>
        /// The unit depends on its media source and its event channel, both given as CosNaming
        /// names after their access point is replaced.
        /// </summary>
        protected override NameComponent[][] getDependencies()
        {
            return new[]
                    {
                        ObjectName.Parse(Source).ReplaceAccessPoint(string.Empty).ToCosName(),
                        ObjectName.Parse(GetEventChannel()).ReplaceAccessPoint(string.Empty).ToCosName()
                    };
        }

        /// <summary>
        /// Matching is a case-insensitive substring test on the type id, tried in the order listed,
        /// so the first name contained in the id decides which single feature is requested; an id
        /// matching none requests no feature.
        /// </summary>
        protected override SLicensedFeature[] getLicensedFeatures()
        {
            if (DetectorType.Id.ToLower().Contains("SmokeDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("SmokeDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("FireDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("FireDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("SceneDescription".ToLower()))
            {
                return new[] { new SLicensedFeature("ObjectTracker", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("PeopleCounter".ToLower()))
            {
                return new[] { new SLicensedFeature("PeopleCounter", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("QueueDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("QueueDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("NeuroCounter".ToLower()))
            {
                return new[] { new SLicensedFeature("NeuralCounter", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("NeuroTracker".ToLower()))
            {
                return new[] { new SLicensedFeature("NeuralTracker", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("WaterLevelDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("WaterLevelDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("PoseDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("PoseDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("FaceEvasionDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("MedicalMaskDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("FaceTemperatureDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("FaceTemperatureDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("SelfMaskSegmentDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("PPEDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains(DETECTOR_NAME_FACE_DETECTOR_VISION_LABS.ToLower()))
            {
                return new[] { new SLicensedFeature("FaceDetectorVisionLabs", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("VLPpeDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("PPEDetectorVisionLabs", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("ObjectPresenceDetector".ToLower()))
            {
                return new[] { new SLicensedFeature("ObjectPresenceDetector", 1) };
            }
            if (DetectorType.Id.ToLower().Contains("VehicleDetector_Roadar".ToLower()))
            {
                return new[] { new SLicensedFeature("VehicleRecognitionRR", 1) };
            }

            return new SLicensedFeature[0];
        }

        /// <summary>
        /// Under the lock, stamps version "15" on the settings and fills them from the live
        /// properties. It then hands the caller a new latest-format configuration built from those
        /// settings, also marked "15".
        /// </summary>
        internal override void SavingStarted(ref BoostConfig data)
        {
            lock (_lockThis)
            {
                _data.configVersion = "15";
                detectors2Data();
            }

            data = new DetectorServiceConfigurationLatest(_data)
            {
                version = "15"
            };
        }

        /// <summary>
        /// Once the settings are saved, the pending restart request is cleared.
        /// </summary>
        internal override void SaveFinished()
        {
            IsRestartRequired = false;
        }

        /// <summary>
        /// A null config starts from empty settings; otherwise the config is brought to the latest
        /// format and its detector settings replace _data.
        /// </summary>
        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            _data = data == null ? new DetectorServiceConfigSettingsLatest() : toLatestConfig(data).DetectorBaseCfg;

            // Runs before customize so that the type lookup uses the rewritten module and name.
            correctLoadedOldConfig();

            // The order matters: customize builds the dynamic properties that data2Detectors then
            // fills from the loaded parameters.
            customize();
            data2Detectors();
            IsRestartRequired = false;
        }

        /// <summary>
        /// Rewrites the module "IntelliVisionLprDetector" to "LprDetector_IntelliVision" and sets
        /// the detector name to the same value.
        /// </summary>
        private void correctLoadedOldConfig()
        {
            if (_data.Module == "IntelliVisionLprDetector")
            {
                _data.Module = "LprDetector_IntelliVision";
                _data.Name = "LprDetector_IntelliVision";
            }
        }

        #endregion

        #region unit children
        /// <summary>
        /// Children of the unit; changes to this collection mark the unit dirty through the handler
        /// attached in the constructors.
        /// </summary>
        [Browsable(false)]
        public IUnitCollection<IVisualElement> VisualElements
        {
            get { return Children.GetUnitCollection<IVisualElement>(); }
        }

        /// <summary>
        /// Identifier saved as a private parameter: random for a new unit and restored from the
        /// settings for a loaded one.
        /// </summary>
        [Browsable(false)]
        public string Guid
        {
            get { return _guid; }
        }

        /// <summary>
        /// Creates the minimum number of elements each supported factory requires, resets base-unit
        /// elements to their defaults and adds each one keyed by its uid. It relies on
        /// SupportedTypes having been set by customize.
        /// </summary>
        private void autoCreateVisualElements()
        {
            var unitFactories = VisualElements.SupportedTypes;

            foreach (var factory in unitFactories)
            {
                for (int i = 0; i < factory.MinimumCount; i++)
                {
                    var unit = (IVisualElement)factory.CreateInstance();

                    var element = unit as VisualElementBaseUnit;

                    if (element != null)
                    {
                        element.SetToDefault();
                    }

                    VisualElements.Add(unit.GetUid(), unit);
                }
            }
        }

        /// <summary>
        /// Builds at most one endpoint per stream kind, in the order mask, VMDA, human bone,
        /// temperature matrix and depth mask, each from the qualified access point of the first
        /// matching ApplicationDataSource offer.
        /// </summary>
        public TypedEndpoint[] GetEndpoints()
        {
            var eps = new List<TypedEndpoint>();

            var metaOffers = getOffers();

            // Pairs each matching offer with every one of its properties, so the next query can
            // pick out the access point property.
            var maskOffers =
                from offerInfo in metaOffers
                where offerInfo.Name == "ApplicationDataSource" &&
                offerInfo.Properties.Any(p => p.name == "mimetype" && (p.value.Value as string).ToLower().Contains("mask"))
                from prop in offerInfo.Properties
                select new { offerInfo, prop };

            var accessPoints4MasksProps =
                from a in maskOffers
                where a.prop.name == OffersPropertyNames.PropertyName.ACCESS_POINT
                select a.prop.value.Value as string;

            if (accessPoints4MasksProps.Any())
            {
                eps.Add(new TypedEndpoint(AppDataType.Mask, NamesConverter.Qualify(accessPoints4MasksProps.First())));
            }

            // The VMDA endpoint comes from any offer whose mimetype does not contain "mask", so it
            // can also be taken from a humanBone or temperatureMatrix offer.
            var vmdaOffers =
                from offerInfo in metaOffers
                where offerInfo.Name == "ApplicationDataSource" &&
                offerInfo.Properties.Any(p => p.name == "mimetype" && !(p.value.Value as string).ToLower().Contains("mask"))
                from prop in offerInfo.Properties
                select new { offerInfo, prop };

            var accessPoints4VmdaProps =
                from a in vmdaOffers
                where a.prop.name == OffersPropertyNames.PropertyName.ACCESS_POINT
                select a.prop.value.Value as string;

            if (accessPoints4VmdaProps.Any())
            {
                eps.Add(new TypedEndpoint(AppDataType.Vmda, NamesConverter.Qualify(accessPoints4VmdaProps.First())));
            }

            // The mimetype is lowercased before the test, so "application/humanBone" matches
            // "humanbone".
            var humanBoneOffers =
                from offerInfo in metaOffers
                where offerInfo.Name == "ApplicationDataSource" &&
                offerInfo.Properties.Any(p => p.name == "mimetype" && (p.value.Value as string).ToLower().Contains("humanbone"))
                from prop in offerInfo.Properties
                select new { offerInfo, prop };

            var accessPoints4HumanBoneProps =
                from a in humanBoneOffers
                where a.prop.name == OffersPropertyNames.PropertyName.ACCESS_POINT
                select a.prop.value.Value as string;

            if (accessPoints4HumanBoneProps.Any())
            {
                eps.Add(new TypedEndpoint(AppDataType.HumanBone, NamesConverter.Qualify(accessPoints4HumanBoneProps.First())));
            }

            var temperatureMatrixOffers =
                from offerInfo in metaOffers
                where offerInfo.Name == "ApplicationDataSource" &&
                offerInfo.Properties.Any(p => p.name == "mimetype" && (p.value.Value as string).ToLower().Contains("temperaturematrix"))
                from prop in offerInfo.Properties
                select new { offerInfo, prop };

            var accessPoints4TemperatureMatrixProps =
                from a in temperatureMatrixOffers
                where a.prop.name == OffersPropertyNames.PropertyName.ACCESS_POINT
                select a.prop.value.Value as string;

            if (accessPoints4TemperatureMatrixProps.Any())
            {
                eps.Add(new TypedEndpoint(AppDataType.TemperatureMatrix, NamesConverter.Qualify(accessPoints4TemperatureMatrixProps.First())));
            }

            // A depthMask offer also matches the mask query above, since its mimetype contains
            // "mask".
            var depthMaskOffers =
                from offerInfo in metaOffers
                where offerInfo.Name == "ApplicationDataSource" &&
                offerInfo.Properties.Any(p => p.name == "mimetype" && (p.value.Value as string).ToLower().Contains("depthmask"))
                from prop in offerInfo.Properties
                select new { offerInfo, prop };

            var accessPoints4DepthMaskProps =
                from a in depthMaskOffers
                where a.prop.name == OffersPropertyNames.PropertyName.ACCESS_POINT
                select a.prop.value.Value as string;

            if (accessPoints4DepthMaskProps.Any())
            {
                eps.Add(new TypedEndpoint(AppDataType.DepthMask, NamesConverter.Qualify(accessPoints4DepthMaskProps.First())));
            }

            return eps.ToArray();
        }

        #endregion
    }
}
