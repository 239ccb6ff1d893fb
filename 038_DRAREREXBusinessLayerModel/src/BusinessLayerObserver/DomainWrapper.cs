/*
 * Listens to one domain's host collection and its license restriction checker, and re-raises both
 * notifications as events that pair the domain with the original arguments. The constructor
 * attaches the handlers and Dispose detaches them, ignoring any exception raised while detaching.
 */
using System;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	public class DomainWrapper
	{
		private readonly IDomain _domain;

		public event DataEventHandler<Pair<IDomain, CollectionChangeEventArgs>> HostCollectionChanged;
		public event DataEventHandler<Pair<IDomain, RestrictionsViolationDetectedArgs>> RestrictionViolationDetected;

		public DomainWrapper(IDomain domain)
		{
			_domain = domain.ArgumentNotNull("domain");

			_domain.Hosts.CollectionChanged += hosts_CollectionChanged;
			_domain.LicenseRestrictionChecker.RestrictionViolationDetected += licenseRestrictionChecker_RestrictionViolationDetected;
		}

		public void Dispose()
		{
			try
			{
				_domain.LicenseRestrictionChecker.RestrictionViolationDetected -= licenseRestrictionChecker_RestrictionViolationDetected;
				_domain.Hosts.CollectionChanged -= hosts_CollectionChanged;
			}
			catch
			{
			}
		}

		private void licenseRestrictionChecker_RestrictionViolationDetected(object sender, RestrictionsViolationDetectedArgs e)
		{
			// Violations are forwarded through CallHelper.AsyncInvoke, so the subscriber list is
			// read and called when that delegate runs, not inside the checker's raise.
			CallHelper.AsyncInvoke(() =>
				{
					DataEventHandler<Pair<IDomain, RestrictionsViolationDetectedArgs>> handler = RestrictionViolationDetected;
					if (handler != null)
					{
						handler(this, new DataEventArgs<Pair<IDomain, RestrictionsViolationDetectedArgs>>(new Pair<IDomain, RestrictionsViolationDetectedArgs>(_domain, e)));
					}
				});
		}

		private void hosts_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			try
			{
				// Host changes are forwarded on the raising call, and an exception from a
				// subscriber is logged rather than passed back to the host collection.
				HostCollectionChanged.Call(this, new Pair<IDomain, CollectionChangeEventArgs>(_domain, e));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "[DomainWrapper]: hosts_CollectionChanged");
			}
		}
	}
}
