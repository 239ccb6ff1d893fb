/*
 * Contract for a detector-specific configuration: it reports its source type and builds an array
 * of offers for a given source origin string.
 */
using MMSS_CONF_GUI;
using ConfiguratorInterface;

namespace DETECTOR_CONFIGURATOR
{
    public interface IDetectorSpecialConfig
    {
        SourceType
        GetDetectorType();

        OfferBase[]
        MakeOffers(
            string sourceOrigin);
    }
}
