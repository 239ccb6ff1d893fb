/*
 * Cancellable domain membership contract for adding a node with its CORBA endpoints string,
 * dropping a node and renaming the domain.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts.Services
{
    public interface IDomainManagerProxy
    {
        Task AddNodeAsync(string nodeName, string corbaEndpoints, CancellationToken token = default);

        Task DropNodeAsync(string nodeName, CancellationToken token = default);
        
        Task RenameDomainAsync(string domainName, CancellationToken token = default);
    }
}
