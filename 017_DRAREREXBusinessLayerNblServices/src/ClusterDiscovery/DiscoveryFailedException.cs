using System;

namespace DRAREREX.BusinessLayer.NblServices.ClusterDiscovery
{
    /// <summary>
    /// A cluster could not be discovered: it did not answer, answered with an error (then the
    /// WebException is the inner exception) or reported no nodes.
    /// </summary>
    public class DiscoveryFailedException : Exception
    {
        public DiscoveryFailedException(string message)
            : base(message)
        {
        }

        public DiscoveryFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
