/*
 * A query response that reports whether it is in progress and compares for equality with other
 * responses.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IQueryResponse : IEquatable<IQueryResponse>
	{
		bool InProgress { get; }
	}
}
