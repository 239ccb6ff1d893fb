/*
 * Base for application units that keep their settings in the configuration repository and control
 * the matching running service. Load reads the whole config packet and deserializes the main part
 * into a versioned BoostConfig type chosen from the class's NgpApplicationAttribute. It then
 * applies the meta data to the names and enabled state and hands the result to subclass hooks.
 * Save asks subclasses for data, meta offers and offers, builds a packet stamped with the current
 * revision and commits it as a create or modify change. Afterwards it starts, stops or restarts
 * the service, or pushes dynamic properties to its Configurable object. The base Load and Save run
 * under one lock and repeat on XRetry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GuiClient;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using omg.org.CORBA;
using omg.org.CosNaming;
using omg.org.CosTrading;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer.ExecutionManager_package;
using garvito.ru.InfraServer.StructuredConfig;
using garvito.ru.InfraServer._New;
using IContainer = garvito.ngp.Application.IContainer;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Each unit keeps two names: _objectName, the full access-point name used for Stop, restart
    /// and the uid, and _serviceName, the same name without the access point, used to read and
    /// commit config and to Start.
    /// </summary>
    public abstract class NgpApplicationUnit : BaseUnit, INgpApplicationUnit
    {
        public const char VENDORABLE_SPLITTER = '_';


        protected ObjectName _objectName;
        protected readonly ObjectName _serviceName;

        /// <summary>
        /// False until a load or commit succeeds; decides whether Save sends a Created or a
        /// Modified change.
        /// </summary>
        private bool _created;
        /// <summary>
        /// Null when the three-argument constructor is used; SendToConfigurable and
        /// doResetToDefaultProperties then only log a warning.
        /// </summary>
        private readonly Robust<Configurable> _configurable;
        private readonly RelativeNamesConverter _cvt;
        /// <summary>
        /// Flipped on every real change of Enabled, so disabling and then re-enabling before a save
        /// leaves it false. It starts true for a unit being created, so that unit's first save
        /// starts or stops it.
        /// </summary>
        private bool _isEnabledChanged;
        private readonly GuiClient.AdminClientHelper _adminHelper;
        private readonly object _lockThis = new object();
        /// <summary>
        /// Revision stamped on outgoing packets; a full load replaces it with the loaded packet's
        /// version.
        /// </summary>
        protected SPacketVersion _currRevision = new SPacketVersion(string.Empty);
        /// <summary>
        /// Starts true, so the first save of an enabled unit whose enabled state did not change
        /// restarts it; StartOrStopService clears it after a restart.
        /// </summary>
        private bool _isRestartRequired = true;

        protected abstract string GetEventChannel();

        protected abstract IEnumerable<SOffer> getOffers();

        protected GuiClient.AdminClientHelper AdminHelper { get { return _adminHelper; } }
        protected RelativeNamesConverter NamesConverter { get { return _cvt; } }

        /// <summary>
        /// The Robust wrapper gets a factory that looks up "&lt;federal application
        /// name&gt;/Configurable" in the container; the as cast yields null when the object found
        /// is not a Configurable.
        /// </summary>
        protected NgpApplicationUnit(bool isCreationService, string accessPoint,
            GuiClient.AdminClientHelper adminHelper, IContainer container) : this(isCreationService,
            accessPoint, adminHelper, new Robust<Configurable>(() =>
                container.FindExternalObject(string.Format("{0}/Configurable",
                    ObjectName.Parse(accessPoint).FederalApplicationName)) as Configurable))
        {
        }

        protected NgpApplicationUnit(bool isCreationService, string accessPoint,
            GuiClient.AdminClientHelper adminHelper) : this(isCreationService, accessPoint,
            adminHelper, (Robust<Configurable>)null)
        {
        }

        /// <summary>
        /// GuardBl rejects a null or empty access point before parsing. A unit created new is
        /// marked dirty at once, so the modified check does not skip its first Save.
        /// </summary>
        private NgpApplicationUnit(bool isCreationService, string accessPoint,
            GuiClient.AdminClientHelper adminHelper, Robust<Configurable> configurable) : base(null, null)
        {
            _objectName = ObjectName.Parse(GuardBl.ArgumentNotNullOrEmpty(accessPoint, "accessPoint"));
            _serviceName = _objectName.ReplaceAccessPoint(String.Empty);
            _adminHelper = adminHelper;
            _configurable = configurable;
            _cvt = new RelativeNamesConverter(accessPoint);
            _isEnabledChanged = isCreationService;

            if (isCreationService)
                SetDirty();
        }

        public static string GetNgpType<T>() where T : NgpApplicationUnit
        {
            return GetNgpType(typeof(T));
        }

        /// <summary>
        /// Inherited attributes count, so a subclass without its own NgpApplicationAttribute takes
        /// its base's; with none at all the method throws.
        /// </summary>
        private static string GetNgpType(Type type)
        {
            GuardBl.ArgumentNotNull(type, "type");
            object[] attributeArray = type.GetCustomAttributes(typeof(NgpApplicationAttribute), true);
            if (attributeArray.Length > 0)
            {
                NgpApplicationAttribute ngpApplicationAttribute = (NgpApplicationAttribute) attributeArray[0];
                return ngpApplicationAttribute.NgpApplicationType;
            }
            throw new InvalidOperationException("NgpApplicationAttribute attribute was not set for class.");
        }

        /// <summary>
        /// Same lookup as GetNgpType, but returns the launcher name instead of the application
        /// type.
        /// </summary>
        protected static string GetNgpLauncher(Type type)
        {
            GuardBl.ArgumentNotNull(type, "type");
            object[] attributeArray = type.GetCustomAttributes(typeof(NgpApplicationAttribute), true);
            if (attributeArray.Length > 0)
            {
                NgpApplicationAttribute ngpApplicationAttribute = (NgpApplicationAttribute) attributeArray[0];
                return ngpApplicationAttribute.NgpLauncher;
            }
            throw new InvalidOperationException("NgpApplicationAttribute attribute was not set for class.");
        }

        public override string GetUid()
        {
            return _objectName.ToString();
        }

        public string GetObjectTypeDotId()
        {
            return _objectName.ObjectTypeDotId;
        }

        [Browsable(false)]
        public string EventChannel
        {
            get { return GetEventChannel(); }
        }

        /// <summary>
        /// Only an actual change toggles _isEnabledChanged; assigning the current value leaves it
        /// untouched.
        /// </summary>
        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (base.Enabled != value)
                {
                    _isEnabledChanged = !_isEnabledChanged;
                    base.Enabled = value;
                }
            }
        }

        [Browsable(false)]
        public virtual bool IsRestartRequired
        {
            get { return _isRestartRequired; }
            set { _isRestartRequired = value; }
        }

        /// <summary>
        ///     Брошенные исключения перехватываются выше.
        /// </summary>
        protected bool StartOrStopService()
        {
            bool result = false;

            try
            {
                if (_isEnabledChanged && !Enabled)
                {
                    _adminHelper.ExecutionManager.Stop(_objectName.ToCosName(), false);
                    result = true;
                }

                if (IsRestartRequired && Enabled && !_isEnabledChanged)
                {
                    _adminHelper.ExecutionManager.RestartService(_objectName.ToCosName());
                    IsRestartRequired = false;
                    result = true;
                }

                if (Enabled && _isEnabledChanged)
                {
                    // Start addresses _serviceName, while Stop and RestartService use the full
                    // _objectName.
                    _adminHelper.ExecutionManager.Start(_serviceName.ToCosName(), false);
                    result = true;
                }
            }
            catch (OperationFailed ex)
            {
                // When Operation failed ignore error
                Log.Error(ex, string.Empty);
            }

            // Cleared after the attempt, also when OperationFailed was logged; any other exception
            // skips this line and leaves the flag set for the next save.
            _isEnabledChanged = false;

            return result;
        }

        /// <summary>
        /// Maps the version string read from a stored main config to the BoostConfig type
        /// registered for it in the attribute's SupportedVersions; an unknown version throws and
        /// names the service.
        /// </summary>
        protected Type dataType(string version)
        {
            object[] attributeArray = GetType().GetCustomAttributes(typeof(NgpApplicationAttribute), true);
            if (attributeArray.Length > 0)
            {
                NgpApplicationAttribute ngpApplicationAttribute = (NgpApplicationAttribute) attributeArray[0];
                if (ngpApplicationAttribute.SupportedVersions.ContainsKey(version))
                    return ngpApplicationAttribute.SupportedVersions[version];
                throw new InvalidOperationException(string.Format("'{0}' config version is not supported, see {1}", version, _serviceName));
            }
            throw new InvalidOperationException("NgpApplicationAttribute attribute was not set for class.");
        }

        internal virtual void LoadingStarted()
        {
        }

        internal virtual void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
        }

        /// <summary>
        /// Subclasses assign the data to save here; whatever is left goes straight to makePacket
        /// and MakeMainConfig.
        /// </summary>
        internal virtual void SavingStarted(ref BoostConfig data)
        {
            data = null;
        }

        internal virtual void SaveFinished()
        {
        }

        /// <summary>
        /// Example: with launcher L and weight 1/4 the id is "L~1/4"; a numerator of 0, the
        /// default, gives just "L" and ignores the denominator.
        /// </summary>
        public virtual string GetLauncherID()
        {
            int num, den;

            getApplicationWeightPerLauncher(out num, out den);

            if (num == 0)
                return $"{GetNgpLauncher(GetType())}";

            return $"{GetNgpLauncher(GetType())}~{num}/{den}";
        }

        protected virtual void getApplicationWeightPerLauncher(out int num, out int den)
        {
            num = 0; den = 1;
        }

        protected virtual NameComponent[][] getDependencies()
        {
            return new NameComponent[][]
            {
            };
        }

        /// <summary>
        /// The enabled flag is always emitted as groupName/enabled with "1" or "0", and the group's
        /// parameters follow only when it is enabled. So a disabled group "g" yields just g/enabled
        /// = "0".
        /// </summary>
        protected static void ExtractParams(string groupName, IEnumerable<DetectorParams> parameters,
            ref List<_Property> dynamicProps, bool enabled)
        {
            ExtractEnabledParam(groupName, ref dynamicProps, enabled);

            if (enabled)
                ExtractParams(groupName, parameters, ref dynamicProps);
        }

        protected static void ExtractEnabledParam(string groupName, ref List<_Property> dynamicProps, bool enabled)
        {
            dynamicProps.Add(new _Property(groupName + "/enabled", new Any(new DrarerexParam("bool", enabled ? "1" : "0"))));
        }

        protected static void ExtractParams(string groupName, IEnumerable<DetectorParams> parameters,
            ref List<_Property> dynamicProps)
        {
            foreach (DetectorParams parameter in parameters)
            {
                ExtractParam(groupName, parameter, ref dynamicProps);
            }
        }

        protected static void ExtractParam(string groupName, DetectorParams parameter,
            ref List<_Property> dynamicProps)
        {
            DrarerexParam drarerexParam = new DrarerexParam(parameter._type, parameter.Value);

            // Only the exact string "True" becomes "1"; any other value of a BOOL parameter,
            // including "true", becomes "0".
            if (parameter.Type == DetectorParams.typeEnum.BOOL)
            {
                drarerexParam.Value = drarerexParam.Value == "True" ? "1" : "0";
            }

            dynamicProps.Add(new _Property(string.Format("{0}/{1}", groupName, parameter.Name), new Any(drarerexParam)));
        }

        /// <summary>
        /// Returns true only when ApplyProperties returned normally. Failures are logged through
        /// the error handler rather than thrown, and a missing Configurable gives false with a
        /// warning.
        /// </summary>
        public bool SendToConfigurable(_Property[] props, bool isMeta = false)
        {
            bool res = false;

            Log.Debug("Start send to configurable. Properties count: {0}", props != null ? props.Length.ToString() : "NULL");

            if (_configurable != null)
            {
                _configurable.ExecuteMethod(
                    conf =>
                    {
                        conf.ApplyProperties(props, isMeta);
                        res = true;
                    },
                    ex => Log.Error(ex, "Can't apply new properties to {0}", GetUid()));
            }
            else
            {
                Log.Warn("Logic error. Configurable shouldn't be null for {0}. Do nothing", _objectName);
            }

            return res;
        }

        /// <summary>
        /// Returns the text ResetToDefaultProperties reports, or an empty string when there is no
        /// Configurable or the call fails.
        /// </summary>
        protected string doResetToDefaultProperties()
        {
            string result = string.Empty;

            if (_configurable != null)
            {
                _configurable.ExecuteMethod(
                    conf =>
                    {
                        conf.ResetToDefaultProperties(out result);
                    },
                    ex => Log.Error(ex, "Reset device parameters to default values failed", GetUid()));
            }
            else
            {
                Log.Warn("Logic error. Configurable shouldn't be null for {0}. Do nothing", _objectName);
            }

            return result;
        }

        protected virtual garvito.ru.InfraServer.SLicensedFeature[] getLicensedFeatures()
        {
            return new garvito.ru.InfraServer.SLicensedFeature[0];
        }

        /// <summary>
        /// Builds the meta part from the current state: Enabled decides auto or manual startup, a
        /// null short name falls back to APP_SHORT_FRIENDLY_NAME_FORMAT, and the long name combines
        /// the object id and the display name.
        /// </summary>
        private SMetaConfig getMetaConfig()
        {
            var meta = new SMetaConfig();

            meta.Dependencies = getDependencies();
            meta.StartupType = Enabled ? EStartupType.START_AUTO : EStartupType.START_MANUAL;
            meta.FriendlyName.ShortForm = DisplayNameShort ?? APP_SHORT_FRIENDLY_NAME_FORMAT;
            meta.FriendlyName.LongForm = BuildFriendlyName(_objectName.ObjectId, DisplayName,
                APP_SHORT_FRIENDLY_NAME_FORMAT);
            meta.LogInheritance = 0;
            meta.LauncherId = GetLauncherID();
            meta.LogStreams = new SLogStream[0];

            var features = getLicensedFeatures();

            // Licensed features are copied field by field into the repository's own
            // SLicensedFeature type; a null array leaves LicensedFeatures as the new SMetaConfig
            // had it.
            if (features != null)
            {
                var f = new garvito.ru.InfraServer._New.SLicensedFeature[features.Length];

                for (var i = 0; i < features.Length; i++)
                {
                    f[i] = new garvito.ru.InfraServer._New.SLicensedFeature(features[i].Name, features[i].Count);
                }

                meta.LicensedFeatures = f;
            }

            meta.AccessControlList = getPermissions();
            meta.GroupMembershipList = new string[0];

            return meta;
        }

        protected virtual SPermission[] getPermissions()
        {
            return new SPermission[0];
        }

        protected virtual void updateMetaOffers(ref List<SOffer> offers)
        {
        }

        /// <summary>
        /// The version tag is read first to pick the target type, then the stream is rewound so
        /// deserialization sees the whole document again. Meta offers are taken only when the
        /// packet's mask has the MetaOffers bit; otherwise the caller's value, null in doLoad, is
        /// kept.
        /// </summary>
        protected virtual void ParsePacket(SConfigPacket packet, ref BoostConfig data,
            ref SMetaConfig metaConfig, ref SOffer[] metaOffers)
        {
            using (Stream mainconfigStream = new MemoryStream(packet.Main.Data))
            {
                string type = BoostConfig.DeserializeVersion(mainconfigStream);
                mainconfigStream.Position = 0;
                data = (BoostConfig)BoostConfig.Deserialize(mainconfigStream, dataType(type));
            }
            metaConfig = packet.Meta;

            if ((packet.Mask & (int)ConfigPartMask.MetaOffers) > 0)
            {
                metaOffers = packet.MetaOffers;
            }
        }

        /// <summary>
        /// A stored short form equal to the format constant means no custom short name was kept, so
        /// the one parsed from the long form is used.
        /// </summary>
        private void parseMeta(SMetaConfig meta)
        {
            string shortForm;
            string dispName;

            ParseFriendlyName(meta.FriendlyName.LongForm, out shortForm, out dispName);

            DisplayName = dispName;
            DisplayNameShort = meta.FriendlyName.ShortForm != APP_SHORT_FRIENDLY_NAME_FORMAT
                ? meta.FriendlyName.ShortForm
                : shortForm;
            Enabled = meta.StartupType == EStartupType.START_AUTO;
            // The Enabled assignment above may have toggled the change flag. Clearing it stops the
            // next StartOrStopService from treating the loaded state as a user change.
            _isEnabledChanged = false;
        }

        internal virtual void UpdateParams(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers, IEnumerable<SOffer> offers) { }

        protected delegate bool SkipLoadFinishedDelegate(SPacketVersion v);

        /// <summary>
        /// Reads all config parts under the instance lock. When handler returns true for the
        /// packet's version, only UpdateParams runs: the meta is not applied, LoadFinished and
        /// OnLoaded are skipped and _currRevision keeps its old value. Otherwise the full load runs
        /// and the revision advances.
        /// </summary>
        protected void doLoad(SkipLoadFinishedDelegate handler)
        {
            lock (_lockThis)
            {
                LoadingStarted();

                var isComplete = false;
                while (!isComplete)
                {
                    AdminHelper.ConfigRepository.ExecuteMethod(repo =>
                    {
                        setUptodateStatusRecursively(UptodateStatus.Loading);
                        SConfigPacket packet = repo.GetConfigPart(_serviceName.ToCosName(), (int) ConfigPartMask.All);
                        BoostConfig data = null;
                        SMetaConfig meta = new SMetaConfig();
                        SOffer[] metaOffers = null;
                        ParsePacket(packet, ref data, ref meta, ref metaOffers);

                        if (handler(packet.Version))
                        {
                            UpdateParams(data, meta, metaOffers, packet.Offers);
                            
                            setUptodateStatusRecursively(UptodateStatus.Clean);

                            isComplete = true;
                            _created = true;
                            return;
                        }

                        parseMeta(meta);

                        LoadFinished(data, meta, metaOffers);

                        setUptodateStatusRecursively(UptodateStatus.Clean);

                        OnLoaded();
                        Log.Debug("[PacketRevision] load packet {0} revision {1} ==> {2}", _serviceName.ToString(),
                            _currRevision.Id, packet.Version.Id);
                        _currRevision = packet.Version;
                        _created = true;
                        isComplete = true;
                    }, e =>
                    {
                        // XRetry leaves isComplete false, so the loop reads the packet again;
                        // other errors are logged and rethrown wrapped.
                        if (e is garvito.ru.InfraServer._New.ConfigRepository_package.XRetry)
                            return;

                        Log.Error(e, string.Empty);

                        throw new StorageOperationException(e.Message, e);
                    });
                }
            }
        }

        public override void Load()
        {
            // A handler that always returns false forces the full load path.
            doLoad(v => false);
        }

        /// <summary>
        /// Does nothing when no data is modified. Otherwise subclasses first prepare meta offers
        /// and data, then the packet is built with the current revision and committed, and only
        /// after the commit is the service started, stopped or restarted.
        /// </summary>
        public override void Save()
        {
            lock(_lockThis)
            {
                if (!GetIsModifiedRecursively())
                {
                    Log.Debug("The Save operation did nothing because there are no modified data for {0}.", GetUid());
                    return;
                }

                var isComplete = false;
                while (!isComplete)
                {
                    AdminHelper.ConfigRepository.ExecuteMethod(
                        repo =>
                        {
                            setUptodateStatusRecursively(UptodateStatus.Saving);

                            var metaOffers = new List<SOffer>();
                            updateMetaOffers(ref metaOffers);

                            BoostConfig data = null;
                            SavingStarted(ref data);
                            SConfigPacket packet = makePacket(_serviceName, data, getMetaConfig(), getOffers(), metaOffers);
                            // The same GUID appears in the log line and in the commit comment,
                            // which ties the two together.
                            Guid uniqueId = Guid.NewGuid();

                            SChangeSet change = MakeChangeset(packet, !_created);

                            Log.Info("[PacketRevision] Commit changed {0} revision {1} guid {2}",
                                _serviceName.ToString(), _currRevision.Id, uniqueId);

                            repo.Commit(change, "Save from BL: " + uniqueId);

                            _created = true;
                            isComplete = true;
                            
                            // Dynamic parameters are pushed only when StartOrStopService reports
                            // no stop, restart or start and the unit is not a generic device.
                            if (!StartOrStopService() && !IsGenericDevice())
                            {
                                applyDynamicParams();
                            }

                            SaveFinished();

                            setUptodateStatusRecursively(UptodateStatus.Clean);

                            OnSaved();
                        },
                        e =>
                        {
                            if (e is garvito.ru.InfraServer._New.ConfigRepository_package.XRetry)
                                return;

                            Log.Debug("Could not commit new configuration, an error occurred");

                            throw new StorageOperationException(e.Message, e);
                        });
                }
            }
        }

        protected virtual void applyDynamicParams()
        {
        }

        public virtual bool IsGenericDevice()
        {
            return false;
        }

        /// <summary>
        /// The data is serialized as XML text in UTF-8; MemoryStream.ToArray still returns the
        /// bytes after Close.
        /// </summary>
        protected virtual SMainConfig MakeMainConfig(BoostConfig data)
        {
            using(var ms = new MemoryStream())
            {
                data.Serialize(ms);
                ms.Close();
                return new SMainConfig("text/xml", "utf-8", ms.ToArray());
            }   
        }

        /// <summary>
        /// The mask always carries the NoSystem and Main bits. The MetaOffers and Offers bits are
        /// added only when their arrays are non-empty, so empty lists are not flagged as present.
        /// </summary>
        private SConfigPacket makePacket(ObjectName name, BoostConfig data, SMetaConfig meta, IEnumerable<SOffer> offers,
            List<SOffer> metaOffers)
        {
            var packet = ConfigPacket.Empty();
            packet.ServiceName = name.ToCosName();
            packet.Mask = (int)ConfigPartMask.NoSystem;
            packet.Mask |= (int)ConfigPartMask.Main;
            packet.Main = MakeMainConfig(data);
            packet.Version = _currRevision;
            packet.Meta = meta;
            packet.MetaOffers = metaOffers.ToArray();
        
            if (packet.MetaOffers.Length > 0)
            {
                packet.Mask |= (int)ConfigPartMask.MetaOffers;
            }
        
            packet.Offers = offers.ToArray();
        
            if (packet.Offers.Length > 0)
            {
                packet.Mask |= (int)ConfigPartMask.Offers;
            }
            
            return packet;
        }

        /// <summary>
        /// packet is a nullable struct, and .Value throws if it has no value; Save always passes
        /// one. Exactly one of Created or Modified gets the packet, and the third array stays
        /// empty.
        /// </summary>
        private static SChangeSet MakeChangeset(SConfigPacket? packet, bool create)
        {
            var change = new SChangeSet(new SConfigPacket[] { }, new SConfigPacket[] { }, new SConfigPacket[] { });

            if (create)
            {
                change.Created = new SConfigPacket[1] { packet.Value };
            }
            else
            {
                change.Modified = new SConfigPacket[1] { packet.Value };
            }

            return change;
        }

        protected override void dispose(bool disposing)
        {
            base.dispose(disposing);
        }
    }
}
