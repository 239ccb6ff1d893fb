/*
 * Pages through a unary list RPC as an async sequence of pages. Each MoveNext awaits the
 * subclass's Call and keeps the result in Response. Before every call after the first,
 * SetPageToken lets the subclass copy NextPageToken into the request. The instance is its own
 * enumerator, so enumerating it twice shares one position and one token.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Extensions;

namespace DRAREREX.BusinessLayer.NblServices
{
	public abstract class BaseListIterator<TData, TRequest, TResponse> : IAsyncEnumerable<IReadOnlyList<TData>>, IAsyncEnumerator<IReadOnlyList<TData>>, ICancelable
	{
		private readonly ICancelable _cleanup;
		private CancellationToken _enumerationToken;
		protected readonly TRequest Request;
		protected readonly Metadata Headers;
		protected readonly IRootContainer Root;
		protected TResponse Response;

		protected BaseListIterator(IRootContainer root, TRequest request)
		{
			Root = root;
			Request = request;
			// Subclasses can send these headers, which carry the connection's accept-language
			// entry, with each call.
			Headers = new Metadata { root.Connection.AcceptLanguage };
			_cleanup = new BooleanDisposable();
		}

		public async Task<bool> MoveNext(CancellationToken cancellationToken)
		{
			// Example: the first call runs with Response null. If page one returns token "abc",
			// the next call sends it. A page with an empty token makes the following MoveNext
			// return false, and Current still shows that last page.
			if (IsDisposed || cancellationToken.IsCancellationRequested || (Response != null && NextPageToken.IsNullOrEmpty()))
				return false;
			try
			{
				if (Response != null)
					SetPageToken();
				Response = await Call(cancellationToken).ConfigureAwait(false);
				return true;
			}
			catch (RpcException e)
			{
				switch (e.Status.StatusCode)
				{
					case StatusCode.Cancelled:
						return false;
					default:
						throw;
				}
			}
		}

		protected abstract Task<TResponse> Call(CancellationToken cancellationToken);

		public virtual IReadOnlyList<TData> Current { get; }

		/// <summary>
		/// With this empty default, a subclass that does not override it stops after the first
		/// page.
		/// </summary>
		protected virtual string NextPageToken { get; } = string.Empty;

		public bool IsDisposed => _cleanup.IsDisposed;
		public void Dispose()
		{
			_cleanup.Dispose();
		}

		/// <summary>
		/// The current form of the async enumeration over this iterator: the token is passed to every
		/// MoveNext, and disposing the enumerator disposes the iterator.
		/// </summary>
		public IAsyncEnumerator<IReadOnlyList<TData>> GetAsyncEnumerator(CancellationToken cancellationToken = default)
		{
			// MoveNextAsync reads this stored token. Because the same instance is returned, a
			// second GetAsyncEnumerator call replaces the token of the first.
			_enumerationToken = cancellationToken;
			return this;
		}

		public ValueTask<bool> MoveNextAsync()
		{
			return new ValueTask<bool>(MoveNext(_enumerationToken));
		}

		public ValueTask DisposeAsync()
		{
			// Disposing the enumerator disposes the whole iterator, so any later MoveNext returns
			// false.
			Dispose();
			return default;
		}

		public IAsyncEnumerator<IReadOnlyList<TData>> GetEnumerator()
		{
			return this;
		}

		protected virtual void SetPageToken()
		{ }
	}
}
