/*
 * Turns a server-streaming event history call into an IObservable. Subclasses build the call in
 * CallAction with the client created here on the connection's call invoker. Run pushes each
 * streamed item to the observer. When the server ends a stream, Run opens a new call, until the
 * subscription token is canceled or an exception is raised.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Events;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices
{
	internal abstract class BaseEventsQuery<T>
	{
		protected readonly EventHistoryService.EventHistoryServiceClient EventHistoryService;

		protected abstract AsyncServerStreamingCall<T> CallAction(CancellationToken token);

		protected BaseEventsQuery(IGrpcConnection connection)
		{
			EventHistoryService = new EventHistoryService.EventHistoryServiceClient(connection.CallInvoker);
		}

		public IObservable<T> Run()
		{
			return Observable.Create<T>(async (observer, token) =>
			{
				try
				{
					// The loop ends only by returning on cancellation or by an exception; a stream
					// that ends normally is reopened.
					while (true)
					{
						using (var call = CallAction(token))
						{
							while (await moveNext(call, token).ConfigureAwait(false))
								observer.OnNext(call.ResponseStream.Current);
							if (token.IsCancellationRequested)
								return;
						}
					}
				}
				catch (Exception ex)
				{
					observer.OnError(ex);
				}
				finally
				{
					observer.OnCompleted();
				}
			});
		}

		async Task<bool> moveNext(AsyncServerStreamingCall<T> call, CancellationToken token)
		{
			if (token.IsCancellationRequested)
				return false;
			// Cancellation is checked again after the read, so an item that arrives after
			// cancellation is not pushed to the observer.
			return await call.ResponseStream.MoveNext(token).ConfigureAwait(false) && !token.IsCancellationRequested;
		}
	}
}
