/*
 * Starts archive replications. Only the first replication request in a batch is used; it is
 * wrapped in a ReplicationProcessAdapter, which is registered and then executed.
 */
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using System.Threading.Tasks;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Video.OpenGL.Export;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class ReplicationProcessor : ArchiveActionProcessor
    {
        private readonly IRootContainer _root;

        public ReplicationProcessor(IRootContainer root)
        {
            _root = root;
        }

        protected override async Task<IArchiveActionProcessAdapter> CreateAdapterAndExecuteAsync(IArchiveActionRequest[] requests)
        {
            // First throws when the batch contains no replication request.
            var replicationRequest = requests.OfType<IReplicationRequest>().First();
            var adapter = new ReplicationProcessAdapter(_root, replicationRequest);
            _adapters.Add(adapter);
            // ConfigureAwait(false) lets the continuation run without returning to the captured
            // context.
            await adapter.ExecuteAsync().ConfigureAwait(false);
            return adapter;
        }
    }
}
