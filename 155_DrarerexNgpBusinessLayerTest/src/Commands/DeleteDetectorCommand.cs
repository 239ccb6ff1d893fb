/*
 * Deletes a detector through a provider by its unique name and reports whether the provider raised
 * a matching Remove event. The handler is attached before Delete, so an event raised during the
 * call is still seen, and it is detached after the wait.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration;

namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class DeleteDetectorCommand : Command
	{
		readonly string _uid; readonly ITypedServiceProvider<IDetector2> _provider;
		public DeleteDetectorCommand(IHost host, ITypedServiceProvider<IDetector2> provider, string uid)
			: base(host)
		{
			_provider = GuardBl.ArgumentNotNull(provider, "provider");
			_uid = GuardBl.ArgumentNotNullOrEmpty(uid, "uid");	
		}
		public override bool Invoke()
		{
			var succeeded = false;

			System.ComponentModel.CollectionChangeEventHandler d = (s, e) =>
			{
				if (e.Action != System.ComponentModel.CollectionChangeAction.Remove) return;
				var v = (INamedComponent)e.Element;
				var name = v.Name;
				// Elements are matched by Name against the uid passed to Delete. Removals of other
				// components are ignored.
				if (name != _uid) return;
				succeeded = true; onCompleted();
			};
			_provider.CollectionChanged += d;
			_provider.Delete(_uid);
			WaitCompletion();
			_provider.CollectionChanged -= d;
			return succeeded;
		}
	}
}
