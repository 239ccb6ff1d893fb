/*
 * A settable blocking flag together with a read-only flag that tells whether blocking is
 * supported.
 */
namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    public interface IBlockingConfiguration
    {
        bool BlockingConfiguration { get; set; }
        bool BlockingConfigurationSupported { get; }
    }
}
