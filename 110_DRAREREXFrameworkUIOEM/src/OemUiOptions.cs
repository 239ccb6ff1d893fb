/*
 * Exposes the app lock time and the logout time as OemValue<TimeSpan> values, both left at
 * UseDefaultValue.
 */
using System;

namespace DRAREREX.Framework.UI.OEM
{
	public static class OemUiOptions
	{
		public static OemValue<TimeSpan> LockAppTime => OemValue<TimeSpan>.UseDefaultValue;
		public static OemValue<TimeSpan> LogoutTime => OemValue<TimeSpan>.UseDefaultValue;
	}
}
