/*
 * Lists connection nodes that can be refreshed on demand, with an update event and an observable
 * for each hostname.
 */
using DRAREREX.Framework.Utility;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts
{
	public interface IHostNamesList
	{
		event EventHandler DiscoverHostsUpdated;

		IEnumerable<ConnectionNode> ConnectionNodes { get; }
		void Refresh();
		IObservable<ConnectionNode> Watch(string hostname);
	}
}
