/*
 * Reads the folder paths of installed add-ons from the registry, one subkey per add-on under
 * HKLM\SOFTWARE\DRAREREX\Addons, and merges them with empty and repeated entries dropped. A
 * missing Addons key gives an empty result.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver;

namespace DRAREREX.LanriNix.Support.FileInformationChecker
{
	/// <summary>
	/// Allows you to get the address of installed modules.
	/// </summary>
	internal static class AddonPathObtainer
	{
		#region Fields
		private static string REGISTRY_ADDONS_KEY = @"SOFTWARE\DRAREREX\Addons";

		// chain of responsibility
		private static readonly IAddonPathReceiver _pathReceiver =

			new DriversPathReceiver(
				new DriverPackModulesPathReceiver(
					new CodecPackPathCorrector(
						new DriverPackPathCorrector(
							new InstallVersionPathReceiver()
						)
					)
				)
			);
		#endregion Fields

		/// <summary>
		/// Obtains the addresses of the modules.
		/// </summary>
		/// <returns>Paths to modules directories.</returns>
		public static IEnumerable<string> Obtain()
		{
			IEnumerable<string> paths = new List<string>();
			try
			{
				using (RegistryKey addonsKey = Registry.LocalMachine.OpenSubKey(REGISTRY_ADDONS_KEY))
				{
					if (addonsKey != null)
						paths = getPathsForAddons(addonsKey);
				}
			}
			catch (Exception ex)
			{
				// Failures of any kind surface as ApplicationException carrying the original
				// message.
				throw new ApplicationException($"[AddonPathObtainer]: Error occurred: '{ex.Message}'.");
			}
			return paths;
		}

		private static IEnumerable<string> getPathsForAddons(RegistryKey addonsKey)
		{
			List<string> paths = new List<string>();

			foreach (string addonName in addonsKey.GetSubKeyNames())
			{
				RegistryKey addonKey = addonsKey.OpenSubKey(addonName);
				if (addonKey != null)
				{
					foreach (string path in getPathForAddon(addonKey))
					{
						// The shared Drivers folder, when it exists, comes back for every add-on,
						// so this exact-match check keeps it once.
						if (!string.IsNullOrEmpty(path) && !paths.Contains(path))
							paths.Add(path);
					}
				}
			}

			return paths;
		}

		/// <summary>
		/// Inner receivers run first: InstallPath is read and corrected for DriverPack, then
		/// CodecPack folders; Modules6Path, Modules8Path and the Drivers folder are then appended.
		/// The key is disposed on return.
		/// </summary>
		private static IEnumerable<string> getPathForAddon(RegistryKey key)
		{
			using (key)
			{
				// получение и коррекция пути
				return _pathReceiver.ReceiverForm(key);
			}
		}
	}
}
