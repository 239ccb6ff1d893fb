using System;

namespace garvito.ngp.BusinessLayer.Impl
{
    internal partial class HostImpl
    {
        /// <summary>
        /// This root reaches the platform of the one host agent it connects through, not of each host (as its
        /// PlatformInfo), so the load of a host is not served.
        /// </summary>
        public PlatformStat PlatformStat
        {
            get { throw new NotSupportedException(); }
        }
    }
}
