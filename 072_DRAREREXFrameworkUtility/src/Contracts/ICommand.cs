/*
 * Defines one asynchronous operation that callers may cancel through an optional token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.Framework.Utility.Contracts
{
    public interface ICommand
    {
        Task ExecuteAsync(CancellationToken token = default);
    }
}
