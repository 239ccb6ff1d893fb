using System.Collections.Generic;
using System.Threading.Tasks;
using Norvivio.Bl.Domain;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.Application.LicenseTool
{
    internal static class LicenseRootContainerExtensions
    {
        /// <summary>
        /// The domain's nodes with their states, as the server's domain service lists them.
        /// </summary>
        public static async Task<IEnumerable<HostStatus>> ListNodesAsync(this IBaseRootContainer root)
        {
            var response = await root.Grpc.ExecuteAsync<DomainService.DomainServiceClient, ListNodesResponse>(
                c => c.ListNodesAsync(new ListNodesRequest(), deadline: root.DeadlineService.Deadline(c))).ConfigureAwait(false);
            return response.Nodes;
        }
    }
}
