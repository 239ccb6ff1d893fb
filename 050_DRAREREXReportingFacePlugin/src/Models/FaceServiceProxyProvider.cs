/*
 * Holds the current set of service proxies under a lock. Readers get a snapshot array, and
 * assigning a new set raises Changed with the previous and new sets, where a null set is reported
 * as empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DRAREREX.Reporting.FacePlugin.Contract;

namespace DRAREREX.Reporting.FacePlugin.Models
{
	public class FaceServiceProxyProvider : IFaceServiceProxyProvider
	{
		public event EventHandler<FaceServiceProxyProviderChandedEventArgs> Changed = (b, c) => { };

		public IEnumerable<IFaceServiceProxy> Services
		{
			get
			{
				lock (_serversLock)
				{
					// ToArray gives callers a copy, so a later replacement does not affect an
					// enumeration already in progress.
					return _servers != null 
						? _servers.ToArray()
						: new IFaceServiceProxy[0];
				}
			}
			set
			{
				// The previous set is captured before the swap. Changed is raised outside the
				// lock.
				var activated = _servers ?? new IFaceServiceProxy[0];
				lock (_serversLock)
				{
					_servers = value;
				}
				Changed(this, new FaceServiceProxyProviderChandedEventArgs(
					activated,
					_servers ?? new IFaceServiceProxy[0]));
			}
		}

		IEnumerable<IFaceServiceProxy> _servers = new IFaceServiceProxy[0];
		object _serversLock = new object();
	}
}
