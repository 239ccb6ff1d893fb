using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver
{
	/// <summary>
	/// Носитель данных с путем директорий с модулями TriggersPack.
	/// </summary>
	public class DriversPathReceiver : IAddonPathReceiver
	{
		private readonly IAddonPathReceiver _receiver;

		/// <summary>
		/// Конструктор со всеми необходимими параметрами.
		/// </summary>
		/// <param name="receiver">Обработчик.</param>
		public DriversPathReceiver(IAddonPathReceiver receiver)
		{
			_receiver = receiver.ArgumentNotNull(nameof(receiver));
		}

		/// <summary>
		/// Сформировать адреса установленных данных.
		/// </summary>
		/// <param name="registryKey">Ключ.</param>
		public IEnumerable<string> ReceiverForm(RegistryKey registryKey)
		{
			var paths = new List<string>(_receiver.ReceiverForm(registryKey));

			string path = getDirectoryPath();
			if (!string.IsNullOrEmpty(path))
				paths.Add(path);

			return paths;
		}

		private static string getDirectoryPath()
		{
			string programFilesFolder =
				System.Environment.GetEnvironmentVariable("ProgramFiles(x86)") ??
				System.Environment.GetEnvironmentVariable("ProgramFiles");
			if (programFilesFolder == null)
				return null;

			var path = Path.Combine(programFilesFolder, @"Common Files\DRAREREX\Drivers");
			return Directory.Exists(path) ? path : null;
		}
	}
}
