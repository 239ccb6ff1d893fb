using System;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// The parts of a service's configuration packet (SConfigPacket.Mask, and the mask asked of
    /// ConfigRepository.GetConfigPart): the main blob, the meta configuration, the offers, the meta offers.
    /// </summary>
    [Flags]
    public enum ConfigPartMask
    {
        /// <summary>
        /// What a saved packet always carries besides the main blob: the meta configuration (start-up type,
        /// friendly names), and not the repository's own system part.
        /// </summary>
        NoSystem = 2,
        Main = 1,
        Meta = 2,
        Offers = 4,
        MetaOffers = 8,
        All = Main | Meta | Offers | MetaOffers
    }
}
