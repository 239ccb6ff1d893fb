/*
 * Attaches a lazy-load manager of string key-value pairs to a single property. The constructor
 * rejects a null manager through Guard, so Manager is non-null for readers, and it cannot be
 * changed afterwards.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Configuration.Controllers
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public class LazyLoadAlternativeAdaptersAttribute : Attribute
	{
		public ILazyLoadManager<IEnumerable<KeyValuePair<String, String>>> Manager { get; private set; }

		public LazyLoadAlternativeAdaptersAttribute(ILazyLoadManager<IEnumerable<KeyValuePair<String, String>>> manager)
		{
			Manager = Guard.ArgumentNotNull(manager, "manager"); 
		} // LazyLoadAlternativeAdaptersAttribute(ILazyLoadManager<IEnumerable<KeyValuePair<string, string>>> manager)
	} // class LazyLoadAlternativeAdaptersAttribute
} // namespace DRAREREX.System.Configuration.Controllers
