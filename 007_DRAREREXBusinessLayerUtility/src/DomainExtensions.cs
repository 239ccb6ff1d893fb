using System.Collections.Generic;
using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class DomainExtensions
    {
        /// <summary>
        /// The names of the hosts the domain's server sees that belong to no domain yet.
        /// </summary>
        public static IEnumerable<string> GetFreeHosts(this IDomain domain)
        {
            return domain.HostStatuses.Where(status => status.IsFree).Select(status => status.Host);
        }
    }
}
