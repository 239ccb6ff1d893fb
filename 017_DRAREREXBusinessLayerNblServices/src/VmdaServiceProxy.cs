/*
 * Hands VMDA queries to iterator objects that run them through the root container. Both Query
 * overloads ignore domain and nodeName. They differ only in taking the query as a string or as a
 * QueryDescription. Each call returns a new iterator bound to the given source, time range, range
 * separator and cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.Utility;
using ExecuteQueryResponse = Norvivio.Bl.Vmda.ExecuteQueryResponse;

namespace DRAREREX.BusinessLayer.NblServices
{
    public class VmdaServiceProxy : IVmdaServiceProxy, IDisposable
    {
        private readonly IBaseRootContainer _root;

        public VmdaServiceProxy(IBaseRootContainer root)
        {
            _root = root;
        }

        public IAsyncEnumerable<IReadOnlyList<ExecuteQueryResponse>> Query(string domain, string nodeName, string vmdaSource, TimeRange timeRange,
                                                   TimeSpan rangeSeparator, string query, CancellationToken token)
        {
            return new Iterators.VmdaQueryIterator(_root, timeRange, rangeSeparator, vmdaSource, query, token);
        }

        public IAsyncEnumerable<IReadOnlyList<ExecuteQueryResponse>> Query(string domain, string nodeName, string vmdaSource, TimeRange timeRange, TimeSpan rangeSeparator, QueryDescription query, CancellationToken token)
        {
            return new Iterators.VmdaQueryTypedIterator(_root, timeRange, rangeSeparator, vmdaSource, query, token);
        }

        /// <summary>
        /// Nothing is released here, and the root container passed in is not disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
