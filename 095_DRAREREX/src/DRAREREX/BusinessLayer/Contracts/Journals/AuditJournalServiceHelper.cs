/*
 * Extension methods that run an action on audit journal services, either all of them or those for
 * one domain; a null collection does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace DRAREREX.BusinessLayer.Contracts.Journals
{
	public static class AuditJournalServiceHelper
	{
		public static void ForDomainOnly(this IEnumerable<IAuditJournalService> collection, string domain, Action<IAuditJournalService> action)
		{
			if (collection == null)
				return;

			// Domains match by string equality, which is ordinal and case-sensitive.
			foreach (var service in collection.Where(s => s.Domain == domain))
				action(service);
		}
		public static void ForAllDomains(this IEnumerable<IAuditJournalService> collection, Action<IAuditJournalService> action)
		{
			if (collection == null)
				return;

			foreach (var service in collection)
				action(service);
		}
	}
}
