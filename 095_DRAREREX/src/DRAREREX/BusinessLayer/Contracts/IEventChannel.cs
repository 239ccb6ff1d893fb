/*
 * A channel exposes its event filters and takes batches of events through InvokeNext. The generic
 * form lets callers subscribe to protobuf messages of type T, optionally limited to subjects or
 * made domain-wide.
 */
using Norvivio.Bl.Events;
using Google.Protobuf;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IEventChannel : IDisposable
	{
		IEnumerable<Norvivio.Bl.Events.EventFilter> Filters { get; }
		void InvokeNext(IReadOnlyList<Event> source);
	}

	public interface IEventChannel<out T> : IEventChannel where T : IMessage, new()
	{
		IObservable<T> Connect(IList<string> subjects = null, bool domainWide = false);
	}
}
