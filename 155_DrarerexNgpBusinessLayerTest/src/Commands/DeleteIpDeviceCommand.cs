/*
 * Deletes an IP device from the host by its unique name. It returns true only if IpDevices raised
 * a Remove event for an element with that name. The handler is attached before Delete and detached
 * after the wait.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class DeleteIpDeviceCommand : Command
	{
		readonly string _uid;
		public DeleteIpDeviceCommand(IHost host, string uid, int millisecondsTimeout)
			: base(host, millisecondsTimeout)
		{
			// A null or empty uid is rejected at construction rather than at Invoke.
			_uid = GuardBl.ArgumentNotNullOrEmpty(uid, "uid");	
		}
		public override bool Invoke()
		{
			var succeeded = false;

			System.ComponentModel.CollectionChangeEventHandler d = (s, e) =>
				{
					if (e.Action != System.ComponentModel.CollectionChangeAction.Remove) return;
					var v = (IIpDevice)e.Element;
					if (v.Name != _uid) return;
					succeeded = true; onCompleted();
				};
			_host.IpDevices.CollectionChanged += d;
			_host.IpDevices.Delete(_uid);
			WaitCompletion();
			_host.IpDevices.CollectionChanged -= d;
			return succeeded;
		}
	}
}
