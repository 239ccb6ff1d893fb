/*
 * Turns collection-change notifications from typed containers and from a camera's archive bindings
 * into ComponentCollectionChangedEventArgs tagged with the stored Owner and Domain, and hands them
 * to caller-supplied callbacks. Each Subscribe builds a wrapping handler, records a matching
 * detach action in _cleanup, then attaches the handler, and Unsubscribe runs and clears those
 * actions. One _subscribed flag is shared by every wrapper: building a handler sets it and
 * Unsubscribe clears it. Any notification that still reaches a wrapper after Unsubscribe is
 * therefore dropped until a later Subscribe sets the flag again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	public class ComponentCollectionChangeEvents
	{
		private bool _subscribed;
		/// <summary>
		/// Holds one detach action per Subscribe call, so subscribing the same container twice
		/// gives two entries, and each one removes its own handler.
		/// </summary>
		private List<Action> _cleanup = new List<Action>();

		/// <summary>
		/// With only a domain, the domain serves as both Owner and Domain, and Parent is null.
		/// </summary>
		public ComponentCollectionChangeEvents(IDomain domain) : this(domain, null, domain)
		{
		}

		/// <summary>
		/// With a host and its domain, the host is the Owner and the domain is the Parent.
		/// </summary>
		public ComponentCollectionChangeEvents(IHost host, IDomain domain) : this(host, domain, domain)
		{
		}

		public ComponentCollectionChangeEvents(INamedComponent owner, INamedComponent parent, IDomain domain)
		{
			Owner = owner;
			Parent = parent;
			Domain = domain;
		}

		public INamedComponent Owner { get; private set; }

		public IDomain Domain { get; private set; }

		public INamedComponent Parent { get; private set; }

		public void Subscribe<T>(ITypedContainer<T> container, Action<ComponentCollectionChangedEventArgs<T>> eventHandler)
			where T : class, INamedComponent
		{
			var handler = createCollectionChangedEventHandler(eventHandler);
			_cleanup.Add(() => container.CollectionChanged -= handler);
			container.CollectionChanged += handler;
		}

		public void Subscribe(ICamera camera, Action<ComponentCollectionChangedEventArgs<IArchive>> eventHandler)
		{
			var handler = createCameraArchivesCollectionChangedEventHandler(eventHandler);
			_cleanup.Add(() => camera.ArchivesCollectionChanged -= handler);
			camera.ArchivesCollectionChanged += handler;
		}

		public void Unsubscribe()
		{
			_subscribed = false;
			// Runs every recorded detach action once, and clearing the list afterward keeps a
			// later Unsubscribe from detaching them again.
			_cleanup.ForEach(a => a.Invoke());
			_cleanup.Clear();
		}

		private CollectionChangeEventHandler createCollectionChangedEventHandler<T>(Action<ComponentCollectionChangedEventArgs<T>> eventHandler)
			where T : class
		{
			_subscribed = true;
			return (object sender, CollectionChangeEventArgs e) =>
				   {
					   ComponentCollectionChangedEventArgs<T> args;
					   if (eventHandler != null && tryCreateComponentCollectionChangedEventArgs(e, out args))
					   {
						   eventHandler.Invoke(args);
					   }
				   };
		}

		private bool tryCreateComponentCollectionChangedEventArgs<T>(CollectionChangeEventArgs e, out ComponentCollectionChangedEventArgs<T> args)
			where T : class
		{
			args = null;

			if (_subscribed == false)
			{
				return false;
			}

			T component = e.Element as T;
			// A Refresh may carry no element, so a null component is accepted only for that
			// action. Any other action whose element is missing or is not a T goes to
			// Guard.LogAndFail and produces no callback.
			if (component == null && e.Action != CollectionChangeAction.Refresh)
			{
				Guard.LogAndFail("[ComponenntCollectionChangeEvents]: TryCreateComponentCollectionChangedEventArgs, invalid type of the component in event args.");
				return false;
			}

			args = new ComponentCollectionChangedEventArgs<T>(e.Action, component, Owner, Domain);
			return true;
		}

		private EventHandler<ArchiveBindingChangedEventArgs> createCameraArchivesCollectionChangedEventHandler(
			Action<ComponentCollectionChangedEventArgs<IArchive>> eventHandler)
		{
			_subscribed = true;
			return (object sender, ArchiveBindingChangedEventArgs e) =>
			       {
			       		// Attached maps to Add and Detached maps to Remove, while other values go
			       		// to Guard.ThrowValueNotSupported. The initial Add keeps action assigned
			       		// on every path.
			       		CollectionChangeAction action = CollectionChangeAction.Add;
						switch (e.Change)
						{
							case BindOperation.Attached:
								action = CollectionChangeAction.Add;
								break;
							case BindOperation.Detached:
								action = CollectionChangeAction.Remove;
								break;
							default: 
								Guard.ThrowValueNotSupported(e.Change, "BindOperation");
								break;
						}

			       		CollectionChangeEventArgs ce = new CollectionChangeEventArgs(action, e.Archive);
						ComponentCollectionChangedEventArgs<IArchive> args;
						if (eventHandler != null && tryCreateComponentCollectionChangedEventArgs(ce, out args))
						{
							eventHandler.Invoke(args);
						}
					};
		}
	}
}
