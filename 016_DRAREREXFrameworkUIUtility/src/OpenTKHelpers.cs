/*
 * Reads the OpenGL version, vendor, renderer and extension list once, in the static constructor.
 * The values therefore reflect the context current on the thread that first uses this class. Each
 * read that throws is logged and yields an empty string. IsFunctionAvailable asks the current
 * graphics context for an entry point's address.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using System;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility
{
	public static class OpenTKHelpers
	{
		#region Private Fields

		private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext(nameof(OpenTKHelpers));

		#endregion

		#region Construction

		static OpenTKHelpers()
		{
			Version = SafeGetGlString(StringName.Version);
			Vendor = SafeGetGlString(StringName.Vendor);
			Renderer = SafeGetGlString(StringName.Renderer);
			// The extension string splits on whitespace with empty entries removed, so a failed
			// read gives an empty array.
			Extensions = SafeGetGlString(StringName.Extensions)
				.Split()
				.Select(x => x.Trim())
				.Where(x => !string.IsNullOrEmpty(x))
				.ToArray();
		}

		#endregion

		#region Public Properties

		public static string Version { get; private set; }
		public static string Vendor { get; private set; }
		public static string Renderer { get; private set; }
		public static string[] Extensions { get; private set; }

		#endregion

		#region Public functions

		public static bool IsFunctionAvailable(string functionName)
		{
			// A zero address counts as unavailable, including when the lookup threw and was
			// logged.
			return GetFunctionAddress(functionName) != IntPtr.Zero;
		}
		#endregion

		private static IntPtr GetFunctionAddress(string functionName)
		{
			try
			{
				// The lookup needs a current graphics context. Without one, the resulting
				// exception is logged and zero is returned.
				return ((IGraphicsContextInternal)GraphicsContext.CurrentContext).GetAddress(functionName);
			}
			catch (Exception ex)
			{
				Log.Error(ex, $"OpenGL function '{functionName}' getting error");

				return IntPtr.Zero;
			}
		}

		private static string SafeGetGlString(StringName stringName)
		{
			try
			{
				return GL.GetString(stringName);
			}
			catch (Exception ex)
			{
				// The "f" format writes the enum member's name into the log message.
				Log.Error(ex, $"Error while getting OpenGL string: '{stringName:f}'");

				return string.Empty;
			}
		}
	}
}
