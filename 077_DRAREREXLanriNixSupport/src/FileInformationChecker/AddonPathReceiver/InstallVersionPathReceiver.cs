using System.Collections.Generic;
using Microsoft.Win32;

namespace DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver
{
	/// <summary>
	/// Носитель данных по пути установки драйвера для TriggersPack.
	/// </summary>
	public class InstallVersionPathReceiver : IAddonPathReceiver
	{
		private const string REGISTRY_ADDONS_INSTALL_PATH_KEY = "InstallPath";

		/// <summary>
		/// Сформировать адреса установленных данных.
		/// </summary>
		/// <param name="registryKey">Ключ.</param>
		public IEnumerable<string> ReceiverForm(RegistryKey registryKey)
		{
			var paths = new List<string>();
			string path = registryKey.GetValue(REGISTRY_ADDONS_INSTALL_PATH_KEY) as string;
			if (!string.IsNullOrEmpty(path))
				paths.Add(path);

			return paths;
		}
	}
}
