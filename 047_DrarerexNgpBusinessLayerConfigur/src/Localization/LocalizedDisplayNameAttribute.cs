/*
 * Display name attribute whose key, together with optional format arguments passed on to the base
 * class, is resolved through LocalizedResources.ResourceManager.
 */
using System;
using Drarerex.Localization.PropertyGrid;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDisplayNameAttribute : ResourceDisplayNameAttribute
	{
		public LocalizedDisplayNameAttribute(string displayNameKey, params object[] formatArgs)
			: base(displayNameKey, formatArgs)
		{
		}

		protected override System.Resources.ResourceManager GetResourceManager()
		{
			return LocalizedResources.ResourceManager;
		}
	}
}
