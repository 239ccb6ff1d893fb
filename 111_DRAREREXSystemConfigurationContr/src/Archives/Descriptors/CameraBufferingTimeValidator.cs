/*
 * Accepts only a boxed uint from 0 to 30 inclusive; anything else, including null, produces an
 * ArgumentException passed to Guard.ThrowException, with a localized message built from the limit.
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
	/// <summary>
	/// Validator
	/// </summary>
	public class CameraBufferingTimeValidator : IValidator
	{
		public const uint MAX_CAMERA_BUFFERING_TIME = 30;

		public void Validate(object value)
		{
			// The type test comes first, so an int or long holding a small number such as 5 still
			// fails, and the cast runs only on a real uint.
			if (!(value is uint) || (uint)value > MAX_CAMERA_BUFFERING_TIME)
				Guard.ThrowException(new ArgumentException(StringResources.ArchiveConfigurationDialog_CameraBufferingTimeConstrainFormat(MAX_CAMERA_BUFFERING_TIME)));
		}
	}
}
