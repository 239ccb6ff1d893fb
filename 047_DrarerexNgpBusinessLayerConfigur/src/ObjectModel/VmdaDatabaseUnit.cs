/*
 * Configuration unit for the VMDA database application. It keeps one BoostVMDADBConfig, exposes
 * its fields as localized property grid settings, and holds a qualified source list and a
 * replication list beside it. On load, LoadFinished copies the stored fields into the config,
 * qualifies and merges source names, merges replications and refreshes the license count. On save,
 * SavingStarted writes the lists back into that config, unqualified and without duplicate sources,
 * and hands it out. Changes to the source list switch Enabled on or off, and license needs are
 * derived from trading offers that link the selected sources to video origins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration.VMDA;

using ConfiguratorInterface;

using omg.org.CosTrading;

using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ngp.Common.Logging;
using garvito.ngp.Component;
using garvito.ru.InfraServer._New;

using SLicensedFeature = garvito.ru.InfraServer.SLicensedFeature;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    /// <summary>
    /// Both version strings listed here map to BoostVMDADBConfig, and SavingStarted always stamps
    /// version "6".
    /// </summary>
    [NgpApplication("VMDA_DB", "APP_HOST.VMDA", new object[] { "5", typeof(BoostVMDADBConfig), "6", typeof(BoostVMDADBConfig) })]
    public sealed class VmdaDatabaseUnit : NgpApplicationUnit
    {
        private readonly TradingHelper _tradingHelper;
        private int _licensedFeatures = 0;

        private ObservableCollection<string> _sources = new ObservableCollection<string>();
        private ObservableCollection<ReplicationsConfig> _replications = new ObservableCollection<ReplicationsConfig>();
        // A single config instance is kept for the unit's lifetime. LoadFinished copies into it
        // and SavingStarted hands it out, so fields without a property, such as freeSpaceLimit,
        // still carry over from load to save.
        private BoostVMDADBConfig _config = new BoostVMDADBConfig();

        public VmdaDatabaseUnit(string accessPoint, TradingHelper tradingHelper, GuiClient.AdminClientHelper adminHelper, bool isCreating = false)
            : base(isCreating, accessPoint, adminHelper)
        {
            _tradingHelper = tradingHelper;

            // The handler is attached only after Load(), so additions to _sources made before this
            // point do not trigger it.
            if (!isCreating) Load();

            _sources.CollectionChanged += sourcesCollectionChanged;
        }

        private void sourcesCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Enabled follows whether any source is selected, so removing the last source turns
            // the unit off. Every change marks the unit dirty, even when Enabled stays the same.
            if (_sources.Count > 0)
            {
                Enabled = true;
            }
            else
            {
                Enabled = false;
            }

            SetDirty();
        }

        #region Свойства

        [LocalizedDisplayName("VmdaDatabaseUnit_Path")]
        [LocalizedDescription("VmdaDatabaseUnit_PathDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public string Path
        {
            get { return _config.path; }
            set
            {
                // Each setter below writes straight into _config and calls OnPropertyChanged and
                // SetDirty only when the value actually differs.
                if (_config.path != value)
                {
                    _config.path = value;
                    OnPropertyChanged("Path");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("VmdaDatabaseUnit_DaysKeep")]
        [LocalizedDescription("VmdaDatabaseUnit_DaysKeepDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        [ValueRange(0, ushort.MaxValue - 1)]
        public int DaysKeep
        {
            get { return _config.daysKeep; }
            set
            {
                if (_config.daysKeep != value)
                {
                    _config.daysKeep = value;
                    OnPropertyChanged("DaysKeep");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("VmdaDatabaseUnit_User")]
        [LocalizedDescription("VmdaDatabaseUnit_UserDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public string User
        {
            get { return _config.username; }
            set
            {
                if (_config.username != value)
                {
                    _config.username = value;
                    OnPropertyChanged("User");
                    SetDirty();
                }
            }
        }

        [LocalizedDisplayName("VmdaDatabaseUnit_Password")]
        [LocalizedDescription("VmdaDatabaseUnit_PasswordDescription")]
        [LocalizedCategory("Category_ObjectSettings")]
        public string Password
        {
            get { return _config.password; }
            set
            {
                if (_config.password != value)
                {
                    _config.password = value;
                    OnPropertyChanged("Password");
                    SetDirty();
                }
            }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("VmdaDatabaseUnit_Activated")]
        [LocalizedDescription("VmdaDatabaseUnit_ActivatedDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; } // Конфигуратор не должен отвечать за настройку данного параметра.
            set { base.Enabled = value; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("VmdaDatabaseUnit_DisplayName")]
        [LocalizedDescription("VmdaDatabaseUnit_DisplayNameDescription")]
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

        // Hidden from the grid and edited through the collection itself; changes reach the handler
        // attached in the constructor.
        [Browsable(false)]
        public ObservableCollection<string> Sources
        {
            get { return _sources; }
        }

        [Browsable(false)]
        public ObservableCollection<ReplicationsConfig> Replications
        {
            get { return _replications; }
        }

        #endregion Свойства

        #region Переопределения

        public override string GetLauncherID()
        {
            return "APP_HOST.VMDA";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // Publishes one VMDA_DB offer under the base unit's service name.
            return new SOffer[] { OfferBase.ConvertToOffer(new Offers.VMDA_DB(), _serviceName) };
        }

        #endregion Переопределения

        #region Перегрузки

        internal override void SavingStarted(ref BoostConfig data)
        {
            // LoadFinished does not copy the version, so it is set here before every save.
            _config.version = "6";

            List<string> distinctSourceList = new List<string>();

            // Sources are held qualified in memory and saved unqualified. Two entries that
            // unqualify to the same name are written once, in the order they were first seen.
            foreach (string item in _sources)
            {
                string source = NamesConverter.Unqualify(item);
                if (!distinctSourceList.Contains(source))
                    distinctSourceList.Add(source);
            }

            _config.sources = new BoostVector<string>(distinctSourceList.ToArray());

            List<ReplicationsConfig> replications = new List<ReplicationsConfig>();

            // Replications are saved as they are, in collection order, with no deduplication at
            // this step.
            foreach (ReplicationsConfig item in _replications)
            {
                replications.Add(item);
            }

            _config.replications = new BoostVector<ReplicationsConfig>(replications.ToArray());
            // data is set to _config, the same config the properties edit.
            data = _config;
        }

        internal override void SaveFinished()
        {
            IsRestartRequired = false;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // The cast throws if the stored data is not a BoostVMDADBConfig. Only path, user name,
            // password, days to keep and free space limit are copied; the version is not.
            BoostVMDADBConfig config = (BoostVMDADBConfig)data;

            _config.path = config.path;
            _config.username = config.username;
            _config.password = config.password;
            _config.daysKeep = config.daysKeep;
            _config.freeSpaceLimit = config.freeSpaceLimit;

            // в конфигурации _config.sources идут строки
            foreach (string source in config.sources.Data)
            {
                string source2 = NamesConverter.Qualify(source);
                if (!_sources.Contains(source2))
                {
                    _sources.Add(source2);
                }
            }

            // A replication is skipped when one with the same storagePath is already in the list,
            // so the first entry for a path wins.
            foreach (ReplicationsConfig rconfig in config.replications.Data)
            {
                string storagePath = rconfig.storagePath;
                bool isStoragePathAlreadyExist = false;

                foreach (ReplicationsConfig replicationsConfig in _replications)
                {
                    if (replicationsConfig.storagePath == storagePath)
                    {
                        isStoragePathAlreadyExist = true;
                        break;
                    }
                }

                if (!isStoragePathAlreadyExist)
                    _replications.Add(rconfig);
            }

            // The restart flag is cleared after loading, as it is after saving.
            _licensedFeatures = getLicensedFeaturesCount();
            IsRestartRequired = false;
        }

        private int getLicensedFeaturesCount()
        {
            // Reads the Count of the first VmdaChannelBinding entry returned by
            // getLicensedFeatures, which queries trading offers.
            return new List<SLicensedFeature>(getLicensedFeatures()).Find(x => x.Name == "VmdaChannelBinding").Count;
        }

        // Works out license needs in three passes. First, ApplicationDataSource offers from
        // selected origins that are not DeviceIpint origins give a flag per data supplier. Second,
        // VideoSource offers served by those suppliers give a flag per origin. Third, the flags
        // are counted. A flag is true when at least one contributing offer has no magic or a magic
        // of 0.
        private SLicensedFeature[] getLicensedFeaturesForSources(ObservableCollection<string> sources)
        {
            var dataSuppliers = new Dictionary<string, bool>();

            new List<Offer>(_tradingHelper.GetApplicationOffersByPredicate(ThOfferType.Make("ApplicationDataSource"), offer =>
                (!offer.GetOrigin().Contains("DeviceIpint") && _sources.Contains(offer.GetOrigin())))).ForEach(o =>
            {
                var dataSupplier = o.GetPropertyValue("data_supplier", false).ToString();
                // Могут зеркалить устройство на видеоархив и на VMDA, если на устройство зеркалируют только архив, то magic будет равен 0.
                var dataSupplierIsSource = !o.ContainsProperty("magic") || o.GetPropertyValueAs<int>("magic", false).Equals(0);
                // Offers with a nonzero magic other than the MODC fourcc are left out entirely.
                var addedDataSupplier = true;

                if (!dataSupplierIsSource)
                {
                    var dataSupplierMagic = o.GetPropertyValueAs<int>("magic", false);
                    addedDataSupplier = Utils.FourccIsEqualToInt('M', 'O', 'D', 'C', dataSupplierMagic);
                }

                if (addedDataSupplier)
                {
                    // Flags merge as a logical OR. Supplier X seen first with MODC magic (false)
                    // and then with magic 0 (true) ends up true, and the same happens in the
                    // reverse order.
                    if (dataSuppliers.ContainsKey(dataSupplier))
                    {
                        // Если не источник данных, то проигнорируем, так как, возможно, где-то он источник данных.
                        if (dataSuppliers[dataSupplier] == false)
                        {
                            dataSuppliers[dataSupplier] = dataSupplierIsSource;
                        }
                    }
                    else
                    {
                        dataSuppliers.Add(dataSupplier, dataSupplierIsSource);
                    }
                }
            });

            var origins = new Dictionary<string, bool>();

            // Only video sources served by a supplier found above are kept, so
            // dataSuppliers[accessPoint] below always finds its key.
            new List<Offer>(_tradingHelper.GetApplicationOffersByPredicate(ThOfferType.Make("VideoSource"), offer => dataSuppliers.ContainsKey(offer.GetAccessPoint()))).ForEach(o =>
            {
                var origin = o.GetOrigin();
                var accessPoint = o.GetAccessPoint();

                if (origins.ContainsKey(origin))
                {
                    // Если не источник данных, то проигнорируем, так как, возможно, где-то он источник данных..
                    if (origins[origin] == false)
                    {
                        origins[origin] = dataSuppliers[accessPoint];
                    }
                }
                else
                {
                    origins.Add(origin, dataSuppliers[accessPoint]);
                }
            });

            // Example: origins {A: true, B: false, C: true} yield VmdaChannelBinding 2 and
            // VmdaChannelBindingLight 1. A zero count adds no entry, and having no origins gives
            // an empty array.
            if (origins.Count > 0)
            {
                List<SLicensedFeature> lf = new List<SLicensedFeature>();

                // Прямые источники под VmdaChannelBinding
                int vcbCount = origins.Count(x => x.Value == true);
                if (vcbCount > 0)
                    lf.Add(new SLicensedFeature("VmdaChannelBinding", vcbCount));

                // Косвенные источники под VmdaChannelBindingLight
                int vcblCount = origins.Count(x => x.Value != true);
                if (vcblCount > 0)
                    lf.Add(new SLicensedFeature("VmdaChannelBindingLight", vcblCount));

                return lf.ToArray();
            }

            return new SLicensedFeature[0];
        }

        protected override SLicensedFeature[] getLicensedFeatures()
        {
            return getLicensedFeaturesForSources(_sources);
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            // Reports a weight of 1/1 per launcher.
            num = 1;
            den = 1;
        }

        protected override void dispose(bool disposing)
        {
            // Detaches the handler before base disposal, so later changes to Sources no longer
            // toggle Enabled or mark this unit dirty.
            _sources.CollectionChanged -= sourcesCollectionChanged;
            base.dispose(disposing);
        }

        #endregion Перегрузки
    }
}
