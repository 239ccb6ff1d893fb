/*
 * Wraps one service's SConfigPacket so it can be written to and read from a backup. The packet
 * constructor turns each part whose mask bit is set into a part wrapper, and each absent part into
 * an empty one. GetObjectData writes the service name and all four parts under fixed keys. The
 * serialization constructor reads them back, and fillPacketValue then rebuilds a packet, setting a
 * mask bit only for the parts that were restored.
 */
using System;
using System.Runtime.Serialization;
using garvito.ru.InfraServer._New;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using System.Collections.Generic;
using System.Linq;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class ConfigObjectWrapper : ObjectConfigPartWrapperBase<SConfigPacket>
    {
        private const string KEY_SERVICE_NAME = "ServiceName";
        public string ServiceName { get; private set; }

        private const string KEY_MAIN = "Main";
        private const string KEY_META = "Meta";
        private const string KEY_OFFERS = "Offers";
        private const string KEY_META_OFFERS = "MetaOffers";

        protected MainPartConfigWrapper Main { get; private set; }
        protected MetaPartConfigWrapper Meta { get; private set; }
        protected List<OfferPartConfigWrapper> Offers { get; private set; }
        protected List<OfferPartConfigWrapper> MetaOffers { get; private set; }

        public ConfigObjectWrapper(SConfigPacket sConfigPacket) : base(sConfigPacket)
        {
            // The name is kept in ObjectName's string form; fillPacketValue converts it back with
            // ToCosName.
            ServiceName = ObjectName.Parse(sConfigPacket.ServiceName).ToString();
            Log.Debug("!!! Create <{0}>", ServiceName);
            // A cleared mask bit yields a wrapper with Initialized false, or an empty list, and
            // that part is later left out of the rebuilt packet.
            Main = (sConfigPacket.Mask & ConfigPacket.MABIT_MAIN) != 0 ? new MainPartConfigWrapper(sConfigPacket.Main) : new MainPartConfigWrapper();
            Meta = (sConfigPacket.Mask & ConfigPacket.MABIT_META) != 0 ? new MetaPartConfigWrapper(sConfigPacket.Meta) : new MetaPartConfigWrapper();
            Offers = (sConfigPacket.Mask & ConfigPacket.MABIT_OFFERS) != 0 ? new List<OfferPartConfigWrapper>(sConfigPacket.Offers.Select(offer => new OfferPartConfigWrapper(offer))) : new List<OfferPartConfigWrapper>();
            MetaOffers = (sConfigPacket.Mask & ConfigPacket.MABIT_META_OFFERS) != 0 ? new List<OfferPartConfigWrapper>(sConfigPacket.MetaOffers.Select(mo => new OfferPartConfigWrapper(mo))) : new List<OfferPartConfigWrapper>();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(KEY_SERVICE_NAME, ServiceName);
            info.AddValue(KEY_MAIN, (MainPartConfigWrapper)Main);
            info.AddValue(KEY_META, (MetaPartConfigWrapper)Meta);
            info.AddValue(KEY_OFFERS, (List<OfferPartConfigWrapper>)Offers);
            info.AddValue(KEY_META_OFFERS, (List<OfferPartConfigWrapper>)MetaOffers);
        }

        /// <summary>
        /// Nested wrappers are built by their own serialization constructors. A Main written
        /// without its Value comes back uninitialized, and that is only logged here.
        /// </summary>
        public ConfigObjectWrapper(SerializationInfo info, StreamingContext context)
        {
            ServiceName = info.GetString(KEY_SERVICE_NAME);

            Main = info.GetValue(KEY_MAIN, typeof(MainPartConfigWrapper)) as MainPartConfigWrapper;
            if (!Main.Initialized)
            {
                Log.Warn("Service {0} has unitialized 'Main' part!", ServiceName);
            }
            Meta = info.GetValue(KEY_META, typeof(MetaPartConfigWrapper)) as MetaPartConfigWrapper;
            Offers = info.GetValue(KEY_OFFERS, typeof(List<OfferPartConfigWrapper>)) as List<OfferPartConfigWrapper>;
            MetaOffers = info.GetValue(KEY_META_OFFERS, typeof(List<OfferPartConfigWrapper>)) as List<OfferPartConfigWrapper>;
            // Runs last because it needs every part to have been read already.
            fillPacketValue();
        }
        /// <summary>
        /// Starts from an empty packet and adds one mask bit per present part. For example, Main
        /// initialized, Meta not, two offers and no meta offers give MABIT_MAIN | MABIT_OFFERS. An
        /// empty or null offers list leaves its bit clear, so a packet saved with its offers bit
        /// set but no offers comes back without that bit.
        /// </summary>
        private void fillPacketValue()
        {
            SConfigPacket packet = ConfigPacket.Empty();
            packet.Version = new SPacketVersion(string.Empty);
            packet.ServiceName = ObjectName.Parse(ServiceName).ToCosName();
            if (Main.Initialized)
            {
                packet.Main = Main.Value;
                packet.Mask |= ConfigPacket.MABIT_MAIN;
            }
            if (Meta.Initialized)
            {
                packet.Meta = Meta.Value;
                packet.Mask |= ConfigPacket.MABIT_META;
            }
            if (Offers != null && Offers.Any())
            {
                packet.Offers = Offers.Select(offer => offer.Value).ToArray();
                packet.Mask |= ConfigPacket.MABIT_OFFERS;
            }
            if (MetaOffers != null && MetaOffers.Any())
            {
                packet.MetaOffers = MetaOffers.Select(mo => mo.Value).ToArray();
                packet.Mask |= ConfigPacket.MABIT_META_OFFERS;
            }
            // Assigning through the Value setter also marks this wrapper Initialized.
            this.Value = packet;
        }
    }
}
