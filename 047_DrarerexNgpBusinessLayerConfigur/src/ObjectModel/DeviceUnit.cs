/*
 * Models one configured IP device in the admin object model. It keeps the device's stored
 * configuration record in _data and builds child units from a DeviceType: video channels,
 * microphones, telemetry, I/O devices, speakers, text event sources, embedded storages and device
 * nodes. Loading goes through LoadFinished or UpdateParams, which convert the stored record to the
 * latest layout, resolve the device type, create children in initialize and copy stored values
 * onto them in data2Device. Saving goes the other way in SavingStarted: device2Data rebuilds _data
 * from the children, and generic devices also push their dynamic parameters to the running
 * component. Links, memberships and default archives live in dictionaries beside _data and are
 * published as meta offers, while BlockingConfiguration and the repository match status decide
 * which child properties are forced read-only.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using ConfiguratorInterface;
using GuiClient;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using omg.org.CORBA;
using omg.org.CosTrading;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using garvito.ru.Equipment.Observer_package;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using EStartupType = garvito.ru.InfraServer._New.EStartupType;
using SLicensedFeature = garvito.ru.InfraServer.SLicensedFeature;
using Component = garvito.ngp.Component;

#endregion

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// Represents a device instance
    /// </summary>
    [NgpApplication(
        "DeviceIpint",
        "APP_HOST.Ipint",
        "5", typeof (BoostDeviceConfig_v5),
        "6", typeof (BoostDeviceConfigLatest),
        "7", typeof (BoostDeviceConfigLatest),
        "8", typeof (BoostDeviceConfigLatest),
        "9", typeof (BoostDeviceConfigLatest),
        "10", typeof (BoostDeviceConfigLatest),
        "11", typeof (BoostDeviceConfigLatest),
        "12", typeof (BoostDeviceConfigLatest),
        "13", typeof (BoostDeviceConfigLatest))]
    public partial class DeviceUnit : NgpApplicationUnit, IGenericPropertiesHolder
    {
        /// <summary>
        /// Setter callback that data2VideoStreaming receives, so one routine can fill any of the
        /// four per-stream name properties of a channel.
        /// </summary>
        private delegate void FSetVideoStreamingName(VideoChannelUnit vc, string name);

        /// <summary>
        /// Model name that marks a generic device, compared case-insensitively by IsGenericDevice;
        /// generic devices take their topology from a description string rather than from the type
        /// registry.
        /// </summary>
        public const string GENERIC_MODEL = "Generic";
        /// <summary>
        /// Meta parameter name that stores the Base64 generic description; LoadFinished and
        /// UpdateGenericTopology look it up by this exact, case-sensitive name.
        /// </summary>
        public const string GENERIC_DEVICE_DESCRIPTION_PARAM = "genericDeviceDescription";
        /// <summary>
        /// Group prefix used when telling the component that a removed detector is disabled; for
        /// channel 2 and detector "X" it gives "VideoChannel.2/VideoAnalytics.X".
        /// </summary>
        public const string ANALYTICS_GROUP_PREFIX_FORMAT = "VideoChannel.{0}/VideoAnalytics.{1}";
        /// <summary>
        /// Group for a live detector's parameters in applyDynamicParams; the third argument is the
        /// detector's DisplayId private parameter, so channel 1, detector "D", DisplayId 4 gives
        /// "VideoChannel.1/VideoAnalytics.D.4".
        /// </summary>
        public const string ANALYTICS_GROUP_FORMAT = "VideoChannel.{0}/VideoAnalytics.{1}.{2}";
        /// <summary>
        /// Extends the detector group with the visual element's name and uid, giving one dynamic
        /// parameter group per visual element.
        /// </summary>
        public const string VISUAL_ELEMENT_GROUP_FORMAT = "VideoChannel.{0}/VideoAnalytics.{1}.{2}/VisualElement.{3}:{4}";
        public const string VISUAL_ELEMENT_GROUP_PREFIX_FORMAT = "VideoChannel.{0}/VideoAnalytics.{1}:{2}/VisualElement.{3}";
        /// <summary>
        /// Name of a dynamic property that IsBlockingConfigurationSupported looks for on this
        /// unit's descriptor set.
        /// </summary>
        private const string IS_BLOCKING_CONFIGURATION_SUPPORTED_PROP = "supportsBlockingConfiguration";
        /// <summary>
        /// Name of a dynamic property that IsJoystickSupported looks for on this unit's descriptor
        /// set.
        /// </summary>
        private const string IS_JOYSTICK_SUPPORTED_PROP = "supportsJoystick";
        private const string AUDIO_SOURCES_COUNT_PROP = "deviceAudioSources";
        private const string AUDIO_DESTINATIONS_COUNT_PROP = "deviceAudioDestinations";

        /// <summary>
        /// Property name sent to the component for each enabled I/O device after links change;
        /// "{0}" takes the I/O device id, so device 3 gives "IO.3/metaOffersConfigChanged".
        /// </summary>
        private const string META_OFFERS_CONFIG_CHANGED_FORMAT = "IO.{0}/metaOffersConfigChanged";

        /// <summary>
        /// specify device type
        /// </summary>
        protected DeviceType _deviceType;

        /// <summary>
        /// Stored configuration record in the latest layout. It starts as an empty instance so
        /// getters work before any load, and LoadFinished and UpdateParams replace it with whatever
        /// toLatestConfig returns.
        /// </summary>
        protected BoostDeviceConfigLatest _data = new BoostDeviceConfigLatest();

        private bool _lowGOP;
        private bool _breakUnusedConnections;

        private double _geoLocationLatitude;
        private double _geoLocationLongitude;
        private double _geoLocationAzimuth;

        private string _deviceSerialNumber;

        /// <summary>
        /// Association links published as "Association" meta offers: each key is a qualified linked
        /// access point and each value lists the qualified targets. Rebuilt by
        /// updateLogicalLinksAndDefultArchives and changed by AddLink and DeleteLink.
        /// </summary>
        private readonly Dictionary<string, List<string>> _links;
        /// <summary>
        /// Group membership per object name, each value holding group GUID strings; every access
        /// goes through _membershipLock.
        /// </summary>
        private readonly Dictionary<string, List<string>> _memberships = new Dictionary<string, List<string>>();
        private readonly object _membershipLock = new object();
        /// <summary>
        /// Set when AddLink or DeleteLink changes _links. The next
        /// updateLogicalLinksAndDefultArchives call with meta offers notifies each enabled I/O
        /// device and then clears it.
        /// </summary>
        private bool _sendMetaOffersChangedToConfigurable;
        /// <summary>
        /// Default archive per access point. Entries with an empty archive name stay here but are
        /// left out when meta offers are built.
        /// </summary>
        private readonly IDictionary<string, string> _defaultArchives = new Dictionary<string, string>();
        /// <summary>
        /// Serializes SavingStarted so two saves cannot rebuild _data at the same time.
        /// </summary>
        private readonly object _lockThis;

        private readonly TradingHelper _tradingHelper;
        private string _actualFirmware;

        private readonly ILicenseRestrictionCheckerInternal _licenseRestrictionChecker;
        /// <summary>
        /// Lazy caches for the two capability flags; null means the dynamic property has not been
        /// read yet.
        /// </summary>
        private bool? _isBlockingConfigurationSupported;
        private bool? _isJoystickSupported;
        /// <summary>
        /// True while the equipment is being rebuilt or saved. It lets initialize run again after
        /// dynamic properties exist and stops updatePublicParams from resetting generic properties.
        /// LoadFinished clears it; doRefreshEquipment and SavingStarted set it.
        /// </summary>
        private bool _refreshEquipmentStarted;
        /// <summary>
        /// Synthetic unit whose offers getOffers adds after all child offers. initialize and
        /// data2Device replace it, so one of them must have run before getOffers.
        /// </summary>
        protected DiscoveredDeviceNodeUnit _discoveredUnit;

        #region Properties

        [Browsable(false)]
        public bool UseDefaultAuthenticationReadOnly
        {
            // Read-only when the device type has no default credentials, or when the repository
            // marks both Login and Password read-only.
            get { return !HasDefaultAuthentication || isLoginAndPasswordReadOnlyByCredentials(); }
        }

        [Browsable(false)]
        public bool IsLoginReadOnly
        {
            get { return UseDefaultAuthentication; }
        }

        [Browsable(false)]
        public bool IsLoginBrowsable
        {
            // Hides Login when the device type lists "Login" among its invisible properties,
            // compared case-insensitively; _deviceType must be set before the grid asks.
            get { return !_deviceType.InvisibleProperties.Contains("Login", StringComparer.OrdinalIgnoreCase); }
        }

        [Browsable(false)]
        public bool IsPasswordReadOnly
        {
            get { return UseDefaultAuthentication; }
        }

        [Browsable(false)]
        public bool IsPasswordBrowsable
        {
            get { return !_deviceType.InvisibleProperties.Contains("Password", StringComparer.OrdinalIgnoreCase); }
        }

        [Browsable(false)]
        public bool IsBlockingConfigurationBrowsable
        {
            get
            {
                return !_deviceType.InvisibleProperties.Contains(
                    "BlockingConfiguration",
                    StringComparer.OrdinalIgnoreCase);
            }
        }

        [Browsable(false)]
        public bool HasDefaultAuthentication
        {
            // True only when a device type is known and it carries credentials; the other
            // authentication properties build on this.
            get { return _deviceType != null && _deviceType.HasCredentials; }
        }

        [Browsable(false)]
        public IUnitCollection<VideoChannelUnit> VideoChannels
        {
            // Each child collection property is a typed view of Children, so clearing or filling
            // one of them changes the same underlying child set.
            get { return Children.GetUnitCollection<VideoChannelUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<MicrophoneUnit> Microphones
        {
            get { return Children.GetUnitCollection<MicrophoneUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<TelemetryUnit> Telemetries
        {
            get { return Children.GetUnitCollection<TelemetryUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<IoDeviceUnit> IoDevices
        {
            get { return Children.GetUnitCollection<IoDeviceUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<DeviceNodeUnit> DeviceNodes
        {
            get { return Children.GetUnitCollection<DeviceNodeUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<SpeakerUnit> Speakers
        {
            get { return Children.GetUnitCollection<SpeakerUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<TextEventSourceUnit> TextEventSources
        {
            get { return Children.GetUnitCollection<TextEventSourceUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<EmbeddedStorageUnit> EmbeddedStorages
        {
            get { return Children.GetUnitCollection<EmbeddedStorageUnit>(); }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("DeviceUnit_Activated")]
        [LocalizedDescription("DeviceUnit_ActivatedDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                // Returns early on an unchanged value so the single video channel is not touched
                // again.
                if (base.Enabled == value)
                {
                    return;
                }

                bool enabled = value;
                // A device with exactly one video channel mirrors its channel: the channel gets
                // the value first, and the device stores the value the channel actually ended up
                // with, so a channel that refuses to change also holds the device back.
                if (VideoChannels.Count == 1)
                {
                    getFirstVideoChannel().Enabled = value;
                    enabled = getFirstVideoChannel().Enabled;
                }

                base.Enabled = enabled;
            }
        }

        [Browsable(true)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_Vendor")]
        [LocalizedDescription("Device_VendorDescription")]
        public string Vendor
        {
            get
            {
                // GuardBl.Verify reports a null _data, and the fallback still returns an empty
                // string instead of throwing; Model and Firmware follow the same pattern.
                GuardBl.Verify(_data != null, "_data != null");
                return _data != null ? _data.Vendor : string.Empty;
            }
        }

        [Browsable(true)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_Model")]
        [LocalizedDescription("Device_ModelDescription")]
        public string Model
        {
            get
            {
                GuardBl.Verify(_data != null, "_data != null");
                return _data != null ? _data.Model : string.Empty;
            }
        }

        [Browsable(false)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_Firmware")]
        [LocalizedDescription("Device_FirmwareDescription")]
        public string Firmware
        {
            get
            {
                GuardBl.Verify(_data != null, "_data != null");
                return _data != null ? _data.Firmware : string.Empty;
            }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_ActualFirmware")]
        [LocalizedDescription("Device_ActualFirmwareDescription")]
        [Browsable(true)]
        [ReadOnly(true)]
        public string ActualFirmware
        {
            get { return _actualFirmware; }
            set
            {
                // Raises a change notification only on a real change; unlike the editable
                // settings, this does not mark the unit dirty or ask for a restart.
                if (_actualFirmware == value)
                {
                    return;
                }

                _actualFirmware = value;
                OnPropertyChanged("ActualFirmware");
            }
        }

        [VariableBrowsable("IsIPAddressBrowsable")]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_IPAddress")]
        [LocalizedDescription("Device_IPAddressDescription")]
        public string IPAddress
        {
            get { return _data.IPAddress; }
            set
            {
                if (_data.IPAddress == value)
                {
                    return;
                }

                // Changing the address marks the unit dirty and sets IsRestartRequired, since the
                // driver has to reconnect; the port, credentials and several flags below follow
                // the same rule.
                _data.IPAddress = value;
                OnPropertyChanged("IPAddress");
                SetDirty();
                IsRestartRequired = true;
            }
        }

        [Browsable(false)]
        public bool IsIPAddressBrowsable
        {
            get { return !_deviceType.InvisibleProperties.Contains("IPAddress", StringComparer.OrdinalIgnoreCase); }
        }

        [VariableBrowsable("IsIPPortBrowsable")]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_IPPort")]
        [LocalizedDescription("Device_IPPortDescription")]
        [ValueRange(1, 65534)]
        public ushort IPPort
        {
            // _data keeps the port as an int. Reading converts it to ushort, so a stored 8080
            // reads back as 8080 and a stored value outside 0..65535 throws OverflowException.
            get { return Convert.ToUInt16(_data.IPPort); }
            set
            {
                // Compares in int space, so setting the port to its current value leaves the dirty
                // and restart flags alone.
                if (_data.IPPort == Convert.ToInt32(value))
                {
                    return;
                }

                _data.IPPort = Convert.ToInt32(value);
                OnPropertyChanged("IPPort");
                SetDirty();
                IsRestartRequired = true;
            }
        }

        [Browsable(false)]
        public bool IsIPPortBrowsable
        {
            get { return !_deviceType.InvisibleProperties.Contains("IPPort", StringComparer.OrdinalIgnoreCase); }
        }

        [Browsable(true)]
        [ReadOnly(true)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_MACAddress")]
        [LocalizedDescription("Device_MACAddressDescription")]
        public string MACAddress
        {
            get { return _data.MACAddress; }
            set
            {
                if (_data.MACAddress == value)
                {
                    return;
                }

                _data.MACAddress = value;
                OnPropertyChanged("MACAddress");
                SetDirty();
            }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("Device_DisplayName")]
        [LocalizedDescription("Device_DisplayNameDescription")]
        [MetaParameter("display_name")]
        public override string DisplayName
        {
            // For a single-channel device the name shown is the channel's own name; otherwise the
            // device's base name is used.
            get { return VideoChannels.Count == 1 ? getFirstVideoChannel().DisplayName : base.DisplayName; }
            set
            {
                base.DisplayName = value;
                if (VideoChannels.Count == 1)
                {
                    // Reads base.DisplayName back rather than reusing value, so the channel
                    // receives the name as the base setter stored it.
                    getFirstVideoChannel().DisplayName = base.DisplayName;
                }
            }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("Device_DisplayNameShort")]
        [LocalizedDescription("Device_DisplayNameShortDescription")]
        [MetaParameter("display_short_name")]
        [Browsable(true)]
        public override string DisplayNameShort
        {
            get
            {
                return VideoChannels.Count == 1 ? getFirstVideoChannel().DisplayNameShort : base.DisplayNameShort;
            }
            set
            {
                base.DisplayNameShort = value;
                if (VideoChannels.Count == 1)
                {
                    getFirstVideoChannel().DisplayNameShort = base.DisplayNameShort;
                }
            }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("Device_DisplayUniqueId")]
        [LocalizedDescription("Device_DisplayUniqueIdDescription")]
        [Browsable(true)]
        public string ShortName
        {
            // Returns the object id of this unit's object name.
            get { return _objectName.ObjectId; }
        }

        [Browsable(false)]
        public string ServerId
        {
            get { return _objectName.ObjectId.ToString(); }
        }

        [Browsable(true)]
        [VariableDefaultValue("HasDefaultAuthentication")]
        [VariableReadOnly("UseDefaultAuthenticationReadOnly")]
        [VariableOnlyUserChanged]
        [LocalizedCategory("Category_DeviceAuthentication")]
        [LocalizedDisplayName("Device_UseDefaultAuthentication")]
        [LocalizedDescription("Device_UseDefaultAuthenticationDescription")]
        public bool UseDefaultAuthentication
        {
            get { return _data.UseDefaultAuthentication; }
            set
            {
                if (_data.UseDefaultAuthentication == value)
                {
                    return;
                }

                // True only when the device type supplies default credentials, which
                // HasDefaultAuthentication already checks.
                bool settedToDefault = HasDefaultAuthentication && _deviceType.HasCredentials;

                // Turning default authentication on copies the type's credentials into Login and
                // Password. Turning it off, or asking for it on a type without credentials, clears
                // both fields.
                if (value && settedToDefault)
                {
                    Login = _deviceType.Credentials.Login;
                    Password = _deviceType.Credentials.Password;
                }
                else
                {
                    Login = string.Empty;
                    Password = string.Empty;
                }

                // The stored flag is true only when the credentials could actually be applied, so
                // setting true on a type without credentials stores false.
                _data.UseDefaultAuthentication = value && settedToDefault;
                OnPropertyChanged("UseDefaultAuthentication");
                SetDirty();
            }
        }

        [Browsable(true)]
        [LocalizedCategory("Category_DeviceAuthentication")]
        [LocalizedDisplayName("Device_Login")]
        [LocalizedDescription("Device_LoginDescription")]
        [VariableReadOnly("IsLoginReadOnly")]
        [VariableBrowsable("IsLoginBrowsable")]
        public string Login
        {
            get { return _data.Login; }
            set
            {
                if (_data.Login == value)
                {
                    return;
                }

                _data.Login = value;
                OnPropertyChanged("Login");
                SetDirty();
                IsRestartRequired = true;
            }
        }

        [Browsable(true)]
        [PasswordPropertyText(true)]
        [VariableReadOnly("IsPasswordReadOnly")]
        [LocalizedCategory("Category_DeviceAuthentication")]
        [LocalizedDisplayName("Device_Password")]
        [LocalizedDescription("Device_PasswordDescription")]
        [VariableBrowsable("IsPasswordBrowsable")]
        public string Password
        {
            get { return _data.Password; }
            set
            {
                // string.Equals treats two nulls as equal, so clearing an already-null password
                // does nothing.
                if (string.Equals(_data.Password, value))
                {
                    return;
                }

                _data.Password = value;
                OnPropertyChanged("Password");
                SetDirty();
                IsRestartRequired = true;
            }
        }

        [Browsable(false)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("DeviceFactoryParams_BlockingConfiguration")]
        [LocalizedDescription("DeviceFactoryParams_BlockingConfigurationDescription")]
        public bool BlockingConfiguration
        {
            get
            {
                // When the device cannot do blocking configuration the flag always reads false and
                // writes are ignored, whatever _data holds.
                if (!IsBlockingConfigurationSupported)
                {
                    return false;
                }

                return _data.BlockingConfiguration;
            }
            set
            {
                if (!IsBlockingConfigurationSupported)
                {
                    return;
                }

                if (_data.BlockingConfiguration == value)
                {
                    return;
                }

                _data.BlockingConfiguration = value;

                // Locks or unlocks the children's editable properties right away, before listeners
                // hear of the change.
                setChildrenReadOnlyProperties(value);
                OnPropertyChanged("BlockingConfiguration");
                SetDirty();
                IsRestartRequired = true;
            }
        }

        /// <summary>
        /// Holds the generic device description as Base64 of its UTF-16 bytes; it is serialized as
        /// a meta parameter under GENERIC_DEVICE_DESCRIPTION_PARAM.
        /// </summary>
        [Browsable(false)]
        [MetaParameter(GENERIC_DEVICE_DESCRIPTION_PARAM)]
        public string GenericDeviceDescription { get; set; }

        [Browsable(true)]
        [DefaultValue(false)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_LowGOP")]
        [LocalizedDescription("Device_LowGOPDescription")]
        [MetaParameter("lowGOP")]
        public bool LowGOP
        {
            get { return _lowGOP; }
            set
            {
                if (_lowGOP != value)
                {
                    _lowGOP = value;
                    OnPropertyChanged("LowGOP");
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_BreakUnusedConnections")]
        [LocalizedDescription("Device_BreakUnusedConnectionsDescription")]
        [MetaParameter("breakUnusedConnections")]
        public bool BreakUnusedConnections
        {
            get { return _breakUnusedConnections; }
            set
            {
                if (_breakUnusedConnections != value)
                {
                    _breakUnusedConnections = value;
                    OnPropertyChanged("BreakUnusedConnections");
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(0.0)]
        [LocalizedCategory("Category_GeoLocationSettings")]
        [LocalizedDisplayName("Device_GeoLocationLatitude")]
        [LocalizedDescription("Device_GeoLocationLatitudeDescription")]
        [MetaParameter("geoLocationLatitude")]
        public double GeoLocationLatitude
        {
            get { return _geoLocationLatitude; }
            set
            {
                if (_geoLocationLatitude != value)
                {
                    _geoLocationLatitude = value;
                    OnPropertyChanged("GeoLocationLatitude");
                    SetDirty();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(0.0)]
        [LocalizedCategory("Category_GeoLocationSettings")]
        [LocalizedDisplayName("Device_GeoLocationLongitude")]
        [LocalizedDescription("Device_GeoLocationLongitudeDescription")]
        [MetaParameter("geoLocationLongitude")]
        public double GeoLocationLongitude
        {
            get { return _geoLocationLongitude; }
            set
            {
                if (_geoLocationLongitude != value)
                {
                    _geoLocationLongitude = value;
                    OnPropertyChanged("GeoLocationLongitude");
                    SetDirty();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(0.0)]
        [ValueRange(0.0, 360.0)]
        [LocalizedCategory("Category_GeoLocationSettings")]
        [LocalizedDisplayName("Device_GeoLocationAzimuth")]
        [LocalizedDescription("Device_GeoLocationAzimuthDescription")]
        [MetaParameter("geoLocationAzimuth")]
        public double GeoLocationAzimuth
        {
            get { return _geoLocationAzimuth; }
            set
            {
                if (_geoLocationAzimuth != value)
                {
                    _geoLocationAzimuth = value;
                    OnPropertyChanged("GeoLocationAzimuth");
                    SetDirty();
                }
            }
        }

        [Browsable(true)]
        [DefaultValue(false)]
        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_SerialNumber")]
        [LocalizedDescription("Device_SerialNumberDescription")]
        [MetaParameter("deviceSerialNumber")]
        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set
            {
                if (_deviceSerialNumber != value)
                {
                    _deviceSerialNumber = value;
                    // The change notification uses the meta parameter spelling rather than the
                    // property name.
                    OnPropertyChanged("deviceSerialNumber");
                    SetDirty();
                    IsRestartRequired = true;
                }
            }
        }

        [Browsable(false)]
        public bool IsBlockingConfigurationSupported
        {
            get
            {
                // Reads the dynamic property once and caches it. If the property is missing the
                // result is true, and if reading it throws the error is logged and the result is
                // also true.
                if (_isBlockingConfigurationSupported == null)
                {
                    try
                    {
                        PropertyDescriptorCollection propsDescriptor = SafeTypeDescriptor.GetProperties(this);
                        PropertyDescriptor desc = SafeTypeDescriptor.Find(propsDescriptor, IS_BLOCKING_CONFIGURATION_SUPPORTED_PROP);

                        if (desc != null)
                        {
                            _isBlockingConfigurationSupported
                                = (bool)desc.GetValue(this);
                        }
                        else
                        {
                            _isBlockingConfigurationSupported = true;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Can't get value of property {0} using 'true' by default", IS_BLOCKING_CONFIGURATION_SUPPORTED_PROP);
                        _isBlockingConfigurationSupported = true;
                    }
                }

                return _isBlockingConfigurationSupported.Value;
            }
        }

        [Browsable(false)]
        public bool IsJoystickSupported
        {
            get
            {
                if (_isJoystickSupported == null)
                {
                    // The cache is set to false before the lookup, so a failure inside the try
                    // leaves false cached and that value appears in the log message.
                    _isJoystickSupported = false;

                    try
                    {
                        PropertyDescriptorCollection propsDescriptor = SafeTypeDescriptor.GetProperties(this);
                        PropertyDescriptor desc = SafeTypeDescriptor.Find(propsDescriptor, IS_JOYSTICK_SUPPORTED_PROP);
                        // True only when the dynamic property exists and its value is true.
                        _isJoystickSupported = desc != null && (bool)desc.GetValue(this);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "Can't get value of property {0} using '{1}' by default", IS_JOYSTICK_SUPPORTED_PROP,
                            _isJoystickSupported);
                    }
                }

                return _isJoystickSupported.Value;
            }
        }

        [Browsable(false)]
        public bool IsDeviceNodesSupported
        {
            get
            {
                // Copies the field to a local once, so the null check and the query use the same
                // reference.
                DeviceType device = _deviceType;
                if (device == null)
                {
                    return false;
                }

                // True when the device type declares at least one device node type.
                return device.DeviceNodes.Any();
            }
        }

        [Browsable(false)]
        public string DriverName
        {
            get { return _data.DriverName; }
        }

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("Device_DriverVersion")]
        [LocalizedDescription("Device_DriverVersionDescription")]
        public string DriverVersion
        {
            get { return _data.Version; }
        }

        [Browsable(false)]
        public EDeviceConfigurationStatus DeviceConfigurationStatus { get; private set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor for a device that already exists in the repository. Load fills the unit from
        /// its stored configuration, and the read-only state of all children is then applied
        /// between BeginInit and FinishInit across the whole unit tree.
        /// </summary>
        public DeviceUnit(string accessPoint, GuiClient.AdminClientHelper adminHelper, TradingHelper tradingHelper,
            ILicenseRestrictionCheckerInternal licenseRestrictionChecker
            )
            : base(false, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            _licenseRestrictionChecker = licenseRestrictionChecker;
            _tradingHelper = tradingHelper;
            _lockThis = new object();
            _links = new Dictionary<string, List<string>>();
            Load();
            BeginInit();
            setChildrenReadOnlyProperties(BlockingConfiguration);
            FinishInit();
        }

        /// <summary>
        /// Constructor for a newly added device. It fills _data from the arguments, builds children
        /// from the resolved device type with default device nodes, and creates default links.
        /// Empty driver name, version, vendor, model or event channel, and a null firmware, are
        /// rejected by the GuardBl checks.
        /// </summary>
        public DeviceUnit(
            string accessPoint,
            string driverName,
            Version version,
            string vendor,
            string model,
            string deviceDescription,
            string login,
            string password,
            string firmware,
            string eventChannel,
            GuiClient.AdminClientHelper adminHelper,
            TradingHelper tradingHelper,
            ILicenseRestrictionCheckerInternal liceniseRestrictionChecker)
            : base(true, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            _licenseRestrictionChecker = liceniseRestrictionChecker;
            _tradingHelper = tradingHelper;
            _lockThis = new object();
            _links = new Dictionary<string, List<string>>();

            _data.DriverName = GuardBl.ArgumentNotNullOrEmpty(driverName, "driverName");
            _data.Version = GuardBl.ArgumentNotNullOrEmpty(version.ToString(), "version");
            _data.Vendor = GuardBl.ArgumentNotNullOrEmpty(vendor, "vendor");
            _data.Model = GuardBl.ArgumentNotNullOrEmpty(model, "model");
            _data.Firmware = GuardBl.ArgumentNotNull(firmware, "firmware");
            // The event channel is stored unqualified; GetEventChannel qualifies it again when
            // asked.
            _data.EventChannel = NamesConverter.Unqualify(GuardBl.ArgumentNotNullOrEmpty(eventChannel, "eventChannel"));
            _data.Login = login;
            _data.Password = password;
            // A generic device keeps its description so LoadFinished can rebuild the same topology
            // later; it is stored as Base64 of the UTF-16 bytes.
            if (IsGenericDevice() && !string.IsNullOrEmpty(deviceDescription))
            {
                GenericDeviceDescription = Convert.ToBase64String(Encoding.Unicode.GetBytes(deviceDescription));
            }

            // isCreate is true here, so initialize also creates the default device nodes.
            initialize(getDeviceType(deviceDescription), true);
            createDefaultLinks();
            // Default authentication is chosen when the repository makes both credentials
            // read-only, or when the type has default credentials and neither login nor password
            // was given. Because this runs through the setter, choosing it replaces the given
            // credentials with the type's.
            UseDefaultAuthentication = isLoginAndPasswordReadOnlyByCredentials() || HasDefaultAuthentication
                                       && string.IsNullOrEmpty(login) && string.IsNullOrEmpty(password);

            // Clears the restart flag that the property setters above raised while the new device
            // was being built.
            IsRestartRequired = false;
        }

        #endregion Constructors

        #region Overrides

        public override bool IsGenericDevice()
        {
            // Compares the model with "Generic" case-insensitively, so "generic" also counts;
            // _data.Model must not be null.
            return _data.Model.Equals(GENERIC_MODEL, StringComparison.OrdinalIgnoreCase);
        }

        public override IEnumerable<string> GetReadOnlyPropertiesDeclaredInRepository()
        {
            // Requires _deviceType to be set; a device whose type failed to resolve throws here.
            return _deviceType.ReadOnlyProperties;
        }

        /// <summary>
        /// Starts batch initialization on the device and then on every child that FinishInit later
        /// closes; the two methods must visit the same units so each BeginInit is matched.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();

            foreach (VideoChannelUnit channel in VideoChannels)
            {
                channel.BeginInit();
                foreach (DeviceDetectorUnit det in channel.Detectors)
                {
                    det.BeginInit();
                }
            }

            foreach (MicrophoneUnit mic in Microphones)
            {
                mic.BeginInit();
            }

            foreach (SpeakerUnit spea in Speakers)
            {
                spea.BeginInit();
            }

            foreach (TelemetryUnit tel in Telemetries)
            {
                tel.BeginInit();
            }

            foreach (DeviceNodeUnit node in DeviceNodes)
            {
                node.BeginInit();
            }
        }

        public override void FinishInit()
        {
            base.FinishInit();

            foreach (VideoChannelUnit channel in VideoChannels)
            {
                channel.FinishInit();
                foreach (DeviceDetectorUnit det in channel.Detectors)
                {
                    det.FinishInit();
                }
            }

            foreach (MicrophoneUnit mic in Microphones)
            {
                mic.FinishInit();
            }

            foreach (SpeakerUnit spea in Speakers)
            {
                spea.FinishInit();
            }

            foreach (TelemetryUnit tel in Telemetries)
            {
                tel.FinishInit();
            }

            foreach (DeviceNodeUnit node in DeviceNodes)
            {
                node.FinishInit();
            }
        }

        #endregion

        #region Additional Methods

        #region Membership & Link

        /// <summary>
        /// Records that obj belongs to group, with the GUID stored as a string. Adding a pair that
        /// is already present is a no-op, and the first group for an object creates its list.
        /// </summary>
        public void AddMembership(Guid group, string obj)
        {
            string strGroup = group.ToString();
            lock (_membershipLock)
            {
                List<string> groups = null;
                if (_memberships.TryGetValue(obj, out groups))
                {
                    if (groups.Contains(strGroup))
                    {
                        return;
                    }
                }
                else
                {
                    groups = new List<string>();
                    _memberships.Add(obj, groups);
                }

                groups.Add(strGroup);
            }
        }

        /// <summary>
        /// Returns true whenever obj had any membership entry, even if the given group was not in
        /// it. Only an actual removal marks the unit dirty, and an emptied list is dropped so obj
        /// disappears from the map.
        /// </summary>
        public bool RemoveMembership(Guid group, string obj)
        {
            string strGroup = group.ToString();
            lock (_membershipLock)
            {
                List<string> groups = null;
                if (_memberships.TryGetValue(obj, out groups))
                {
                    if (groups.Remove(strGroup))
                    {
                        SetDirty();
                    }

                    if (groups.Count == 0)
                    {
                        _memberships.Remove(obj);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the removed group list, or null when obj had no entry. An entry that exists but
        /// is empty is returned without being removed and without marking the unit dirty.
        /// </summary>
        public List<string> RemoveAllMemberships(string obj)
        {
            List<string> groups = null;
            lock (_membershipLock)
            {
                if (_memberships.TryGetValue(obj, out groups) && groups.Count > 0)
                {
                    SetDirty();
                    _memberships.Remove(obj);
                }
            }

            return groups;
        }

        /// <summary>
        /// Turns each object's membership into a "Membership" offer under the lock;
        /// updateMetaOffers calls it after removing the old membership offers.
        /// </summary>
        private List<SOffer> getMemberships()
        {
            List<SOffer> offers = new List<SOffer>();
            lock (_membershipLock)
            {
                foreach (KeyValuePair<string, List<string>> membership in _memberships)
                {
                    offers.Add(OfferBase.ConvertToOffer(
                        (OfferBase)new Offers.Membership(membership.Key, membership.Value.ToArray()),
                        ObjectName.Parse(membership.Key)));
                }
            }

            return offers;
        }

        /// <summary>
        /// Rebuilds memberships from stored meta offers and ignores every offer not named
        /// "Membership". A null offer list leaves the map empty.
        /// </summary>
        private void setMemberships(IEnumerable<SOffer> offers)
        {
            lock (_membershipLock)
            {
                _memberships.Clear();
                if (offers == null)
                {
                    return;
                }

                // The offer's two properties can come in either order. When the first is named
                // "access_point", index 0 holds the group name and index 1 the object array;
                // otherwise the two indices are read the other way round.
                const int accessPoint = 0;
                const int objects = 1;
                foreach (SOffer offer in offers)
                {
                    if (offer.Name != "Membership")
                    {
                        continue;
                    }

                    string group;
                    string[] objs;
                    if (offer.Properties[0].name == "access_point")
                    {
                        group = (string)offer.Properties[accessPoint].value.Value;
                        objs = (string[])offer.Properties[objects].value.Value;
                    }
                    else
                    {
                        group = (string)offer.Properties[objects].value.Value;
                        objs = (string[])offer.Properties[accessPoint].value.Value;
                    }

                    group = NamesConverter.Qualify(group);
                    // When two offers resolve to the same qualified group, the first one is kept
                    // and the later one is only logged.
                    if (!_memberships.ContainsKey(group))
                    {
                        _memberships.Add(NamesConverter.Qualify(group), new List<string>(objs));
                    }
                    else
                    {
                        Log.Warn("some collision with membership configuration");
                    }
                }
            }
        }

        /// <summary>
        /// Builds one "Association" offer per entry of _links; it reads the dictionary without a
        /// lock.
        /// </summary>
        private List<SOffer> getAssotiations()
        {
            List<SOffer> offers = new List<SOffer>();
            foreach (KeyValuePair<string, List<string>> association in _links)
            {
                offers.Add(OfferBase.ConvertToOffer(
                    (OfferBase)new Offers.Association(association.Key, association.Value.ToArray()),
                    ObjectName.Parse(association.Key)));
            }

            return offers;
        }

        #endregion

        /// <summary>
        /// Looks up the "expectedFps" meta parameter of stream vsId in channel vcId, where both are
        /// array positions in _data. Any failure, such as a missing channel, stream or parameter,
        /// is caught and the method returns null.
        /// </summary>
        public int? getExpectedFps(int vcId, int vsId)
        {
            if (_data != null)
            {
                try
                {
                    var @params = _data.videoChannels.Data[vcId].streamings.Data[vsId].metaParams.Data;
                    var value = @params.FirstOrDefault(par => par.Name == "expectedFps").Value;
                    return Convert.ToInt32(value);
                }
                catch (Exception)
                {
                    //ignore
                }
            }

            return null;
        }

        internal static bool IsOfflineAnalytics(DeviceUnit unit)
        {
            // True only when the vendor and driver support offline analytics and the device has at
            // least one embedded storage.
            return Utils.IsOfflineAnalyticsSupported(unit.Vendor, unit.DriverName)
                && unit.EmbeddedStorages.Count > 0;
        }

        /// <summary>
        /// Adds unitId to the links of videoChannelId, creating the list on first use. A duplicate
        /// pair fails GuardBl.Verify. The change flag makes the next meta offer load notify the I/O
        /// devices.
        /// </summary>
        public void AddLink(string videoChannelId, string unitId)
        {
            GuardBl.ArgumentNotNullOrEmpty(videoChannelId, "videoChannelId");
            GuardBl.ArgumentNotNullOrEmpty(unitId, "unitId");
            GuardBl.Verify(!linkExists(videoChannelId, unitId), string.Format("!linkExists({0}, {1})", videoChannelId, unitId));
            if (!_links.ContainsKey(videoChannelId))
            {
                _links.Add(videoChannelId, new List<string>());
            }

            _links[videoChannelId].Add(unitId);
            _sendMetaOffersChangedToConfigurable = true;
        }

        public bool DeleteLink(string videoChannelId, string unitId)
        {
            GuardBl.ArgumentNotNullOrEmpty(videoChannelId, "videoChannelId");
            GuardBl.ArgumentNotNullOrEmpty(unitId, "unitId");
            // The channel must already have an entry in _links, because indexing a missing key
            // throws KeyNotFoundException. The method returns false when unitId was not linked.
            if (_links[videoChannelId].Remove(unitId))
            {
                _sendMetaOffersChangedToConfigurable = true;
                return true;
            }

            return false;
        }

        public void SetDefaultArchive(string accessPoint, string archiveName)
        {
            // Overwrites any earlier archive for the access point. An empty name stays in the map
            // but produces no offer in updateMetaOffers.
            _defaultArchives[accessPoint] = archiveName;
        }

        /// <summary>
        /// Commits only this device's meta offers as a separate changeset, tagged with the current
        /// revision. Any failure reported by ExecuteMethod is logged rather than thrown.
        /// </summary>
        public void SaveMetaOffersConfig()
        {
            AdminHelper.ConfigRepository.ExecuteMethod(
                repo =>
                {
                    List<SOffer> offers = new List<SOffer>();
                    // updateMetaOffers works on an empty list here, so the packet holds just the
                    // offers this unit generates.
                    updateMetaOffers(ref offers);
                    SConfigPacket packet = ConfigPacket.Empty();
                    // The service name is the object name with the access point part blanked.
                    packet.ServiceName = _objectName.ReplaceAccessPoint(string.Empty).ToCosName();
                    packet.Mask = 8;
                    packet.MetaOffers = offers.ToArray();
                    packet.Version = _currRevision;
                    SChangeSet changeset = new SChangeSet(new SConfigPacket[0], new[] { packet }, new SConfigPacket[0]);
                    repo.Commit(changeset, "save meta offers config");
                },
                ex => { Log.Error(ex, "Could not commit new meta_offers config, an error occured"); });
        }

        /// <summary>
        /// Children become read-only when the stored configuration does not match the repository or
        /// when blocking configuration is on, and editable again only when neither is true.
        /// </summary>
        public void ApplyBlockingConfiguration()
        {
            setChildrenReadOnlyProperties(
                DeviceConfigurationStatus != EDeviceConfigurationStatus.MatchesRepository ||
                BlockingConfiguration);
        }

        private void setChildrenReadOnlyProperties(bool value)
        {
            // A device out of sync with the repository is never unlocked: a request to clear
            // read-only returns at once, while a request to set it still goes through.
            if (DeviceConfigurationStatus != EDeviceConfigurationStatus.MatchesRepository
                && value == false)
            {
                return;
            }

            // Applied to the device, video channels with their streams, detectors and dynamic
            // visual elements, microphones, speakers and telemetry; I/O devices, text event
            // sources, storages and device nodes are left as they are.
            setReadOnlyProperties(this, value);

            foreach (var channel in VideoChannels)
            {
                setReadOnlyProperties(channel, value);
                channel.RepresentationStreamingSettingsReadonly = value;
                foreach (var stream in channel.GetAllVideoStreamings())
                {
                    setReadOnlyProperties(stream, value);
                    // The same flag also decides whether the expected FPS setting is shown on each
                    // stream.
                    stream.ExpectedFpsBrowsable = value;
                }

                foreach (var detector in channel.Detectors)
                {
                    setReadOnlyProperties(detector, value);
                    foreach (var visualElement in detector.VisualElements)
                    {
                        var visElementProperties = visualElement as ISupportDynamicProperties;
                        if (visElementProperties != null)
                        {
                            setReadOnlyProperties(visElementProperties, value);
                        }
                    }
                }
            }

            foreach (MicrophoneUnit microphone in Microphones)
            {
                setReadOnlyProperties(microphone, value);
            }

            foreach (SpeakerUnit speaker in Speakers)
            {
                setReadOnlyProperties(speaker, value);
            }

            foreach (TelemetryUnit telemetry in Telemetries)
            {
                setReadOnlyProperties(telemetry, value);
            }
        }

        public override string GetTypeName()
        {
            string typeName = base.GetTypeName();

            // Returns an empty string when the base returns null or merely the CLR class name, so
            // only a distinct registered type name gets through.
            return typeName != null
                   && typeName != GetType().Name ? typeName : string.Empty;
        }

        /// <summary>
        /// Replaces the generic device type's property definitions with the set parsed from JSON
        /// and rebuilds the dynamic property container. It does nothing when no device type is
        /// loaded, and afterwards it reapplies the read-only state so the new properties follow it
        /// too.
        /// </summary>
        public void UpdateGenericProperties(string jsonData, int childIndex)
        {
            if (_deviceType == null)
            {
                return;
            }

            // Parsing runs before the lock, so a parse error leaves the old properties untouched.
            IEnumerable<UnitProperty> properties = DeviceTypeJsonFactory.ParseProperties(_deviceType.Driver, jsonData);

            lock (UpdatePropertiesLocker)
            {
                // UpdatePropertiesInProgress is raised and lowered inside the same lock that
                // guards the property swap; an exception between the two lines would leave it set.
                UpdatePropertiesInProgress = true;
                _deviceType.Properties.Clear();

                foreach (UnitProperty property in properties)
                {
                    _deviceType.AddProperty(property);
                }

                InitializeDynamicPropertyContainer(_deviceType);

                UpdatePropertiesInProgress = false;
            }

            ApplyBlockingConfiguration();
        }

        #region Load&&Save

        /// <summary>
        /// Gathers offers from every child collection and then from the discovered-node unit, and
        /// converts them under this device's object name. _discoveredUnit must already be set by
        /// initialize or data2Device.
        /// </summary>
        protected override IEnumerable<SOffer> getOffers()
        {
            List<OfferBase> offers = new List<OfferBase>();
            foreach (VideoChannelUnit channel in VideoChannels)
            {
                offers.AddRange(channel.GetOffers());
            }

            foreach (MicrophoneUnit microphone in Microphones)
            {
                offers.AddRange(microphone.GetOffers());
            }

            foreach (TelemetryUnit telemetry in Telemetries)
            {
                offers.AddRange(telemetry.GetOffers());
            }

            foreach (IoDeviceUnit ioDevice in IoDevices)
            {
                offers.AddRange(ioDevice.GetOffers());
            }

            foreach (TextEventSourceUnit textEventSource in TextEventSources)
            {
                offers.AddRange(textEventSource.GetOffers());
            }

            foreach (EmbeddedStorageUnit storage in EmbeddedStorages)
            {
                offers.AddRange(storage.GetOffers());
            }

            foreach (DeviceNodeUnit node in DeviceNodes)
            {
                offers.AddRange(node.GetOffers());
            }

            offers.AddRange(_discoveredUnit.GetOffers());

            return OfferBase.ConvertToOffers(offers, _objectName);
        }

        protected override SPermission[] getPermissions()
        {
            List<SPermission> permissions = new List<SPermission>();
            // Collects permissions from every unit in AllUnitCollection; that collection holds the
            // device's children, not the device itself.
            foreach (BaseUnit unit in AllUnitCollection)
            {
                permissions.AddRange(unit.Permissions.Dump());
            }

            return permissions.ToArray();
        }

        /// <summary>
        /// Rebuilds the meta offers this unit owns. Old default archive, membership, association
        /// and connection info offers are removed first, so calling it twice does not duplicate
        /// them, and offers with any other name are kept.
        /// </summary>
        protected override void updateMetaOffers(ref List<SOffer> offers)
        {
            string archiveOfferName = OfferBase.GetOfferAttribute(typeof(Offers.DefaultArchiveTag)).Name;
            offers.RemoveAll(offer =>
                offer.Name == archiveOfferName 
                || offer.Name == "Membership"
                || offer.Name == "Association"
                || offer.Name == "IpComponentConnectionInfo");

            foreach (KeyValuePair<string, string> pair in _defaultArchives)
            {
                // Archive entries with an empty or null name are skipped. An access point such as
                // "A/B" is split, so the offer carries its access point id and is attached to the
                // name with the access point blanked.
                if (!String.IsNullOrEmpty(pair.Value))
                {
                    ObjectName objName = ObjectName.Parse(pair.Key);
                    var defaultArchive = new Offers.DefaultArchiveTag(objName.AccessPointId, pair.Value);
                    offers.Add(OfferBase.ConvertToOffer(defaultArchive, objName.ReplaceAccessPoint(String.Empty)));
                }
            }

            offers.AddRange(getMemberships());
            offers.AddRange(getAssotiations());
            // The connection info offer gives the live device settings. Coordinates are written
            // with six decimals, so a latitude of 55.7 becomes "55.700000".
            offers.Add(
                OfferBase.ConvertToOffer(
                    new Offers.IpComponentConnectionInfo(
                        GetUid(),
                        DriverName,
                        this.DriverVersion,
                        IPAddress,
                        IPPort.ToString(),
                        MACAddress,
                        Vendor,
                        Model,
                        BreakUnusedConnections,
                        GeoLocationLatitude.ToString("0.000000"),
                        GeoLocationLongitude.ToString("0.000000"),
                        GeoLocationAzimuth.ToString("0.000000"),
                        DisplayName,
                        DisplayNameShort),
                    _objectName));
        }

        protected override string GetEventChannel()
        {
            // Returns the stored event channel in qualified form, or an empty string without a
            // record.
            if (_data == null)
            {
                return string.Empty;
            }

            return NamesConverter.Qualify(_data.EventChannel);
        }

        #endregion LoadAndSave region

        #region Data integrity functions

        /// <summary>
        /// Accepts a record in the latest layout as it is and converts a version 5 record with
        /// ToLatest. Any other config type yields null.
        /// </summary>
        private BoostDeviceConfigLatest toLatestConfig(BoostConfig data)
        {
            var dataCast = data as BoostDeviceConfigLatest;
            if (dataCast == null && data is BoostDeviceConfig_v5)
            {
                return ((BoostDeviceConfig_v5)data).ToLatest();
            }

            return dataCast;
        }

        /// <summary>
        /// Drops every child unit and rebuilds the equipment from the device type. Setting
        /// _refreshEquipmentStarted first lets initialize run even though dynamic properties
        /// already exist. Links are reset to the defaults and the whole tree is marked dirty and
        /// restart-required.
        /// </summary>
        protected void doRefreshEquipment(string deviceDescription)
        {
            _refreshEquipmentStarted = true;

            VideoChannels.Clear();
            Microphones.Clear();
            Telemetries.Clear();
            TextEventSources.Clear();
            EmbeddedStorages.Clear();
            Speakers.Clear();
            IoDevices.Clear();
            DeviceNodes.Clear();
            // The description is passed to getDeviceType; an empty one makes a generic device
            // rebuild from _data and a non-generic one use the registry.
            initialize(getDeviceType(deviceDescription), true);
            _links.Clear();
            createDefaultLinks();
            setUptodateStatusRecursively(UptodateStatus.Dirty);
            IsRestartRequired = true;
        }

        public void ResetEquipment()
        {
            // Only a device whose configuration differs from the repository is rebuilt; a matching
            // device is left as it is.
            if (DeviceConfigurationStatus != EDeviceConfigurationStatus.MatchesRepository)
            {
                Log.Info("Device {0} is going to be reset to repository configuration.", GetUid());
                doRefreshEquipment(string.Empty);
            }
        }

        /// <summary>
        /// Stores the new description both in the property and in the existing meta parameter of
        /// _data, so the saved record and the unit agree before the equipment is rebuilt.
        /// </summary>
        public void UpdateGenericTopology(string deviceDescription)
        {
            GenericDeviceDescription = Convert.ToBase64String(Encoding.Unicode.GetBytes(deviceDescription));
            var genericDeviceDescriptionProp = _data.metaParams.Data.FirstOrDefault(
                dp => dp.Name.Equals(GENERIC_DEVICE_DESCRIPTION_PARAM, StringComparison.Ordinal));
            if (genericDeviceDescriptionProp != null)
            {
                genericDeviceDescriptionProp.Value = GenericDeviceDescription;
            }

            Log.Info("Device {0} is going to be reset because GenericDeviceDescription changed", GetUid());
            doRefreshEquipment(deviceDescription);
        }

        public void ResetToDefaultProperties()
        {
            // Resets via the base implementation. A non-empty returned generic description also
            // rebuilds the topology from it.
            var genericDescription = doResetToDefaultProperties();
            if (!String.IsNullOrEmpty(genericDescription))
            {
                UpdateGenericTopology(genericDescription);
            }
        }

        /// <summary>
        /// Copies channel names, friendly ids and comments from "VideoSource" offers onto matching
        /// channels. The offer id is split on ':' and its second part is the channel id, so "x:3"
        /// targets channel "3". Offers for unknown channels are skipped, and an error in one offer
        /// is logged without stopping the others.
        /// </summary>
        internal void updateVideoPropsFromOffers(IEnumerable<SOffer> offers)
        {
            foreach (SOffer offer in offers)
            {
                if (offer.Name == "VideoSource")
                {
                    try
                    {
                        string[] id = offer.Properties.First(prop => prop.name == "id").value.Value.ToString().Split(':');
                        string channelId = id[1];
                        VideoChannelUnit channel = VideoChannels.Find(channelId);

                        if (channel == null)
                        {
                            continue;
                        }

                        // A missing property comes back as a default value whose name is null;
                        // that is how absence is detected here.
                        _Property friendlyName = offer.Properties.FirstOrDefault(prop => prop.name == "friendly_name");
                        if (friendlyName.name != null)
                        {
                            channel.DisplayName = friendlyName.value.Value.ToString();
                        }

                        _Property friendlyId = offer.Properties.FirstOrDefault(prop => prop.name == "friendly_id");
                        // Without a friendly_id the channel id itself becomes the friendly id, and
                        // without a comment the comment is cleared.
                        channel.FriendlyId = friendlyId.name != null ? friendlyId.value.Value.ToString() : channelId;

                        _Property comment = offer.Properties.FirstOrDefault(prop => prop.name == "comment");
                        channel.Comment = comment.name != null ? comment.value.Value.ToString() : String.Empty;
                    }
                    catch (Exception e)
                    {
                        Log.Warn("Incorrect update props from offers: {0}", e.Message);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Refresh path for a device that is already loaded. Offer-based video properties are
        /// applied before _data is replaced, then read-only state is recomputed and all stored
        /// values are loaded again.
        /// </summary>
        internal override void UpdateParams(BoostConfig data,
            SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers,
            IEnumerable<SOffer> offers)
        {
            // Only the automatic startup type counts as enabled.
            Enabled = metaConfig.StartupType == EStartupType.START_AUTO;

            updateVideoPropsFromOffers(offers);
            _data = toLatestConfig(data);
            setChildrenReadOnlyProperties(
                DeviceConfigurationStatus != EDeviceConfigurationStatus.MatchesRepository ||
                BlockingConfiguration);
            data2Device(metaConfig); // We do not check Para version. We always reload EquipmentGroup
        }

        /// <summary>
        /// Finishes loading a stored configuration. It resolves the device type, sets the
        /// repository match status, fills the unit from _data, then restores links, default
        /// archives and memberships from the meta offers. The order matters: children must exist
        /// before data2Device, and read-only state is applied after the status is known.
        /// </summary>
        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            Stopwatch sw = Stopwatch.StartNew();
            _data = toLatestConfig(data);
            var genericDeviceDescriptionProp = _data.metaParams.Data.FirstOrDefault(
                dp => dp.Name.Equals(GENERIC_DEVICE_DESCRIPTION_PARAM, StringComparison.Ordinal));

            // A generic device with a stored description builds its topology from that description
            // and always counts as matching the repository.
            if (IsGenericDevice() && genericDeviceDescriptionProp != null
                && !string.IsNullOrEmpty(genericDeviceDescriptionProp.Value))
            {
                // The stored value is Base64 of UTF-16 text, so it is decoded back to the
                // description string before parsing.
                string genericDeviceDescriptionEncoded =
                    Encoding.Unicode.GetString(Convert.FromBase64String(genericDeviceDescriptionProp.Value));

                // The topology is rebuilt only when the stored encoded description differs from
                // the one this unit already holds.
                if (genericDeviceDescriptionProp.Value != GenericDeviceDescription)
                {
                    initialize(getDeviceType(genericDeviceDescriptionEncoded), false);
                }

                DeviceConfigurationStatus = EDeviceConfigurationStatus.MatchesRepository;
            }
            else
            {
                // For other devices the parser compares _data with the registry device type, and
                // the returned status says which side has extra objects.
                DeviceConfigurationParsingResult parsingResult = DeviceConfigurationParser.CreateDeviceType(
                    _data, getDeviceType(string.Empty));
                initialize(parsingResult.DeviceType, false);
                DeviceConfigurationStatus = parsingResult.Status;
                // A count mismatch against published offers overrides the parser's status, even
                // when the parser reported a match.
                if (deviceConfigurationVerification() == false)
                {
                    DeviceConfigurationStatus = EDeviceConfigurationStatus.NewObjectsInConfiguration;
                }

                // The warnings follow the parser's own status, not the status after verification.
                switch (parsingResult.Status)
                {
                    case EDeviceConfigurationStatus.NewObjectsInRepository:
                        Log.Warn("DeviceConfigurationParser warning: " +
                                 "New object were added in repository for device '{0}'.", GetUid());
                        break;
                    case EDeviceConfigurationStatus.NewObjectsInConfiguration:
                        Log.Warn("DeviceConfigurationParser warning: " +
                                 "Some objects in configuration for device '{0}' doesn't present in repository. ",
                            GetUid());
                        break;
                }
            }

            data2Device(metaConfig);

            // Clears the refresh flag after data2Device, so later updatePublicParams calls on
            // generic devices reset their properties again.
            _refreshEquipmentStarted = false;

            updateLogicalLinksAndDefultArchives(metaOffers);
            setUptodateStatusRecursively(UptodateStatus.Loading);
            setChildrenReadOnlyProperties(
                DeviceConfigurationStatus != EDeviceConfigurationStatus.MatchesRepository ||
                BlockingConfiguration);
            Log.Debug(String.Format("Filling configuration for device {0} done elapsedMs={1}", GetUid(), sw.ElapsedMilliseconds));

            // Memberships are restored last and replace any held before.
            setMemberships(metaOffers);
        }

        /// <summary>
        /// Prepares _data for saving. Under _lockThis it stamps the record as layout "13", which
        /// the class attribute maps to the latest config type, and rebuilds the record from the
        /// units. Generic devices also push their dynamic parameters and then strip the generic
        /// ones from the stored record.
        /// </summary>
        internal override void SavingStarted(ref BoostConfig data)
        {
            Stopwatch sw = Stopwatch.StartNew();
            lock (_lockThis)
            {
                _data.version = "13";

                device2Data();
                if (IsGenericDevice())
                {
                    applyDynamicParams();
                    // Runs after applyDynamicParams, so the component receives the generic
                    // parameters while the saved record leaves them out.
                    removeGenericPropsFromConfig();
                }
            }

            // Marks the equipment as in refresh until the next LoadFinished, which lets the reload
            // reinitialize and skips generic resets meanwhile.
            _refreshEquipmentStarted = true;
            data = _data;
            Log.Debug(String.Format("Saving device {0} done elapsedMs={1}", GetUid(), sw.ElapsedMilliseconds));
        }

        /// <summary>
        /// Weight is the number of video sources out of 32, clamped to 1..32: 4 sources give 4/32,
        /// none gives 1/32, and 40 give 32/32.
        /// </summary>
        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            int numVideoSources = Math.Max(1, _deviceType.GetGroup("videoSource").Count);
            num = Math.Min(32, numVideoSources);
            den = 32;
        }

        #endregion Load & Save methods

        /// <summary>
        /// Builds the license requests for this device. Offline analytics is counted per enabled
        /// embedded storage, multi-channel devices request the multi-channel feature for each
        /// enabled channel, tag-and-track counts telemetries that have trackers, and text channels
        /// count every text event source.
        /// </summary>
        protected override SLicensedFeature[] getLicensedFeatures()
        {
            var serverLicensedFeatures = new List<SLicensedFeature>();
            if (IsOfflineAnalytics(this))
            {
                int offlineAnalyticsCount = EmbeddedStorages.ToList().FindAll(s => s.Enabled).Count;
                serverLicensedFeatures.Add(new SLicensedFeature("OfflineAnalytics", offlineAnalyticsCount));
            }
            var enabledVideoChannelsCount = VideoChannels.ToList().FindAll(v => v.Enabled).Count;
            if (VideoChannels.Count > 1)
            {
                serverLicensedFeatures.Add(new SLicensedFeature("DeviceNVR16", enabledVideoChannelsCount));
                serverLicensedFeatures.Add(new SLicensedFeature("DeviceIpint", -1));
            }
            else if (1 != enabledVideoChannelsCount)
            {
                serverLicensedFeatures.Add(
                    new SLicensedFeature(GetNgpType<DeviceUnit>(), enabledVideoChannelsCount - 1));
            }

            var taggerProTelemetries = Telemetries.ToList().FindAll(t => t.TagTrackTrackers.Count > 0);
            if (taggerProTelemetries.Count > 0)
            {
                serverLicensedFeatures.Add(new SLicensedFeature("TagAndTrackPro", taggerProTelemetries.Count));
            }

            if (TextEventSources.Count > 0)
            {
                serverLicensedFeatures.Add(new SLicensedFeature("TextChannel", TextEventSources.Count));
            }

            return serverLicensedFeatures.ToArray();
        }

        internal ILicenseRestrictionCheckerInternal LicenseRestrictionChecker
        {
            get { return _licenseRestrictionChecker; }
        }

        #region Private methods

        /// <summary>
        /// Compares the number of each kind of child in _data with the number of matching offers
        /// published for this device, logging every mismatch. Every check runs even after one
        /// fails, and the result is true only when all counts agree.
        /// </summary>
        private bool deviceConfigurationVerification()
        {
            void log(string key, int t, int u)
            {
                Log.Error($"DeviceConfigurationVerification error: {key} items count does not equal for device '{GetUid()}'. Main: {t}. Offers: {u}.");
            }

            var verified = true;

            var cameraChannels = 0;
            foreach (VideoChannelConfig videoChannel in _data.videoChannels.Data)
            {
                // Streams are counted by distinct id per channel, so a channel whose streams have
                // ids 0, 0 and 1 counts as 2.
                cameraChannels += videoChannel.streamings.Data.GroupBy(x => x.id).Count();
            }

            var cameraChannelOffers = TradingHelper.GetApplicationOffersByAccessPoint(ThOfferType.Make("VideoSource"), $"{_objectName}/").Count();
            if (cameraChannels != cameraChannelOffers)
            {
                verified = false;
                log("VideoSource", cameraChannels, cameraChannelOffers);
            }

            var microphoneChannels = TradingHelper.GetApplicationOffersByAccessPoint(ThOfferType.Make("AudioSource"), $"{_objectName}/").Count();
            if (_data.microphones.count != microphoneChannels)
            {
                verified = false;
                log("AudioSource", _data.microphones.count, microphoneChannels);
            }

            // Speakers are matched by the linked component whose name, with the access point
            // blanked, equals this device; one speaker is counted per distinct linked component.
            var speakers = TradingHelper.GetApplicationOffersByPredicate
            (
                ThOfferType.Make("AudioNotifierStateControl"),
                offer =>
                    ObjectName.Parse(Component.Trading.GetPropertyValueAs<string>(offer, "linked_component",false))
                              .ReplaceAccessPoint(String.Empty).ToString()
                    == _objectName.ToString()
            );
            var speakersCount = speakers.GroupBy(offer => Component.Trading.GetPropertyValueAs<string>(offer, "linked_component",false)).Count();
            if (_data.speakers.count != speakersCount)
            {
                verified = false;
                log("AudioNotifierStateControl", _data.speakers.count, speakersCount);
            }

            // I/O device offers are keyed by the id taken from their access point. Two offers with
            // the same id make ToDictionary throw ArgumentException.
            var ioDevices = TradingHelper
                .GetApplicationOffersByAccessPoint(ThOfferType.Make("IoDeviceOffer"), $"{_objectName}/", "ioDevice")
                .ToDictionary(o => Utils.ComplexAccessPoint2Id(Component.Trading.GetPropertyValueAs<string>(o, "access_point",false)), o => o).Count;
            if (_data.ioDevices.count != ioDevices)
            {
                verified = false;
                log("IoDeviceOffer", _data.ioDevices.count, ioDevices);
            }

            var telemetries = TradingHelper.GetApplicationOffersByAccessPoint(ThOfferType.Make("TelemetryControl"),
                $"{_objectName}/").Count();
            if (_data.telemetries.count != telemetries)
            {
                verified = false;
                log("TelemetryControl", _data.telemetries.count, telemetries);
            }

            // Text sources count only when the access point belongs to this device and equals the
            // offer's origin.
            var textEventSources2 = TradingHelper.GetApplicationOffersByPredicate(ThOfferType.Make("TextSource"),
                offer =>
                {
                    string accessPoint = Component.Trading.GetPropertyValue(offer, "access_point", false).ToString();
                    string origin = Component.Trading.GetPropertyValue(offer, "origin", false).ToString();

                    return ObjectName.Parse(accessPoint).FederalApplicationName == _objectName.ToString() &&
                           accessPoint == origin;
                }).Count();
            if (_data.textEventSources.count != textEventSources2)
            {
                verified = false;
                log("TextSource", _data.textEventSources.count, textEventSources2);
            }

            var embeddedStorages = TradingHelper.GetApplicationOffersByAccessPoint(ThOfferType.Make("MultimediaStorage"), $"{_objectName}/").Count();
            if (_data.embeddedStorages.count != embeddedStorages)
            {
                verified = false;
                log("MultimediaStorage", _data.embeddedStorages.count, embeddedStorages);
            }

            return verified;
        }

        /// <summary>
        /// Picks a link builder from the runtime type of the collection. The I/O device test runs
        /// first, so I/O devices get their own builder even if they would also pass the
        /// related-unit test; anything else gets the generic builder.
        /// </summary>
        private IUnitLinkBuilder createBuilder<T> (IEnumerable<T> items) where T : BaseUnit
        {
            if (items is IEnumerable<IoDeviceUnit> ioDeviceItems)
            {
                return new IoDeviceLinkBuilder(this, ioDeviceItems);
            }

            if (items is IEnumerable<RelatedBaseUnit> relatedBaseUnitItems)
            {
                return new RelatedLinkBuilder<RelatedBaseUnit>(this, relatedBaseUnitItems);
            }

            return new UnitLinkBuilder<T>(this, items);
        }

        /// <summary>
        /// Builds the default links for every child kind except video channels and device nodes;
        /// called after initialize has filled the collections.
        /// </summary>
        private void createDefaultLinks()
        {
            createBuilder(Microphones).Build();
            createBuilder(Telemetries).Build();
            createBuilder(Speakers).Build();
            createBuilder(TextEventSources).Build();
            createBuilder(EmbeddedStorages).Build();
            createBuilder(IoDevices).Build();
        }

        /// <summary>
        /// Returns the value of the first property with the given name cast to T, or null when
        /// there is none. A value of another type throws InvalidCastException.
        /// </summary>
        private T getOfferPropertyByName<T>(SOffer o, string name) where T : class
        {
            foreach (_Property prop in o.Properties)
            {
                if (prop.name == name)
                {
                    return (T)prop.value.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds _links and _defaultArchives from stored meta offers. Both are cleared first, so
        /// a null offer list leaves them empty and also skips the pending I/O notification.
        /// </summary>
        private void updateLogicalLinksAndDefultArchives(IEnumerable<SOffer> metaOffers)
        {
            _links.Clear();
            _defaultArchives.Clear();
            if (metaOffers == null)
            {
                return;
            }

            // After AddLink or DeleteLink, each enabled I/O device is told its meta offer
            // configuration changed, as a bool "1" under META_OFFERS_CONFIG_CHANGED_FORMAT; the
            // flag is then cleared so the notice goes out once.
            if (_sendMetaOffersChangedToConfigurable)
            {
                List<_Property> ioConfigPropsToSend = new List<_Property>();
                foreach (IoDeviceConfig ioConfig in _data.ioDevices.Data)
                {
                    if (ioConfig.Enabled)
                    {
                        ioConfigPropsToSend.Add(new _Property(
                            String.Format(META_OFFERS_CONFIG_CHANGED_FORMAT, ioConfig.id),
                            new Any(new garvito.ru.InfraServer.StructuredConfig.DrarerexParam(
                                "bool",
                                "1"))));
                    }
                }

                SendToConfigurable(ioConfigPropsToSend.ToArray(), true);
                _sendMetaOffersChangedToConfigurable = false;
            }

            string archiveOfferName = OfferBase.GetOfferAttribute(typeof(Offers.DefaultArchiveTag)).Name;
            foreach (SOffer offer in metaOffers)
            {
                if (offer.Name == archiveOfferName)
                {
                    string archiveName = getOfferPropertyByName<string>(offer, "archive");
                    string accessPoint = getOfferPropertyByName<string>(offer, OffersPropertyNames.PropertyName.ACCESS_POINT);
                    // Dictionary.Add throws on a second archive for the same access point; the
                    // exception is logged and the first archive stays in place.
                    try
                    {
                        _defaultArchives.Add(accessPoint, archiveName);
                    }
                    catch (ArgumentException e)
                    {
                        Log.Error(e, "In configuration used more than one default archive for one camera: {0}, added archive: {1}, adding archive: {2}", accessPoint, _defaultArchives[accessPoint], archiveName); 
                    }
                }

                if (offer.Name == "Association")
                {
                    const int LINKED_ACCESS_POINT_INDEX = 0;
                    const int TARGETS_INDEX = 1;
                    string link;
                    string[] targets;
                    // As in setMemberships, the two properties can come in either order, and the
                    // first property's name tells which index holds the linked access point.
                    if (offer.Properties[0].name == "access_point")
                    {
                        link = (string)offer.Properties[LINKED_ACCESS_POINT_INDEX].value.Value;
                        targets = (string[])offer.Properties[TARGETS_INDEX].value.Value;
                    }
                    else
                    {
                        link = (string)offer.Properties[TARGETS_INDEX].value.Value;
                        targets = (string[])offer.Properties[LINKED_ACCESS_POINT_INDEX].value.Value;
                    }

                    // Both the link and its targets are qualified. A second association for the
                    // same link throws from Dictionary.Add, since that call is not caught.
                    _links.Add(NamesConverter.Qualify(link), new List<string>(targets).ConvertAll(i => NamesConverter.Qualify(i)));
                }
            }
        }

        private bool linkExists(string videoChannelId, string unitId)
        {
            // A channel without any links counts as not linked.
            return _links.ContainsKey(videoChannelId) && _links[videoChannelId].Contains(unitId);
        }

        /// <summary>
        /// Converts internal representation to device configuration structure
        /// </summary>
        private void device2Data()
        {
            _data.DriverName = _deviceType.Driver.Name;
            _data.Version = _deviceType.Driver.Version.ToString();
            // Only browsable dynamic properties go into the device's public parameters.
            _data.deviceParams.Data = DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.Yes);

            _data.videoChannels.Data = videoChannels2Data();
            _data.microphones.Data = microphones2Data();
            _data.telemetries.Data = telemetries2Data();
            _data.ioDevices.Data = ioDevices2Data();
            _data.speakers.Data = speakers2Data();
            _data.textEventSources.Data = textEventSources2Data();
            _data.embeddedStorages.Data = embeddedStorages2Data();
            _data.deviceNodes.Data = deviceNodes2Data(DeviceNodes);
            // Meta parameters are serialized after the child arrays are written.
            _data.metaParams = MetaParametersSerializer.Serialize(this);
        }

        /// <summary>
        /// Serializes each video channel with its streams and detectors. Detector meta parameters
        /// are attached after GetConfig builds each detector config.
        /// </summary>
        private VideoChannelConfig[] videoChannels2Data()
        {
            List<VideoChannelConfig> result =
                new List<VideoChannelConfig>();

            foreach (VideoChannelUnit channel in VideoChannels)
            {
                VideoChannelConfig channelConfig =
                    new VideoChannelConfig
                    {
                        Id = channel.ChannelId,
                        Enabled = channel.Enabled,
                        publicParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(channel, BrowsableAttribute.Yes) },
                        metaParams = MetaParametersSerializer.Serialize(channel),
                        streamings = { Data = videoStreaming2Data(channel) }
                    };
                
                List<EmbeddedDetectorConfig> detectors = new List<EmbeddedDetectorConfig>();
                foreach (DeviceDetectorUnit detector in channel.Detectors)
                {
                    EmbeddedDetectorConfig detectorConfig = detector.GetConfig();
                    detectors.Add(detectorConfig);
                    detectorConfig.metaParams = MetaParametersSerializer.Serialize(detector);
                }

                channelConfig.detectors.Data = detectors.ToArray();

                // Removed detectors are copied into the config and then cleared from the channel,
                // so each removal is saved once and applyDynamicParams can tell the component to
                // disable it.
                channelConfig.removedDetectors = new List<string>(channel.RemovedDetectors);
                channel.RemovedDetectors.Clear();
                Log.Debug("Save video channel {0} {1}", channel.DisplayName, channelConfig.Id);
                result.Add(channelConfig);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Serializes the enabled flags of the channel's streams, skipping entries without a
        /// stream, and trims the trailing part. The result keeps everything up to the last enabled
        /// position and at least two entries: with enabled positions 0 and 2 of four, three entries
        /// remain; with only position 0 or none enabled, two remain.
        /// </summary>
        private static VideoStreamingConfig[] videoStreaming2Data(VideoChannelUnit vc)
        {
            List<VideoStreamingConfig> result =
                new List<VideoStreamingConfig>();
            int maxEnabledPos = 0;
            foreach (VideoStreaming.Enabler video in vc.GetVideoStreamings())
            {
                if(video.Stream == null)
                {
                    continue;
                }

                VideoStreamingConfig videoStreamingConfig =
                new VideoStreamingConfig
                {
                    Id = video.Stream.StreamId,
                    Enabled = video.Enabled,
                    Name = video.Stream.Name,
                    publicParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(video.Stream, BrowsableAttribute.Yes) },
                    metaParams = MetaParametersSerializer.Serialize(video.Stream)
                };
                 if (video.Enabled)
                {
                    maxEnabledPos = result.Count;
                }

                result.Add(videoStreamingConfig);
            }
            var slicedResult = result.Take(Math.Max(maxEnabledPos, 1) + 1);
            return slicedResult.ToArray();
        }

        private MicrophoneConfig[] microphones2Data()
        {
            List<MicrophoneConfig> result = new List<MicrophoneConfig>();
            foreach (MicrophoneUnit microphone in Microphones)
            {
                MicrophoneConfig microphoneConfig =
                    new MicrophoneConfig
                    {
                        Id = microphone.Id,
                        Enabled = microphone.Enabled,
                        publicParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(microphone, BrowsableAttribute.Yes) }
                    };
                Log.Debug("Save microphone {0}", microphoneConfig.Id);
                result.Add(microphoneConfig);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Serializes telemetry settings. Booleans are stored as 0 or 1, browsable dynamic
        /// properties as public parameters, non-browsable ones as read-only parameters, plus
        /// presets and the tag-and-track observer with one tracker entry per tracker.
        /// </summary>
        private TelemetryConfig[] telemetries2Data()
        {
            List<TelemetryConfig> result = new List<TelemetryConfig>();
            foreach (TelemetryUnit telemetry in Telemetries)
            {
                TelemetryConfig telemetryConfig =
                    new TelemetryConfig {Id = telemetry.Id, Enabled = telemetry.Enabled};
                telemetryConfig.defaultEnablePatrol = telemetry.EnablePatrol ? 1 : 0;
                telemetryConfig.patrolTimeout = telemetry.PatrolTimeout;
                telemetryConfig.savePresetsOnDevice = telemetry.SavePresetsOnDevice ? 1 : 0;
                telemetryConfig.publicParams.Data = DynamicPropertiesSerializeHelper.GetDetectorParams(telemetry, BrowsableAttribute.Yes);
                telemetryConfig.metaParams = MetaParametersSerializer.Serialize(telemetry);
                telemetryConfig.readOnlyParams.Data = DynamicPropertiesSerializeHelper.GetDetectorParams(telemetry, BrowsableAttribute.No);
                telemetryConfig.presets.Data = telemetry.Presets;
                {
                    TelemetryConfig debugObj = telemetryConfig;
                    Log.Debug("Save telemetry {0}", debugObj.Id);
                }
                telemetryConfig.observer = new SObserverConfig();
                telemetryConfig.observer.mode = (int) telemetry.TagTrackPriority;
                telemetryConfig.observer.frequency = telemetry.TagTrackFrequency;
                TrackerConfig[] tracker_infos =
                    new TrackerConfig[telemetry.TagTrackTrackers.Count];
                int i = 0;
                foreach (Tracker t in telemetry.TagTrackTrackers)
                {
                    TrackerConfig conf = new TrackerConfig();
                    conf.data_source = t.corbaName;
                    CalibrationConfig[] c =
                        new CalibrationConfig[t.calibration.Length];
                    int j = 0;
                    foreach (PointCalibration pc in t.calibration)
                    {
                        PointCalibration p = pc;
                        CalibrationConfig d =
                            new CalibrationConfig();
                        d.decart_point = new DecartPointConfig();
                        d.decart_point.x = p.pd.x;
                        d.decart_point.y = p.pd.y;
                        d.ptz_point = new PtzPointConfig();
                        d.ptz_point.pan = p.pp.pan;
                        d.ptz_point.tilt = p.pp.tilt;
                        d.ptz_point.zoom = p.pp.zoom;
                        d.ptz_point.mask = p.pp.mask;
                        c[j] = d;
                        j++;
                    }

                    conf.calibration_infos = new BoostVector<CalibrationConfig>(c);
                    // Prediction time and command timeout are telemetry-wide, so every tracker
                    // gets the same values; data2Telemetries reads them back from the first
                    // tracker.
                    conf.prediction_time = telemetry.TagTrackPredictionTime;
                    conf.time_between_PTZ_commands = telemetry.TagTrackPTZCommandTimeout;
                    tracker_infos[i] = conf;
                    i++;
                }

                telemetryConfig.observer.trackers = new BoostVector<TrackerConfig>(
                    tracker_infos);

                result.Add(telemetryConfig);
            }

            return result.ToArray();
        }

        private IoDeviceConfig[] ioDevices2Data()
        {
            List<IoDeviceConfig> result = new List<IoDeviceConfig>();
            foreach (IoDeviceUnit ioDevice in IoDevices)
            {
                IoDeviceConfig ioDeviceConfig =
                    new IoDeviceConfig {id = ioDevice.Id};

                List<RayConfig> rayConfigs =
                    new List<RayConfig>();
                foreach (RayUnit ray in ioDevice.Rays)
                {
                    // The last constructor argument is true when the ray's normal state is a
                    // grounded circuit and false for an open circuit; relays use the same rule.
                    RayConfig rayConfig =
                        new RayConfig(ray.Id, ray.Enabled,
                            ray.NormalState == ECircuitState.GroundedCircuit);
                    Log.Debug("Save ray {0}", rayConfig.id);
                    rayConfigs.Add(rayConfig);
                }

                ioDeviceConfig.rays.Data = rayConfigs.ToArray();

                List<RelayConfig> relayConfigs =
                    new List<RelayConfig>();
                foreach (RelayUnit relay in ioDevice.Relays)
                {
                    RelayConfig relayConfig =
                        new RelayConfig(relay.Id, relay.Enabled,
                            relay.NormalState == ECircuitState.GroundedCircuit);
                    Log.Debug("Save relay {0}", relayConfig.id);
                    relayConfigs.Add(relayConfig);
                }

                ioDeviceConfig.relays.Data = relayConfigs.ToArray();

                ioDeviceConfig.Enabled = ioDevice.Enabled;
                ioDeviceConfig.publicParams.Data = DynamicPropertiesSerializeHelper.GetDetectorParams(ioDevice, BrowsableAttribute.Yes);
                ioDeviceConfig.metaParams = MetaParametersSerializer.Serialize(ioDevice);
                result.Add(ioDeviceConfig);
            }

            return result.ToArray();
        }

        private SpeakerConfig[] speakers2Data()
        {
            List<SpeakerConfig> result = new List<SpeakerConfig>();
            foreach (SpeakerUnit speaker in Speakers)
            {
                SpeakerConfig speakerConfig =
                    new SpeakerConfig(speaker.Id)
                    {
                        Enabled = speaker.Enabled,
                        publicParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(speaker, BrowsableAttribute.Yes) },
                        privateParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(speaker, BrowsableAttribute.No) }
                    };

                Log.Debug("Save speakers {0}", speakerConfig.Id);
                result.Add(speakerConfig);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Serializes text event sources. The font is split into family name, size and style
        /// number, and colors are stored as ARGB integers so data2TextEventSources can rebuild
        /// them.
        /// </summary>
        private TextEventSourceConfigLatest[] textEventSources2Data()
        {
            List<TextEventSourceConfigLatest> result =
                new List<TextEventSourceConfigLatest>();
            foreach (TextEventSourceUnit textEvent in TextEventSources)
            {
                TextEventSourceConfigLatest textEventConfig =
                    new TextEventSourceConfigLatest
                    {
                        Enabled = textEvent.Enabled,
                        Font = textEvent.Font.FontFamily.Name,
                        fontSize = textEvent.Font.Size,
                        fontStyle = (int) textEvent.Font.Style,
                        Color = textEvent.Color.ToArgb(),
                        sampleDuration = textEvent.SampleDuration,
                        sampleOffset = textEvent.SampleOffset,
                        EraseAfterEnd = textEvent.EraseAfterEnd,
                        ColorBackground = textEvent.ColorBackground.ToArgb(),
                        Id = textEvent.Id,
                        privateParams =
                        {
                            Data = DynamicPropertiesSerializeHelper.GetDetectorParams(textEvent,BrowsableAttribute.No)
                        },
                        publicParams =
                        {
                            Data = DynamicPropertiesSerializeHelper.GetDetectorParams(textEvent, BrowsableAttribute.Yes)
                        },
                        metaParams = MetaParametersSerializer.Serialize(textEvent),
                        Links = {Data = formatLinks2Data(textEvent)}
                    };

                result.Add(textEventConfig);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Serializes overlay links. Color and font come from the owning text event source, not
        /// from each link, so all links of one source share them.
        /// </summary>
        private FormatLinkConfig[] formatLinks2Data(TextEventSourceUnit tes)
        {
            List<FormatLinkConfig> result =
                new List<FormatLinkConfig>();
            foreach (FormatLink link in tes.Links)
            {
                FormatLinkConfig linkConfig = new FormatLinkConfig();
                linkConfig.Source = link.Source;
                linkConfig.Id = link.Id;
                linkConfig.Format.Opacity = link.Format.Opacity;
                linkConfig.Format.Position = new ScreenPositionConfig(link.Format.Position.X,
                    link.Format.Position.Y, link.Format.Position.Width, link.Format.Position.Height);
                linkConfig.Format.KeyWords.Data = keyWords2Data(link.Format.Words);
                linkConfig.Format.Color = tes.Color.ToArgb();
                linkConfig.Format.Font = tes.Font.FontFamily.Name;
                linkConfig.Format.FontStyle = (int) tes.Font.Style;
                linkConfig.Format.FontSize = tes.Font.Size;
                result.Add(linkConfig);
            }

            return result.ToArray();
        }

        private KeyWordConfig[] keyWords2Data(IEnumerable<KeyWord> keyWords)
        {
            List<KeyWordConfig> result = new List<KeyWordConfig>();
            foreach (KeyWord keyWord in keyWords)
            {
                KeyWordConfig keyWordConfig = new KeyWordConfig();

                keyWordConfig.IsCaseSensitive = keyWord.IsCaseSensitive;
                keyWordConfig.IsForFullString = keyWord.IsForFullString;
                keyWordConfig.Text = keyWord.Text;
                keyWordConfig.Color = keyWord.Color.ToArgb();
                keyWordConfig.ColorBackground = keyWord.ColorBackground.ToArgb();
                keyWordConfig.ColorBackgroundEnabled = keyWord.ColorBackgroundEnabled;
                result.Add(keyWordConfig);
            }

            return result.ToArray();
        }

        private EmbeddedStorageConfig[] embeddedStorages2Data()
        {
            List<EmbeddedStorageConfig> result =
                new List<EmbeddedStorageConfig>();

            foreach (EmbeddedStorageUnit storage in EmbeddedStorages)
            {
                // The two cache settings are added to the storage's meta parameters as integer
                // parameters; data2EmbeddedStorages parses them back by name.
                List<DetectorParams> metaParams = new List<DetectorParams>(2);
                metaParams.Add(new DetectorParams("cacheDepth", DetectorParams.typeEnum.INT, storage.CacheDepthDays, false));
                metaParams.Add(new DetectorParams("cacheUpdatePeriod", DetectorParams.typeEnum.INT,
                    storage.CacheUpdatePeriodSeconds, false));

                EmbeddedStorageConfig storageConfig =
                    new EmbeddedStorageConfig
                    {
                        Enabled = storage.Enabled,
                        displayId = (uint) storage.Id,
                        publicParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(storage, BrowsableAttribute.Yes) },
                        privateParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(storage, BrowsableAttribute.No) }
                    };
                storageConfig.metaParams.Data = storageConfig.metaParams.Data.Concat(metaParams).ToArray();
                result.Add(storageConfig);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Serializes device nodes recursively, so each node's children become its config's
        /// children.
        /// </summary>
        protected DeviceNodeConfig[] deviceNodes2Data(IEnumerable<DeviceNodeUnit> nodes)
        {
            List<DeviceNodeConfig> result = new List<DeviceNodeConfig>();

            foreach (DeviceNodeUnit node in nodes)
            {
                DeviceNodeConfig nodeConfig = new DeviceNodeConfig
                {
                    Enabled = node.Enabled,
                    id = node.Id,
                    deviceNodeId = node.TypeId,
                    privateParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(node, BrowsableAttribute.No) },
                    publicParams = { Data = DynamicPropertiesSerializeHelper.GetDetectorParams(node, BrowsableAttribute.Yes) },
                    metaParams = MetaParametersSerializer.Serialize(node)
                };
                nodeConfig.children.Data = deviceNodes2Data(node.ChildNodes);
                result.Add(nodeConfig);
            }

            return result.ToArray();
        }

        /// <summary>
        ///  Data to internal
        /// </summary>
        protected virtual void data2Device(SMetaConfig metaConfig)
        {
            // Fills the units from _data. Device parameters and meta parameters go first, then
            // each child kind; children missing from the current equipment are skipped with a log
            // entry. Device nodes are rebuilt from config only when a device type is known.
            if (_data.deviceParams.Data != null)
            {
                updatePublicParams(this, _data.deviceParams.Data);
            }

            MetaParametersSerializer.Deserialize(_data.metaParams, this);

            data2VideoChannels();
            data2Microphones();
            data2Telemetries();
            data2IoDevices();
            data2Speakers();
            data2TextEventSources();
            data2EmbeddedStorages();
            // A new discovered-node unit replaces the previous one on every load.
            _discoveredUnit = new DiscoveredDeviceNodeUnit(this, 0);
            if (_deviceType != null)
            {
                data2DeviceNodes(_deviceType.DeviceNodes, DeviceNodes, _data.deviceNodes.Data, this);
            }

            // All units are marked clean and the restart flag is cleared, so the load itself does
            // not count as an edit.
            setUptodateStatusRecursively(UptodateStatus.Clean);
            IsRestartRequired = false;

            //always call after set Uptodate status
            foreach (BaseUnit unit in AllUnitCollection)
            {
                unit.Permissions.Load(metaConfig.AccessControlList);
            }
        }

        /// <summary>
        /// Applies stored settings to existing video channels. Channels absent from the current
        /// topology are skipped; stream settings are matched by stream id and detectors by their
        /// "Guid" private parameter.
        /// </summary>
        private void data2VideoChannels()
        {
            foreach (VideoChannelConfig videoChConfig in _data.videoChannels.Data)
            {
                Log.Debug("Load video channels {0} dynamic properties. Enabled: {1}", videoChConfig.Id,
                    videoChConfig.Enabled);
                VideoChannelUnit video = VideoChannels.Find(videoChConfig.Id.ToString());
                if (video != null)
                {
                    updatePublicParams(video, videoChConfig.publicParams.Data);
                    MetaParametersSerializer.Deserialize(videoChConfig.metaParams, video);
                    video.Enabled = videoChConfig.Enabled;
                    // Generic devices refresh their stream count before stream names and settings
                    // are applied.
                    if (IsGenericDevice())
                    {
                        video.UpdateStreamingCount();
                    }

                    // Stream names come from four fixed positions in the stored stream array, one
                    // per logical role.
                    data2VideoStreaming(videoChConfig, VideoChannelUnit.NGPStreamIdEnum.RegistrationStream, video, (vc, name) => vc.RegistrationStreamingName = name);
                    data2VideoStreaming(videoChConfig, VideoChannelUnit.NGPStreamIdEnum.RepresentationStream, video, (vc, name) => vc.RepresentationStreamingName = name);
                    data2VideoStreaming(videoChConfig, VideoChannelUnit.NGPStreamIdEnum.HighResAuxRawStream, video, (vc, name) => vc.HighResAuxRawStreamingName = name);
                    data2VideoStreaming(videoChConfig, VideoChannelUnit.NGPStreamIdEnum.LowResAuxRawStream, video, (vc, name) => vc.LowResAuxRawStreamingName = name);

                    for (int i = 0; i < videoChConfig.streamings.count; i++)
                    {
                        VideoStreaming stream = video.GetStreamingById(videoChConfig.streamings.Data[i].Id);
                        if (stream != null)
                        {
                            updatePublicParams(stream, videoChConfig.streamings.Data[i].publicParams.Data);
                            MetaParametersSerializer.Deserialize(videoChConfig.streamings.Data[i].metaParams, stream);
                        }
                    }
                    foreach (EmbeddedDetectorConfig detectorConfig in videoChConfig.detectors.Data)
                    {
                        DetectorParams displayIdInfo = Array.Find(
                            detectorConfig.PrivateParams,
                            p => p.Name == "Guid");

                        if (displayIdInfo != null)
                        {
                            DeviceDetectorUnit detector = video.Detectors.Find(displayIdInfo.Value);

                            // A detector unknown to the channel is created by the first factory
                            // whose TypeName equals the stored detector name. Detectors without a
                            // "Guid" parameter or without a matching factory are skipped.
                            if (detector == null)
                            {
                                foreach (IUnitCollectionItemFactory factory in video.Detectors.SupportedTypes)
                                {
                                    if (factory.TypeName == detectorConfig.Name)
                                    {
                                        detector = (DeviceDetectorUnit)factory.CreateInstance();
                                        break;
                                    }
                                }
                            }

                            if (detector != null)
                            {
                                detector.Configure(detectorConfig);
                                MetaParametersSerializer.Deserialize(detectorConfig.metaParams, detector);
                                video.Detectors.Add(detector.Guid, detector);
                                Log.Debug(
                                    "Load detector {0} {1}. Enabled: {2}",
                                    detector.DetectorType.Id,
                                    detector.DetectorTypeName,
                                    detector.Enabled);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Reads the stream at the position given by streamId. When the config has too few streams,
        /// or the stream id is unknown to the channel, the name is set to null: with two stored
        /// streams, position 2 gives null.
        /// </summary>
        private void data2VideoStreaming(VideoChannelConfig cfg, VideoChannelUnit.NGPStreamIdEnum streamId, VideoChannelUnit videoChannelUnit, FSetVideoStreamingName @set)
        {
            if (cfg.streamings.count <= (int)streamId)
            {
                @set(videoChannelUnit, null);
                return;
            }
            var stream = videoChannelUnit.GetStreamingById(cfg.streamings.Data[(int)streamId].Id);
            @set(videoChannelUnit, stream != null ? stream.Name : null);   
        }

        private void data2Microphones()
        {
            foreach (MicrophoneConfig microConfig in _data.microphones.Data)
            {
                MicrophoneUnit micro = Microphones.Find(microConfig.Id.ToString());
                if (micro != null)
                {
                    Log.Debug("Load microphones {0} dynamic properties. Enabled: {1}", microConfig.Id,
                        microConfig.Enabled);
                    micro.Enabled = microConfig.Enabled;
                    updatePublicParams(micro, microConfig.publicParams.Data);
                }
                else
                {
                    Log.Debug("find microphone {0} failed", microConfig.Id);
                }
            }
        }

        /// <summary>
        /// Restores telemetry settings. Stored 0 means false and any other value true. The tracker
        /// list is rebuilt from scratch, and prediction time and command timeout are taken from the
        /// first tracker only.
        /// </summary>
        private void data2Telemetries()
        {
            foreach (TelemetryConfig telemetryConfig in _data.telemetries.Data)
            {
                TelemetryUnit telemetry = Telemetries.Find(telemetryConfig.Id.ToString());
                if (telemetry != null)
                {
                    Log.Debug("Load telemetries {0} dynamic properties. Enabled: {1}", telemetryConfig.Id,
                        telemetryConfig.Enabled);
                    telemetry.Enabled = telemetryConfig.Enabled;
                    telemetry.EnablePatrol = telemetryConfig.defaultEnablePatrol == 0 ? false : true;
                    telemetry.PatrolTimeout = telemetryConfig.patrolTimeout;
                    telemetry.SavePresetsOnDevice = telemetryConfig.savePresetsOnDevice == 0 ? false : true;

                    telemetry.TagTrackPriority = (TagTrackPriority)telemetryConfig.observer.mode;
                    telemetry.TagTrackFrequency = telemetryConfig.observer.frequency;
                    // The list is replaced even when no trackers are stored, so old trackers never
                    // survive a reload.
                    telemetry.TagTrackTrackers = new List<Tracker>();

                    if (telemetryConfig.observer.trackers != null)
                    {
                        foreach (TrackerConfig conf in telemetryConfig.observer.trackers.Data)
                        {
                            PointCalibration[] calibrations = new PointCalibration[conf.calibration_infos.count];
                            int i = 0;
                            foreach (CalibrationConfig cal in conf.calibration_infos.Data)
                            {
                                calibrations[i] =
                                    new PointCalibration(
                                        new PointDecart(cal.decart_point.x, cal.decart_point.y),
                                        new PointPtz(cal.ptz_point.pan, cal.ptz_point.tilt, cal.ptz_point.zoom,
                                            cal.ptz_point.mask));
                                i++;
                            }

                            Tracker t = new Tracker(conf.data_source, 0, 0, calibrations);
                            telemetry.TagTrackTrackers.Add(t);
                        }

                        if (telemetryConfig.observer.trackers.Data.Length > 0)
                        {
                            telemetry.TagTrackPredictionTime =
                                telemetryConfig.observer.trackers.Data[0].prediction_time;
                            telemetry.TagTrackPTZCommandTimeout =
                                telemetryConfig.observer.trackers.Data[0].time_between_PTZ_commands;
                        }
                    }

                    updatePublicParams(telemetry, telemetryConfig.publicParams.Data);
                    MetaParametersSerializer.Deserialize(telemetryConfig.metaParams, telemetry);

                    telemetry.Presets = telemetryConfig.presets.Data;
                }
                else
                {
                    Log.Debug("find telemetry {0} failed", telemetryConfig.Id);
                }
            }
        }

        private void data2IoDevices()
        {
            foreach (IoDeviceConfig ioDevConfig in _data.ioDevices.Data)
            {
                IoDeviceUnit ioDevice = IoDevices.Find(ioDevConfig.id.ToString());
                if (ioDevice != null)
                {
                    // I/O devices use SetEnabled rather than the Enabled setter.
                    ioDevice.SetEnabled(ioDevConfig.Enabled);
                    updatePublicParams(ioDevice, ioDevConfig.publicParams.Data);

                    foreach (RayConfig rayConf in ioDevConfig.rays.Data)
                    {
                        RayUnit ray = ioDevice.Rays.Find(rayConf.id.ToString());
                        if (ray != null)
                        {
                            Log.Debug("Load ray {0}:{1} dynamic properties. Enabled: {2}", ioDevConfig.id, rayConf.id,
                                rayConf.Enabled);
                            ray.Enabled = rayConf.Enabled;
                            // A stored true means grounded circuit and false means open circuit,
                            // mirroring ioDevices2Data.
                            ray.NormalState = rayConf.NormalState ? ECircuitState.GroundedCircuit : ECircuitState.OpenCircuit;
                        }
                        else
                        {
                            Log.Debug("find ray {0}:{1} failed", ioDevConfig.id, rayConf.id);
                        }
                    }

                    foreach (RelayConfig rellayConf in ioDevConfig.relays.Data)
                    {
                        RelayUnit relay = ioDevice.Relays.Find(rellayConf.id.ToString());
                        if (relay != null)
                        {
                            Log.Debug("Load relay {0}:{1} dynamic properties. Enabled: {2}", ioDevConfig.id,
                                rellayConf.id, rellayConf.Enabled);
                            relay.Enabled = rellayConf.Enabled;
                            relay.NormalState = rellayConf.NormalState ? ECircuitState.GroundedCircuit : ECircuitState.OpenCircuit;
                        }
                        else
                        {
                            Log.Debug("find relay {0}:{1} failed", ioDevConfig.id, rellayConf.id);
                        }
                    }
                }
                else
                {
                    Log.Debug("find io device {0} failed", ioDevConfig.id);
                }
            }
        }

        private void data2Speakers()
        {
            foreach (SpeakerConfig speakerConfig in _data.speakers.Data)
            {
                SpeakerUnit speaker = Speakers.Find(speakerConfig.Id.ToString());
                if (speaker != null)
                {
                    Log.Debug("Load speakers {0} dynamic properties. Enabled: {1}", speakerConfig.Id,
                        speakerConfig.Enabled);
                    speaker.Enabled = speakerConfig.Enabled;
                    updatePublicParams(speaker, speakerConfig.publicParams.Data);
                }
                else
                {
                    Log.Debug("find speaker {0} failed", speakerConfig.Id);
                }
            }
        }

        private void data2TextEventSources()
        {
            foreach (TextEventSourceConfigLatest textEventConfig in _data.textEventSources.Data)
            {
                TextEventSourceUnit textEventSource = TextEventSources.Find(textEventConfig.Id.ToString());
                if (textEventSource != null)
                {
                    textEventSource.Enabled = textEventConfig.Enabled;
                    // Rebuilds the font from its family name, size and style, and colors from
                    // their ARGB integers.
                    textEventSource.Font =
                        new Font(textEventConfig.Font, textEventConfig.FontSize,
                            (FontStyle) textEventConfig.FontStyle);
                    textEventSource.Color = Color.FromArgb(textEventConfig.Color);
                    textEventSource.SampleDuration = textEventConfig.sampleDuration;
                    textEventSource.SampleOffset = textEventConfig.sampleOffset;
                    textEventSource.EraseAfterEnd = textEventConfig.EraseAfterEnd;
                    textEventSource.ColorBackground = Color.FromArgb(textEventConfig.ColorBackground);
                    updatePublicParams(textEventSource, textEventConfig.publicParams.Data);
                    // Both public and private parameters are applied through the same routine.
                    updatePublicParams(textEventSource, textEventConfig.privateParams.Data);
                    MetaParametersSerializer.Deserialize(textEventConfig.metaParams, textEventSource);

                    bool isNew = false;
                    List<FormatLink> links = new List<FormatLink>();
                    foreach (FormatLinkConfig linkConfig in textEventConfig.Links.Data)
                    {
                        FormatLink link = new FormatLink();
                        link.Source = linkConfig.Source;
                        link.Format.Opacity = linkConfig.Format.Opacity;
                        link.Format.Position = new ReadOnlyRectangleF(linkConfig.Format.Position.X,
                            linkConfig.Format.Position.Y, linkConfig.Format.Position.Width,
                            linkConfig.Format.Position.Height);
                        foreach (KeyWordConfig keyWordConfig in linkConfig.Format.KeyWords.Data)
                        {
                            KeyWord kw = new KeyWord();
                            kw.IsCaseSensitive = keyWordConfig.IsCaseSensitive;
                            kw.IsForFullString = keyWordConfig.IsForFullString;
                            kw.Text = keyWordConfig.Text;
                            kw.Color = Color.FromArgb(keyWordConfig.Color);
                            kw.ColorBackground = Color.FromArgb(keyWordConfig.ColorBackground);
                            kw.ColorBackgroundEnabled = keyWordConfig.ColorBackgroundEnabled;
                            link.Format.Words.Add(kw);
                        }

                        if (!(textEventSource.Links.Any(l => l.Id == link.Id)))
                        {
                            isNew = true;
                        }

                        links.Add(link);
                    }

                    // The link list is replaced when any loaded link has an id the source does not
                    // yet have, or when the source holds more links than were loaded; otherwise
                    // the current links are kept.
                    if (isNew || textEventSource.Links.Count > links.Count)
                    {
                        textEventSource.Links.Clear();
                        textEventSource.Links.AddRange(links);
                    }
                }
                else
                {
                    Log.Info("Find text event source {0} is failed", textEventConfig.Id);
                }
            }
        }

        private void data2EmbeddedStorages()
        {
            foreach (EmbeddedStorageConfig storageConfig in _data.embeddedStorages.Data)
            {
                EmbeddedStorageUnit storage = EmbeddedStorages.Find(storageConfig.displayId.ToString());

                if (storage != null)
                {
                    updatePublicParams(storage, storageConfig.publicParams.Data);
                    DetectorParams cacheDepth =
                        storageConfig.metaParams.Data.FirstOrDefault(t => t.Name == "cacheDepth");
                    if (cacheDepth != null)
                    {
                        // int.Parse throws on a non-numeric stored value.
                        storage.CacheDepthDays = int.Parse(cacheDepth.Value);
                    }

                    DetectorParams cacheUpdatePeriod =
                        storageConfig.metaParams.Data.FirstOrDefault(t => t.Name == "cacheUpdatePeriod");
                    if (cacheUpdatePeriod != null)
                    {
                        storage.CacheUpdatePeriodSeconds = int.Parse(cacheUpdatePeriod.Value);
                    }
                }
                else
                {
                    Log.Info("Find storages failed");
                }
            }
        }

        /// <summary>
        /// Rebuilds device nodes recursively from config. Each config is matched to a node type by
        /// id; a config whose type is unknown is logged and skipped along with its whole subtree.
        /// Children are filled before the node is added to its parent collection.
        /// </summary>
        protected virtual void data2DeviceNodes(List<DeviceNodeType> types, IUnitCollection<DeviceNodeUnit> units,
            IEnumerable<DeviceNodeConfig> configs, BaseUnit parent)
        {
            foreach (var conf in configs)
            {
                DeviceNodeType type = types.Find(t => t.Id == conf.deviceNodeId);

                if (type != null)
                {
                    DeviceNodeUnit unit = new DeviceNodeUnit(this, parent, type, conf.id);
                    unit.Enabled = conf.Enabled;
                    updatePublicParams(unit, conf.publicParams.Data);
                    data2DeviceNodes(type.Children, unit.ChildNodes, conf.children.Data, unit);
                    units.Add(unit.Uid, unit);
                }
                else
                {
                    Log.Info("Find device node type {0} failed", conf.deviceNodeId);
                }
            }

        }

        /// <summary>
        /// Builds a generic device type from the stored record when no description is given,
        /// otherwise from the description text.
        /// </summary>
        private DeviceType createDeviceType(string deviceDescription)
        {
            Driver driver = new Driver(_data.DriverName, _data.Version, false);
            if (string.IsNullOrEmpty(deviceDescription))
            {
                return DeviceTypeJsonFactory.CreateDevice(driver, _data);
            }

            return DeviceTypeJsonFactory.CreateDevice(driver, deviceDescription);
        }

        /// <summary>
        /// Resolves the device type. Generic devices build their own; other devices look it up in
        /// the registry by driver name, version and model, and get null with an error log when none
        /// matches.
        /// </summary>
        private DeviceType getDeviceType(string deviceDescription)
        {
            if (IsGenericDevice())
            {
                return createDeviceType(deviceDescription);
            }

            // _data.Version must parse as a Version, otherwise the constructor throws.
            DeviceType deviceType = RepositoryManager.Get().UnitTypeRegistry.GetDeviceType(_data.DriverName,
                new Version(_data.Version),
                _data.Model);
            if (deviceType == null)
            {
                Log.Error("deviceType with version: {0}, vendor: {1}, and model: {2} for {3} is null",
                    _data.Version, _data.Vendor, _data.Model, GetUid());
                return null;
            }

            // When no model of this name lists the stored vendor, the vendor is replaced by the
            // first matching model's vendor. First throws if the type has no model with this name.
            var models = deviceType.Models.FindAll(m => m.Name == _data.Model);
            if (!models.Exists(m => m.Vendor == _data.Vendor))
            {
                _data.Vendor = models.First().Vendor;
            }

            return deviceType;
        }

        /// <summary>
        /// Finds the remote object by name and asks the ORB whether it still exists. Any exception,
        /// including a failed lookup, counts as not alive.
        /// </summary>
        private bool isServiceAliveOnServerSide(String name)
        {
            try
            {
                MarshalByRefObject obj = AdminHelper.ConfigContainer.FindExternalObject(name.ToString());
                return !OrbServices.GetSingleton().non_existent(obj);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends every dynamic parameter in _data to the running component in one batch. Groups are
        /// named after the unit: channel 0 is "VideoChannel.0", stream 1 of channel 0 is
        /// "VideoStream.0:1", ray 5 of I/O device 2 is "IORay.2:5". SavingStarted calls device2Data
        /// first so _data is current.
        /// </summary>
        protected override void applyDynamicParams()
        {
            VideoChannelUnit vc = getFirstVideoChannel();
            // A disabled device is skipped when it has a video channel whose service is no longer
            // alive.
            if (Enabled == false && vc != null && isServiceAliveOnServerSide(vc.GetUid()) == false)
            {
                return;
            }

            List<_Property> dynamicProps = new List<_Property>();
            ExtractParams("Device", _data.deviceParams.Data, ref dynamicProps);
            // The blocking flag is always sent with the device group, even when blocking is not
            // supported.
            ExtractParam("Device", new DetectorParams("blockingConfiguration", DetectorParams.typeEnum.BOOL,
                _data.BlockingConfiguration, false), ref dynamicProps);
            //Add video channel and analytics params
            foreach (VideoChannelConfig videoChannel in _data.videoChannels.Data)
            {
                Log.Debug("Applying dynamic parameters VideoChannel {0}. Enabled: {1}", videoChannel.Id,
                    videoChannel.Enabled);
                ExtractParams("VideoChannel." + videoChannel.Id.ToString(), videoChannel.publicParams.Data,
                    ref dynamicProps, videoChannel.Enabled);

                // Each detector removed since the last save is sent as disabled under its prefix
                // group.
                foreach (string removedDetector in videoChannel.removedDetectors)
                {
                    Log.Debug("Applying dynamic parameters rem-detector {0}", removedDetector);
                    ExtractParam(
                        string.Format(ANALYTICS_GROUP_PREFIX_FORMAT, videoChannel.Id, removedDetector),
                        new DetectorParams("enabled", DetectorParams.typeEnum.BOOL, false, false),
                        ref dynamicProps);
                }

                foreach (EmbeddedDetectorConfig detector in videoChannel.detectors.Data)
                {
                    // First throws when a detector lacks the "DisplayId" private parameter.
                    string detPropGroup = string.Format(
                        ANALYTICS_GROUP_FORMAT,
                        videoChannel.Id,
                        detector.Name,
                        detector.PrivateParams.First(p => p.Name == "DisplayId").Value);

                    Log.Debug(
                        "Applying dynamic parameters detector {0}. Enabled: {1}, grp={2}",
                        detector.Name,
                        detector.Enabled,
                        detPropGroup);

                    ExtractParams(detPropGroup, detector.public_params.Data, ref dynamicProps, detector.Enabled);

                    // A disabled detector sends only its own parameters, not those of its visual
                    // elements.
                    if (!detector.Enabled)
                    {
                        continue;
                    }

                    foreach (VisualElementConfig ve in detector.visual_elements.Data)
                    {
                        string veGroup = string.Format(
                            VISUAL_ELEMENT_GROUP_FORMAT,
                            videoChannel.Id,
                            detector.Name,
                            detector.PrivateParams.First(p => p.Name == "DisplayId").Value,
                            ve.Value.Name,
                            ve.Uid);

                        ExtractParam(veGroup, ve.Value, ref dynamicProps);
                        ExtractParams(veGroup, ve.Properties.Data, ref dynamicProps);
                    }
                }

                // A disabled channel sends no stream parameters.
                if (!videoChannel.Enabled)
                {
                    continue;
                }

                for (int i = 0; i < videoChannel.streamings.Data.Length; i++)
                {
                    VideoStreamingConfig videoStreaming = videoChannel.streamings.Data[i];
                    // The group uses the stream's position in the array, while the real stream id
                    // is sent separately as the "id" parameter.
                    string streamGrp = string.Format("VideoStream.{0}:{1}", videoChannel.Id, i);
                    ExtractParams(
                        streamGrp, videoStreaming.publicParams.Data, ref dynamicProps, videoStreaming.Enabled);

                    ExtractParam(
                        streamGrp, new DetectorParams("id", DetectorParams.typeEnum.INT, videoStreaming.Id, false), ref dynamicProps);
                }
            }

            foreach (MicrophoneConfig micConfig in _data.microphones.Data)
            {
                Log.Debug("Applying dynamic parameters Microphone {0}. Enabled: {1}", micConfig.Id,
                    micConfig.Enabled);
                ExtractParams("Microphone." + micConfig.Id.ToString(), micConfig.publicParams.Data, ref dynamicProps,
                    micConfig.Enabled);
            }
            //Add telemetry params
            foreach (TelemetryConfig telemetryConfig in _data.telemetries.Data)
            {
                Log.Debug("Applying dynamic parameters Telemetry {0}. Enabled: {1}", telemetryConfig.Id,
                    telemetryConfig.Enabled);
                string grpPath = "Telemetry." + telemetryConfig.Id.ToString();
                ExtractParams(grpPath, telemetryConfig.publicParams.Data, ref dynamicProps,
                    telemetryConfig.Enabled);
                ExtractParams(grpPath, telemetryConfig.metaParams.Data, ref dynamicProps);
                ExtractParam(grpPath,
                    new DetectorParams("patrolTimeout", DetectorParams.typeEnum.INT,
                        telemetryConfig.patrolTimeout, false), ref dynamicProps);
                ExtractParam(grpPath,
                    new DetectorParams("defaultEnablePatrol", DetectorParams.typeEnum.INT,
                        telemetryConfig.defaultEnablePatrol, false), ref dynamicProps);
                ExtractParam(grpPath,
                    new DetectorParams("savePresetsOnDevice", DetectorParams.typeEnum.INT,
                        telemetryConfig.savePresetsOnDevice, false), ref dynamicProps);
            }
            //Add speaker params
            foreach (SpeakerConfig speakerConfig in _data.speakers.Data)
            {
                Log.Debug("Applying dynamic parameters Speaker {0}. Enabled: {1}", speakerConfig.Id,
                    speakerConfig.Enabled);
                ExtractParams("Speaker." + speakerConfig.Id.ToString(), speakerConfig.publicParams.Data,
                    ref dynamicProps, speakerConfig.Enabled);
                ExtractParams("Speaker." + speakerConfig.Id.ToString(), speakerConfig.privateParams.Data,
                    ref dynamicProps, speakerConfig.Enabled);
            }
            //Add embedded storages params
            foreach (EmbeddedStorageConfig storageConfig in _data.embeddedStorages.Data)
            {
                ExtractParams("EmbeddedStorage." + storageConfig.displayId.ToString(),
                    storageConfig.publicParams.Data, ref dynamicProps, storageConfig.Enabled);
            }

            //Add io devices params
            foreach (IoDeviceConfig ioDeviceConfig in _data.ioDevices.Data)
            {
                ExtractParams("IO." + ioDeviceConfig.id.ToString(), ioDeviceConfig.publicParams.Data, ref dynamicProps,
                    ioDeviceConfig.Enabled);
                foreach (RayConfig ray in ioDeviceConfig.rays.Data)
                {
                    Log.Debug("Applying dynamic parameters Ray {0}. Enabled: {1}", ray.id, ray.Enabled);
                    var ioRayGrp = "IORay." + ioDeviceConfig.id.ToString() + ":" + ray.id.ToString();
                    ExtractEnabledParam(ioRayGrp, ref dynamicProps, ray.Enabled);
                    ExtractParam(ioRayGrp,
                        new DetectorParams("normalState", DetectorParams.typeEnum.INT, ray.normalState, false),
                        ref dynamicProps);
                }

                foreach (RelayConfig irelay in ioDeviceConfig.relays.Data)
                {
                    Log.Debug("Applying dynamic parameters Relay {0}. Enabled: {1}", irelay.id, irelay.Enabled);
                    var irelayGrp = "IORelay." + ioDeviceConfig.id.ToString() + ":" + irelay.id.ToString();
                    ExtractEnabledParam(irelayGrp, ref dynamicProps, irelay.Enabled);
                    ExtractParam(irelayGrp,
                        new DetectorParams("normalState", DetectorParams.typeEnum.INT, irelay.normalState, false),
                        ref dynamicProps);
                }
            }

            //Add text_event parems
            foreach (TextEventSourceConfigLatest textEventConfig in _data.textEventSources.Data)
            {
                Log.Debug("Applying dynamic parameters TextEvent {0}. Enabled: {1}", textEventConfig.Id,
                    textEventConfig.Enabled);
                ExtractParams(string.Format("TextEvent.{0}", textEventConfig.Id.ToString()),
                    textEventConfig.publicParams.Data,
                    ref dynamicProps, textEventConfig.Enabled);
                ExtractParams(string.Format("TextEvent.{0}", textEventConfig.Id.ToString()),
                    textEventConfig.metaParams.Data, ref dynamicProps);
                ExtractParam(string.Format("TextEvent.{0}", textEventConfig.Id.ToString()),
                    new DetectorParams("sampleDuration", DetectorParams.typeEnum.INT,
                        textEventConfig.sampleDuration, false), ref dynamicProps);
                ExtractParam(string.Format("TextEvent.{0}", textEventConfig.Id.ToString()),
                    new DetectorParams("sampleOffset", DetectorParams.typeEnum.INT, textEventConfig.sampleOffset,
                        false), ref dynamicProps);
            }

            // Device node parameters come last, and the whole batch is sent with a single
            // SendToConfigurable call.
            applyDynamicDeviceNodeParams(_data.deviceNodes, ref dynamicProps);
            SendToConfigurable(dynamicProps.ToArray(), false);
        }

        /// <summary>
        /// Walks the node tree depth-first and gives each node a "deviceNode:" plus uid group. An
        /// enabled node also gets ownerDeviceNode set to its parent's uid, which is empty for
        /// top-level nodes.
        /// </summary>
        private void applyDynamicDeviceNodeParams(BoostVector<DeviceNodeConfig> nodes,
            ref List<_Property> dynamicProps, string parentUid = "")
        {
            foreach (var node in nodes.Data)
            {
                string group = "deviceNode:" + node.Uid;
                Log.Debug("Applying dynamic parameters {0}. Enabled: {1}", group, node.Enabled);
                ExtractParams(group, node.publicParams.Data, ref dynamicProps, node.Enabled);
                ExtractParams(group, node.privateParams.Data, ref dynamicProps, node.Enabled);
                ExtractParams(group, node.metaParams.Data, ref dynamicProps);

                if (node.Enabled)
                {
                    ExtractParam(group, new DetectorParams("ownerDeviceNode", DetectorParams.typeEnum.STRING,
                        parentUid, false), ref dynamicProps);
                }

                applyDynamicDeviceNodeParams(node.children, ref dynamicProps, node.Uid);
            }
        }

        /// <summary>
        /// Copies parameter values onto the component's dynamic properties by name. For a generic
        /// device outside an equipment refresh, the properties that checkIfToReset selects are
        /// first reset to their defaults, so values absent from the parameters fall back to
        /// defaults.
        /// </summary>
        protected void updatePublicParams(object component, IEnumerable<DetectorParams> detectorParams)
        {
            PropertyDescriptorCollection collection =
                DynamicPropertiesTypeDescription.GetDynamicProperties(component);

            // The values of all incoming parameters are passed to Find as the parent prefixes it
            // may use when matching names.
            var availableParents = getAvailableParentUnitPropertyPrefix(detectorParams);

            if (IsGenericDevice() && !_refreshEquipmentStarted)
            {
                foreach (PropertyDescriptor propertyDescriptor in collection)
                {
                    if (checkIfToReset(propertyDescriptor))
                    {
                        if (propertyDescriptor.CanResetValue(component))
                            propertyDescriptor.ResetValue(component);
                    }
                }
            }

            foreach (DetectorParams item in detectorParams)
            {
                DynamicPropertiesSerializeHelper.SetValue(
                    component, SafeTypeDescriptor.Find(collection, item.Name, availableParents), item);
            }
        }

        private IList<string> getAvailableParentUnitPropertyPrefix(IEnumerable<DetectorParams> detectorParams)
        {
            var prefixesList = detectorParams.Select(dp => dp.Value).ToList();
            return prefixesList;
        }

        /// <summary>
        /// Creates the child units for the given device type. It returns at once when dynamic
        /// properties already exist and no refresh is running, so a second call during a normal
        /// load does nothing. A null type is logged and leaves the unit unchanged.
        /// </summary>
        private void initialize(DeviceType deviceType, bool isCreate)
        {
            if (_refreshEquipmentStarted == false && IsDynamicPropertiesInitialized)
            {
                return;
            }

            if (deviceType == null)
            {
                Log.Error("Can't initialize DeviceUnit - device type is null");
                return;
            }

            try
            {
                _deviceType = deviceType;
                List<UnitType> videoChannels = _deviceType.GetGroup("videoSource");

                foreach (UnitType videoType in videoChannels)
                {
                    VideoChannelConfig videoChConfig =
                        _data.videoChannels.Data.ToList().Find(v => v.Id == videoType.Index);
                    // Stored enabled flags decide the initial state; channels, telemetries, text
                    // event sources and storages without a stored config start disabled.
                    bool enabled = videoChConfig == null ? false : videoChConfig.Enabled;
                    VideoChannelUnit video = new VideoChannelUnit(this, (VideoSourceType)videoType, videoChannels.Count > 1, enabled);
                    VideoChannels.Add(video.ChannelId.ToString(), video);
                }

                List<UnitType> mics = _deviceType.GetGroup("audioSource");
                foreach (UnitType micType in mics)
                {
                    MicrophoneUnit mic = new MicrophoneUnit(this, micType);
                    Microphones.Add(mic.Id.ToString(), mic);
                }

                List<UnitType> telemetries = _deviceType.GetGroup("telemetry");
                foreach (UnitType telType in telemetries)
                {
                    TelemetryUnit telemetry = new TelemetryUnit(this, telType);
                    TelemetryConfig telemetryConfig =
                        _data.telemetries.Data.ToList().Find(tc => tc.Id == telType.Index);
                    telemetry.Enabled = telemetryConfig != null ? telemetryConfig.Enabled : false;
                    Telemetries.Add(telemetry.Id.ToString(), telemetry);
                }

                List<UnitType> ioDevices = _deviceType.GetGroup("ioDevice");
                foreach (UnitType ioDevType in ioDevices)
                {
                    IoDeviceUnit ioDevice = new IoDeviceUnit(this, ioDevType, isCreate);
                    IoDeviceConfig ioDeviceConfig =
                        _data.ioDevices.Data.ToList().Find(ioc => ioc.id == ioDevType.Index);
                    // I/O devices are the exception: without a stored config they start enabled.
                    if (ioDeviceConfig == null)
                    {
                        ioDevice.Enabled = true;
                    }
                    else
                    {
                        ioDevice.Enabled = ioDeviceConfig.Enabled;
                    }

                    IoDevices.Add(ioDevice.Id.ToString(), ioDevice);
                }

                List<UnitType> speakers = _deviceType.GetGroup("audioDestination");
                foreach (UnitType spkType in speakers)
                {
                    SpeakerUnit speaker = new SpeakerUnit(this, spkType);
                    Speakers.Add(speaker.Id.ToString(), speaker);
                }

                List<UnitType> textEventSources = _deviceType.GetGroup("textEventSource");
                foreach (UnitType txtEventType in textEventSources)
                {
                    TextEventSourceConfigLatest textEvent = _data.textEventSources.Data.ToList()
                        .Find(x => x.Id == txtEventType.Index);

                    TextEventSourceUnit textEventSource = new TextEventSourceUnit(
                        this, txtEventType, textEvent != null && textEvent.Enabled);

                    TextEventSources.Add(textEventSource.Id.ToString(), textEventSource);
                }

                List<UnitType> embeddedStorages = _deviceType.GetGroup("embeddedStorage");
                foreach (UnitType embeddedStorage in embeddedStorages)
                {
                    EmbeddedStorageConfig storageConfig =
                        _data.embeddedStorages.Data.ToList().Find(x => x.displayId == embeddedStorage.Index);
                    EmbeddedStorageUnit storage = new EmbeddedStorageUnit(
                        this, embeddedStorage, storageConfig != null && storageConfig.Enabled);

                    EmbeddedStorages.Add(storage.Id.ToString(), storage);
                }

                _discoveredUnit = new DiscoveredDeviceNodeUnit(this, 0);

                // Default device nodes are created only for a new device; a stored device gets its
                // nodes from data2DeviceNodes.
                if (isCreate)
                {
                    DeviceNodeUnit.CreateDefault(this, this, _deviceType.DeviceNodes);
                }
            }
            catch (NotFoundException e)
            {
                Log.Error(e, "Device initialize()");
            }

            // The dynamic property container is built from the new type even after a caught
            // exception.
            if (_deviceType != null)
            {
                InitializeDynamicPropertyContainer(_deviceType);
            }
        }

        /// <summary>
        /// Returns one past the largest id among the nodes of this type found through
        /// GetAllDeviceNodes, or 0 when there are none, so ids 0, 1 and 4 give 5.
        /// </summary>
        public uint GetFreeDeviceNodeId(string typeId)
        {
            IEnumerable<DeviceNodeUnit> allNodes = DeviceNodes.SelectMany(n => n.GetAllDeviceNodes()).Where(n => n.TypeId == typeId);
            uint nodeId = (uint)(allNodes.Any() ? allNodes.Max(n => n.Id) + 1 : 0);

            return nodeId;
        }

        /// <summary>
        /// Returns the first channel in collection order, or null when there are none.
        /// </summary>
        private VideoChannelUnit getFirstVideoChannel()
        {
            foreach (VideoChannelUnit unit in VideoChannels)
            {
                return unit;
            }

            return null;
        }

        /// <summary>
        /// Works in two passes over the property descriptors. The first collects the names that
        /// VariableReadOnlyAttribute on browsable properties points to; the second writes value
        /// into each of those named properties unless it carries VariableOnlyUserChanged.
        /// </summary>
        private static void setReadOnlyProperties(ISupportDynamicProperties obj, bool value)
        {
            PropertyDescriptorCollection collection = TypeDescriptor.GetProperties(obj);
            List<string> referensedPropertyNames = new List<string>(collection.Count);
            foreach (PropertyDescriptor propertyDescriptor in collection)
            {
                if (propertyDescriptor.Attributes.Contains(BrowsableAttribute.Yes))
                {
                    VariableReadOnlyAttribute attr =
                        propertyDescriptor.Attributes[typeof(VariableReadOnlyAttribute)] as VariableReadOnlyAttribute;
                    if (attr != null && !referensedPropertyNames.Contains(attr.PropertyName))
                    {
                        referensedPropertyNames.Add(attr.PropertyName);
                    }
                }
            }

            foreach (PropertyDescriptor propertyDescriptor in collection)
            {
                Attribute onlyUserChanged = propertyDescriptor.Attributes[typeof(VariableOnlyUserChanged)];
                if (onlyUserChanged == null && referensedPropertyNames.Contains(propertyDescriptor.Name))
                {
                    propertyDescriptor.SetValue(obj, value);
                }
            }
        }

        [Browsable(false)]
        public IEnumerable<BaseUnit> AllUnitCollection
        {
            // Builds a fresh flat list on every call: the child collections, the rays of each I/O
            // device, and the nested nodes of each device node. Relays and the device itself are
            // not included.
            get
            {
                List<BaseUnit> allUnitCollection = new List<BaseUnit>();
                allUnitCollection.AddRange(VideoChannels);
                allUnitCollection.AddRange(Microphones);
                allUnitCollection.AddRange(Telemetries);
                allUnitCollection.AddRange(IoDevices);
                foreach (IoDeviceUnit ioDeviceUnit in IoDevices)
                {
                    allUnitCollection.AddRange(ioDeviceUnit.Rays);
                }

                allUnitCollection.AddRange(TextEventSources);
                allUnitCollection.AddRange(EmbeddedStorages);
                allUnitCollection.AddRange(Speakers);
                allUnitCollection.AddRange(DeviceNodes);
                foreach (var node in DeviceNodes)
                {
                    allUnitCollection.AddRange(node.GetAllDeviceNodes());
                }

                return allUnitCollection;
            }
        }

        #endregion Private methods

        #region << Auth Stuff >>
        public override void Load()
        {
            // Loads the stored revision whose id equals the current one.
            doLoad(rev => _currRevision.Id == rev.Id);
        }

        #endregion

        /// <summary>
        /// True only when the repository marks both Login and Password read-only, compared
        /// case-insensitively; a missing device type logs a warning and gives false.
        /// </summary>
        private bool isLoginAndPasswordReadOnlyByCredentials()
        {
            if (_deviceType == null)
            {
                Log.Warn("_deviceType is null");
                return false;
            }

            return _deviceType.ReadOnlyProperties.Contains("Login", StringComparer.OrdinalIgnoreCase)
                && _deviceType.ReadOnlyProperties.Contains("Password", StringComparer.OrdinalIgnoreCase);
        }

        [Browsable(false)]
        internal TradingHelper TradingHelper
        {
            get { return _tradingHelper; }
        }

        /// <summary>
        /// Removes generic parameters from the public parameters of the device, channels, streams,
        /// microphones, telemetries, speakers, text event sources and top-level device nodes. I/O
        /// devices, storages and child nodes keep theirs.
        /// </summary>
        private void removeGenericPropsFromConfig()
        {
            _data.deviceParams.Data = getNonGenericProps(_data.deviceParams.Data);
            foreach (VideoChannelConfig videoChannelConfig in _data.videoChannels.Data)
            {
                videoChannelConfig.publicParams.Data = getNonGenericProps(videoChannelConfig.publicParams.Data);
                foreach (VideoStreamingConfig videoStreamingConfig in
                    videoChannelConfig.streamings.Data)
                {
                    videoStreamingConfig.publicParams.Data = getNonGenericProps(videoStreamingConfig.publicParams.Data);
                }
            }

            foreach (MicrophoneConfig microphoneConfig in _data.microphones.Data)
            {
                microphoneConfig.publicParams.Data = getNonGenericProps(microphoneConfig.publicParams.Data);
            }

            foreach (TelemetryConfig telemetryConfig in _data.telemetries.Data)
            {
                telemetryConfig.publicParams.Data = getNonGenericProps(telemetryConfig.publicParams.Data);
            }

            foreach (SpeakerConfig speakerConfig in _data.speakers.Data)
            {
                speakerConfig.publicParams.Data = getNonGenericProps(speakerConfig.publicParams.Data);
            }

            foreach (TextEventSourceConfigLatest textEvent in _data.textEventSources.Data)
            {
                textEvent.publicParams.Data = getNonGenericProps(textEvent.publicParams.Data);
            }

            foreach (DeviceNodeConfig nodeConfig in _data.deviceNodes.Data)
            {
                nodeConfig.publicParams.Data = getNonGenericProps(nodeConfig.publicParams.Data);
            }
        }

        /// <summary>
        /// Returns a new array holding only the parameters not marked generic, in their original
        /// order.
        /// </summary>
        private static DetectorParams[] getNonGenericProps(DetectorParams[] props)
        {
            List<DetectorParams> toKeep = new List<DetectorParams>();
            foreach (DetectorParams detectorParams in props)
            {
                if (!detectorParams.IsGeneric)
                {
                    toKeep.Add(detectorParams);
                }
            }

            return toKeep.ToArray();
        }
    }
}
