/*
 * Configures a heat-map builder application launched by APP_HOST.VMDA, whose config holds sources
 * keyed by name, each with a mask. Sources live in an observable collection. Any change to it
 * enables the unit when the collection is non-empty, disables it when empty, requires a restart
 * and marks the unit dirty. On save, keys are unqualified into the HeatMapConfig. On load, they
 * are qualified back and added only if not already present. The change handler is attached after
 * the constructor's Load call, so additions made during that call do not run it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using garvito.ngp.Common;
using garvito.ngp.Common.Config;
using garvito.ru.InfraServer._New;
using ConfiguratorInterface;
using MMSS_CONF_GUI;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplication("HeatMapBuilder", "APP_HOST.VMDA", typeof(HeatMapConfig))]
    public sealed class HeatMapBuilderUnit : NgpApplicationUnit
    {
        private readonly TradingHelper _tradingHelper;
        /// <summary>
        /// Keys are qualified names. SavingStarted copies entries into a Dictionary with Add, so
        /// two entries whose keys unqualify to the same name make the save throw.
        /// </summary>
        private ObservableCollection<KeyValuePair<string, MaskConfig>> _sources = new ObservableCollection<KeyValuePair<string, MaskConfig>>();
        private HeatMapConfig _config = new HeatMapConfig();

        public HeatMapBuilderUnit(string accessPoint, TradingHelper tradingHelper, GuiClient.AdminClientHelper adminHelper, bool isCreating = false)
            : base(isCreating, accessPoint, adminHelper)
        {
            _tradingHelper = tradingHelper;

            if (!isCreating)
            {
                Load();
            }
            _sources.CollectionChanged += this.sourcesCollectionChanged;
        }

        private void sourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Enabled follows the collection: any source turns the unit on, and removing the last
            // one turns it off.
            if (_sources.Count > 0)
            {
                Enabled = true;
            }
            else
            {
                Enabled = false;
            }

            IsRestartRequired = true;
            SetDirty();
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("HeatMapBuilderUnit_Activated")]
        [LocalizedDescription("HeatMapBuilderUnit_ActivatedDescription")]
        public override bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("HeatMapBuilderUnit_DisplayName")]
        [LocalizedDescription("HeatMapBuilderUnit_DisplayNameDescription")]
        public override string DisplayName { get { return base.DisplayName; } set { base.DisplayName = value; } }

        [System.ComponentModel.Browsable(false)]
        public override string DisplayNameShort { get { return base.DisplayNameShort; } set { base.DisplayNameShort = value; } }

        [System.ComponentModel.Browsable(false)]
        public ObservableCollection<KeyValuePair<string, MaskConfig>> Sources
        {
            get { return _sources; }
        }


        public override string GetLauncherID()
        {
            // Returns the same launcher id as the class attribute.
            return "APP_HOST.VMDA";
        }

        protected override string GetEventChannel()
        {
            // An empty string means the application has no event channel.
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // A single HeatMapBuilder offer, converted under the unit's service name.
            return new SOffer[] { OfferBase.ConvertToOffer(new Offers.HeatMapBuilder(), _serviceName) };
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            var sources = new Dictionary<string, MaskConfig>();

            foreach (var keyValuePair in _sources)
            {
                sources.Add(NamesConverter.Unqualify(keyValuePair.Key), keyValuePair.Value);
            }

            // Replaces the sources map inside the kept _config object, then hands that same object
            // back through the ref parameter.
            _config.sources = new BoostMap<string, MaskConfig> {Data = sources};
            data = _config;
        }

        internal override void LoadFinished(BoostConfig data, SMetaConfig metaConfig, IEnumerable<SOffer> metaOffers)
        {
            // The cast fails with InvalidCastException if the loaded data is not a HeatMapConfig.
            var config = (HeatMapConfig)data;

            foreach (var keyValuePair in config.sources.Data)
            {
                var qualifiedKey = NamesConverter.Qualify(keyValuePair.Key);
                // Keys already present are skipped, so existing entries keep their masks. Once the
                // handler is attached, each Add enables the unit and marks it dirty.
                if (!_sources.Where(p => p.Key == qualifiedKey).Any())
                {
                    _sources.Add(new KeyValuePair<string, MaskConfig>(qualifiedKey, keyValuePair.Value));
                }
            }
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            // Weight 1/1, i.e. one whole unit per launcher.
            num = 1;
            den = 1;
        }

        protected override void dispose(bool disposing)
        {
            // Detaches the handler before base disposal so later collection changes no longer
            // touch this unit.
            _sources.CollectionChanged -= this.sourcesCollectionChanged;
            base.dispose(disposing);
        }
    }
}
