using System.Collections.Generic;
using Microsoft.Win32;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver
{
	/// <summary>
	/// Носитель данных по пути к модулям DriverPack.
	/// </summary>
	public class DriverPackModulesPathReceiver : IAddonPathReceiver
	{
		private readonly IAddonPathReceiver _receiver;

		/// <summary>
		/// Конструктор со всеми необходимими параметрами.
		/// </summary>
		/// <param name="receiver">Обработчик.</param>
		public DriverPackModulesPathReceiver(IAddonPathReceiver receiver)
		{
			_receiver = receiver.ArgumentNotNull(nameof(receiver));
		}

		/// <summary>
		/// Сформировать адреса установленных данных.
		/// </summary>
		/// <param name="registryKey">Ключ.</param>
		public IEnumerable<string> ReceiverForm(RegistryKey registryKey)
		{
			IEnumerable<string> paths = _receiver.ReceiverForm(registryKey);
			var res = paths == null ? new List<string>() : new List<string>(paths);
			string modulesPath = registryKey.GetValue("Modules6Path") as string;

			if (!string.IsNullOrEmpty(modulesPath))
				res.Add(modulesPath);

			modulesPath = registryKey.GetValue("Modules8Path") as string;

			if (!string.IsNullOrEmpty(modulesPath))
				res.Add(modulesPath);

			return res;
		}
	}
}
