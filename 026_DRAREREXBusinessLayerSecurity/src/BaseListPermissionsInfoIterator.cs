using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Iterators;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Base class for list suppliers provided paged iterating through permission information.
    /// </summary>
    /// <typeparam name="TData">Data record type.</typeparam>
    /// <typeparam name="TRequest">List request type.</typeparam>
    /// <typeparam name="TResponse">List response type.</typeparam>
    internal abstract class BaseListPermissionsInfoIterator<TData, TRequest, TResponse> : BaseListIterator<TData, TRequest, TResponse>
    {
        /// <summary>
        /// Only forwards the root container, request and cancellation token; paging comes from the
        /// base iterator.
        /// </summary>
        protected BaseListPermissionsInfoIterator(IBaseRootContainer root, TRequest request, CancellationToken token)
            : base(root, request, token)
        {
        }
    }
}
