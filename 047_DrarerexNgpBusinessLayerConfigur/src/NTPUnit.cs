/*
 * Edits the NTP service settings, the server URL and whether IP devices are synced, and stores
 * them as a JSON main config part in a shared configuration repository. That repository is reached
 * through the shared database manager resolved from the admin helper, not through the base unit's
 * repository. Load and Save each repeat their whole repository operation until it completes: an
 * XRetry from the repository starts the attempt again, and any other error is wrapped in
 * StorageOperationException. The _created and _revision fields carry state between them, so once a
 * load or save succeeds, later saves send a Modified change stamped with the last known version
 * instead of a Created one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using GuiClient;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Newtonsoft.Json;
using omg.org.CosNaming;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using garvito.ru.InfraServer;
using garvito.ru.InfraServer._New;
using ConfigRepository = garvito.ru.InfraServer._New.ConfigRepository;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    [NgpApplication(NTP.NTPServiceName, "APP_HOST.MMSS", typeof (NTP))]
    public sealed class NTPServiceUnit : NgpApplicationUnit
    {
        public event EventHandler Added;

        private SPacketVersion _revision = new SPacketVersion(string.Empty);
        private readonly NTP _config = new NTP();
        /// <summary>
        /// The factory is handed to Robust rather than run here; it resolves the shared database
        /// manager and asks it for the shared repository.
        /// </summary>
        private Robust<ConfigRepository> _sharedRepo;
        private bool _created;

        /// <summary>
        /// A unit made for creation skips Load because nothing is stored yet; its first Save then
        /// sends a Created change, since _created is still false.
        /// </summary>
        public NTPServiceUnit(GuiClient.AdminClientHelper adminHelper, bool isCreation = false)
            : base(isCreation, NTP.NTPServiceName, adminHelper)
        {
            _sharedRepo =
                new Robust<ConfigRepository>(
                    () =>
                    {
                        var sdm = (SharedDatabaseManager)adminHelper.ResolveObject("SharedDatabaseManagement/Manager");
                        return sdm.GetSharedRepository();
                    });

            if(!isCreation)
                Load();
        }


        #region NTP Params

        [LocalizedDisplayName("NTPService_Url")]
        [LocalizedDescription("NTPService_NtpUrlDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public string NtpUrl
        {
            get { return _config.ntpUrl; }
            set
            {
                // Assigning the URL it already has changes nothing, so no restart is requested and
                // the unit is not marked dirty.
                if (_config.ntpUrl != value)
                {
                    _config.ntpUrl = value;
                    IsRestartRequired = true;
                    OnPropertyChanged("NtpUrl");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("NTPService_SyncIpDevices")]
        [LocalizedDescription("NTPService_SyncIpDevicesDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        [DefaultValue(false)]
        public bool SyncIpDevices
        {
            get { return _config.syncIpDevices; }
            // Unlike NtpUrl, every assignment, even of the unchanged value, requests a restart and
            // marks the unit dirty, including the assignment Load makes.
            set
            {
                _config.syncIpDevices = value;
                IsRestartRequired = true;
                OnPropertyChanged("SyncIpDevices");
                SetDirty();
            }
        }

        #endregion

        /// <summary>
        /// Hidden from the property grid: the getter always returns an empty string and any
        /// assignment is discarded.
        /// </summary>
        [Browsable(false)]
        public override string DisplayName
        {
            get { return string.Empty; }
            set { }
        }

        [Browsable(false)]
        public override string DisplayNameShort
        {
            get { return string.Empty; }
            set { }
        }

        [Browsable(false)]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// No event channel is used for this unit.
        /// </summary>
        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        /// <summary>
        /// No offers are published, so the base packet builder would leave the Offers bit unset.
        /// </summary>
        protected override IEnumerable<SOffer> getOffers()
        {
            SOffer[] emptyOffers = new SOffer[0];
            return emptyOffers;
        }

        /// <summary>
        /// Overrides the base load entirely: it reads only the Main part through the shared
        /// repository and parses no meta data, so Enabled and the display names are not loaded
        /// here.
        /// </summary>
        public override void Load()
        {
            var isComplete = false;
            while (!isComplete)
            {
                _sharedRepo.ExecuteMethod(repository =>
                {
                    setUptodateStatusRecursively(UptodateStatus.Loading);
                    SConfigPacket configPacket = ConfigPacket.Empty();

                    configPacket = repository.GetConfigPart(ObjectName.Parse(NTP.NTPServiceName).ToCosName(), (int)ConfigPartMask.Main);
                    _revision = configPacket.Version;

                    // The main part is UTF-8 JSON of an NTP object, the same shape that Save
                    // writes.
                    var mainConfig = JsonConvert.DeserializeObject<NTP>(Encoding.UTF8.GetString(configPacket.Main.Data));
                    // Both assignments go through the setters, which call SetDirty and may set
                    // IsRestartRequired; the status is set to Clean only after them.
                    NtpUrl = mainConfig.ntpUrl;
                    SyncIpDevices = mainConfig.syncIpDevices;
                    
                    setUptodateStatusRecursively(UptodateStatus.Clean);
                    OnLoaded();
                    // _currRevision is the base class's revision field; Save here stamps packets
                    // from _revision instead.
                    _currRevision = configPacket.Version;
                    _created = true;
                    isComplete = true;
                },
                e =>
                {
                    // Returning from the handler leaves isComplete false, so the while loop
                    // repeats the whole read; any other error is logged and rethrown wrapped.
                    if (e is garvito.ru.InfraServer._New.ConfigRepository_package.XRetry)
                        return;

                    Log.Error(e, string.Empty);

                    throw new StorageOperationException(e.Message, e);
                });
            }
        }

        /// <summary>
        /// Chooses the change kind from _created. After a load or save, the packet goes into
        /// Modified with the last known _revision; otherwise it goes into Created with the version
        /// ConfigPacket.Empty gave it. The other two arrays stay empty.
        /// </summary>
        private SChangeSet MakeChangeset(SConfigPacket packet)
        {
            var change = new SChangeSet(new SConfigPacket[] { }, new SConfigPacket[] { }, new SConfigPacket[] { });
            if (_created) {
                packet.Version = _revision;
                change.Modified = new SConfigPacket[1] { packet };
            }
            else {
                change.Created = new SConfigPacket[1] { packet };
            }
            return change;
        }

        /// <summary>
        /// Unlike the base Save, this neither checks for modifications nor starts, stops or
        /// restarts the service; it always commits the current two values.
        /// </summary>
        public override void Save()
        {
            var mainconfig = new NTP();

            mainconfig.ntpUrl = NtpUrl;
            mainconfig.syncIpDevices = SyncIpDevices;

            var packet = ConfigPacket.Empty();
            packet.ServiceName = ObjectName.Parse(NTP.NTPServiceName).ToCosName();
            packet.Mask = 1; 
            // Empty strings are passed where the base MakeMainConfig passes a content type and an
            // encoding.
            packet.Main = new SMainConfig("", "", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(mainconfig)));
          
            var isComplete = false;
            while (!isComplete)
            {
                _sharedRepo.ExecuteMethod(
                    repo =>
                    {
                        setUptodateStatusRecursively(UptodateStatus.Saving);

                        var change = MakeChangeset(packet);

                        SCommitResult res = repo.Commit(change, "NTP config updated");

                        // Added fires only on the first successful commit of a unit that was
                        // neither loaded nor saved before, and only if a handler is subscribed.
                        if ((Added != null) && !_created)
                        {
                            Added(this, EventArgs.Empty);
                        }

                        _created = true;
                        isComplete = true;
                        // The version the repository gives the committed packet becomes the base
                        // for the next Modified change; only the first changed packet is read,
                        // since one packet is sent.
                        _revision = res.ChangedPackets[0].Version;

                        setUptodateStatusRecursively(UptodateStatus.Clean);

                        OnSaved();
                    },
                    e =>
                    {
                        if (e is garvito.ru.InfraServer._New.ConfigRepository_package.XRetry)
                            return;

                        Log.Debug("Could not commit configuration, an error occurred");

                        throw new StorageOperationException(e.Message, e);
                    });
            }
        }
    }

    /// <summary>
    /// Serialized with Json.NET, so ntpUrl and syncIpDevices are the JSON keys of the stored main
    /// part; keys missing from stored JSON keep the constructor's defaults.
    /// </summary>
    public class NTP
    {
        /// <summary>
        /// Parsed into an object name to address the config packet, and passed as the access point
        /// to the base constructor.
        /// </summary>
        public const string NTPServiceName = "time/NTPServer.0";

        public NTP()
        {
            ntpUrl = string.Empty;
            syncIpDevices = false;
        }

        public string ntpUrl { get; set; }
        public bool syncIpDevices { get; set; }
    }
}
