/*
 * Description attribute whose key is resolved through LocalizedResources.ResourceManager.
 * LocalizationValidator accepts it as a ResourceDescriptionAttribute.
 */
using System;
using Drarerex.Localization.PropertyGrid;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization
{
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : ResourceDescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string descriptionKey)
			: base(descriptionKey)
		{
		}

		protected override System.Resources.ResourceManager GetResourceManager()
		{
			return LocalizedResources.ResourceManager;
		}
	}
}
