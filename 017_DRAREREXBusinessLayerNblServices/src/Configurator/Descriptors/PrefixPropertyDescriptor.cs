using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Text.RegularExpressions;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class PrefixPropertyDescriptor : ValuePropertyDescriptor
	{
		public PrefixPropertyDescriptor(PropertyDescriptor property, string value, bool isReadOnly) :
			base(property, value, isReadOnly)
		{
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override void ResetValue(object component)
		{
			// The property cannot be reset
		}

		/// <summary>
		/// Non-blank strings are normalized, so " a\\\\b " becomes "/a/b"; null, blank and
		/// non-string values are passed on as they are.
		/// </summary>
		public override void SetValue(object component, object value)
		{
			if (value is string stringValue && !string.IsNullOrWhiteSpace(stringValue))
			{
				// Trim first so the value we parse has no extra spaces, then replace backslashes with '/' and collapse repeated slashes.
				var normalizedValue = stringValue.Trim().Replace('\\', '/');
				normalizedValue = Regex.Replace(normalizedValue, @"/+", "/");

				if (!normalizedValue.StartsWith("/"))
				{
					normalizedValue = "/" + normalizedValue;
				}
				base.SetValue(component, normalizedValue);
			}
			else
			{
				// Set unprocessed value
				base.SetValue(component, value);
			}
		}
	}
}
