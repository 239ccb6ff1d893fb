/*
 * Checks the Prefix property whenever it changes against an allowed URL-path character set, then
 * sets or clears that property's error.
 */
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
	public class PrefixValidator : IPropertyValidator, IObjectDescriptorExtender
	{
		/// <summary>
		/// Allows letters, digits and the listed punctuation, including '/', ':' and '@'. Inner
		/// spaces and '%' are excluded, so "/cam-1" passes while "/a b" and "/a%20b" fail.
		/// </summary>
		private static readonly Regex UrlPathRegex = new Regex(@"^[\p{L}\p{N}\-_.~!$&'()*+,;=:@/]+$", RegexOptions.Compiled);
		public void Validate(IBaseObjectDescriptor descriptor, ObjectPropertyChangedEventArgs e)
		{
			var prop = e.PropertyDescriptor;
			if (prop.Name == Framework.UI.Utility.PropertyName.Prefix)
			{
				var value = e.Value.As<string>();
				var error = string.Empty;

				// Null, empty or whitespace-only values count as valid and clear any earlier
				// error.
				if (!string.IsNullOrWhiteSpace(value) && !isValidUrlPath(value))
				{
					error = Framework.UI.LocalizableResources.StringResources.UrlPathValidator_InvalidCharacters;
				}

				if (error.IsNullOrEmpty())
				{
					prop.ResetError();
				}
				else
				{
					prop.SetError(error, value);
				}
			}
		}

		private static bool isValidUrlPath(string path)
		{
			// Trimming first means leading or trailing spaces alone never fail the check.
			return UrlPathRegex.IsMatch(path.Trim());
		}
	}
}
