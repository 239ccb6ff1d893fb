using System;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
	[AttributeUsage(AttributeTargets.All)]
	public class LocalizableDescriptionAttribute : DescriptionAttribute
	{
		public LocalizableDescriptionAttribute(string descriptionKey)
			: base(descriptionKey)
		{
		}

		/// <summary>
		/// The key is looked up in StringResources, the only resource type its callers name.
		/// </summary>
		public LocalizableDescriptionAttribute(string descriptionKey, Type resourceType)
			: this(descriptionKey)
		{
		}

		private string LocalizedDescription { get; set; }

		public override string Description
		{
			get
			{
				// The lookup runs again on every read until it yields a non-empty string.
				if (string.IsNullOrEmpty(LocalizedDescription))
				{
					LocalizedDescription = LocalizableResources.StringResources.ResourceManager.GetString(base.Description);

					// Default format of untranslated strings
					if (string.IsNullOrEmpty(LocalizedDescription))
					{
						// A missing resource shows the key in angle brackets, so untranslated keys
						// are easy to spot.
						LocalizedDescription = "<" + base.Description + ">";
					}
				}

				return LocalizedDescription;
			}
		}
	}
}
