/*
 * Defines the contracts of the notification code: a job that takes batches of _Event arrays and
 * can be shut down, either outright or while handing back its queue of batches; an implementation
 * side that is polled for work and signals state changes; conversion between objects and int,
 * string or Guid indexes; wrappers pairing an event with an index converter; and delegates
 * carrying event batches and cache snapshots.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ru.Notification;
using Guid = System.Guid;

namespace CommonNotification
{
    interface INotificationJob 
    {
        void Enqueue(_Event[] events);
        bool IsShutdown { get; }
        void Shutdown();
        ConcurrentQueue<_Event[]> ShutdownAndGetQueue();
    }

    interface INotificationJobImpl : INotificationJob
    {
        bool HasWork { get; }
        void PerformWork();
        event System.EventHandler StateChanged;
    }

	/// <summary>
	/// A factory delegate: calling it yields the ProcessEventsDelegate to pass a batch to, rather
	/// than processing anything itself.
	/// </summary>
	delegate ProcessEventsDelegate AcquireProcessEventsDelegateDelegate();

	public interface IIndexConverter
	{
		int ObjectToIndex(object obj);
		string ObjectToStringIndex(object obj);
		Guid ObjectToGuidIndex(object obj);
		object IndexToObject(Type t, int index);
		object IndexToObject(Type t, string index);
		object IndexToObject(Type t, Guid index);
		int[] ObjectsToIndexes(Array objs);
		string[] ObjectsToStringIndexes(Array objs);
		Guid[] ObjectsToGuidIndexes(Array objs);
		Array IndexesToObjects(Type t, int[] indexes);
		Array IndexesToObjects(Type t, string[] indexes);
		Array IndexesToObjects(Type t, Guid[] indexes);
	}

	public interface IDescribedEvent
	{
		[Browsable(false)]
		object Event { get; }

		IIndexConverter IndexConverter
		{
			// Write-only, so the converter cannot be read back through this interface.
			set;
		}
	}

	public interface IDescribedEventFactory
	{
		IDescribedEvent CreateDescribedEvent(IIndexConverter indexConverter);

		IDescribedEvent DescribeEvent(object theEvent, IIndexConverter indexConverter);
	}

	internal delegate void ProcessEventsDelegate(_Event[] events);

	public delegate void ReceiveCacheUpdateDelegate(Dictionary<string, _Event> cache);

	/// <summary>Receives the bodies of a batch of events.</summary>
	public delegate void ReceiveDelegate(object sender, object[] events);
}
