/*
 * Extends a config repository, also an IIOP IDL entity, with create, replace, read and delete
 * operations on a config plus its meta config and two offer lists, each keyed by an ObjectName.
 */
using System;
using System.Collections.Generic;
using Ch.Elca.Iiop.Idl;
using garvito.ru.InfraServer;
using garvito.ngp.Common.Config;
using garvito.ngp.Common;

namespace GuiClient {
    public interface IJunkRepositoryExpander : ConfigRepository, IIdlEntity {
        void CreateConfig(ObjectName id, BoostConfig config,
            MetaConfig metaConfig, IEnumerable<OfferInfo> offers, IEnumerable<OfferInfo> metaOffers);

        /// <summary>
        /// Unlike CreateConfig, the meta config may be null here.
        /// </summary>
        void SetConfig(ObjectName id, BoostConfig config, MetaConfig? metaConfig,
            IEnumerable<OfferInfo> offers, IEnumerable<OfferInfo> metaOffers);

        void GetConfig(ObjectName id, Type configType,
            out BoostConfig config, out MetaConfig metaConfig, out IEnumerable<OfferInfo> offers, out IEnumerable<OfferInfo> metaOffers);

        void DeleteConfig(ObjectName id);
    }
}
