/*
 * Declares an object-searcher application unit that reads its stored settings as soon as it is
 * constructed. It advertises a single offer under the inherited service name. When saving, it
 * hands back its config object after giving it a freshly created Postgres connection object.
 */
using Offers;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using ConfiguratorInterface;
using garvito.ngp.Common.Config;
using omg.org.CosNaming;
using garvito.ru.InfraServer._New;
using System.Collections.Generic;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    [NgpApplication("ObjectSearcher", "AppHost.EventDatabase", typeof(ObjectSearcherConfig))]
    public sealed class ObjectSearcherUnit : NgpApplicationUnit
    {
        private ObjectSearcherConfig _config = new ObjectSearcherConfig();
        public ObjectSearcherUnit(string accessPoint, GuiClient.AdminClientHelper adminHelper)
          : base(false, accessPoint, adminHelper, adminHelper.ConfigContainer)
        {
            // Load runs inside the constructor, so stored state is read before any caller touches
            // the unit. There is no creation flag here, so construction always loads.
            Load();
        }
        public override string GetLauncherID()
        {
            return "APP_HOST.EventDatabase";
        }

        protected override string GetEventChannel()
        {
            return string.Empty;
        }

        protected override IEnumerable<SOffer> getOffers()
        {
            // Exactly one offer is returned, built from a new ObjectSearcherOffer.
            return (IEnumerable<SOffer>)new SOffer[1]{OfferBase.ConvertToOffer((OfferBase) 
      new ObjectSearcherOffer(), base._serviceName)};
        }

        internal override void SavingStarted(ref BoostConfig data)
        {
            // The Postgres member is overwritten with a new DbConnection on every save, so any
            // value it held before is not what gets written.
            _config.Postgres = new DbConnection();
            data = (BoostConfig)_config;
        }

        protected override void getApplicationWeightPerLauncher(out int num, out int den)
        {
            // The weight is num/den: 1/1 gives this unit a full weight of one, compared with 1/32
            // in OfflineAnalyticsUnit.
            num = 1;
            den = 1;
        }
    }
}
