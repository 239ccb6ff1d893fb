/*
 * Category attribute whose key is resolved through the ResourceManager returned by
 * GetResourceManager, here LocalizedResources.ResourceManager. It can also be built without a key.
 */
using System.ComponentModel.Design;
using System;
using Drarerex.Localization.PropertyGrid;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : ResourceCategoryAttribute
	{
		public LocalizedCategoryAttribute()
		{
		}

		public LocalizedCategoryAttribute(string categoryKey)
			: base(categoryKey)
		{
		}

		protected override System.Resources.ResourceManager GetResourceManager()
		{
			return LocalizedResources.ResourceManager;
		}
	}
}
