using System;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// The parameters of one kind of search in the archive events; two searches with equal
    /// parameters give the same results.
    /// </summary>
    public interface IQueryParam<T> : IEquatable<T>
    {
    }
}
