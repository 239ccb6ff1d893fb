/*
 * Wraps another add-on path receiver and replaces a path ending in Ipint.DriverPack\3.0.0\ with
 * its parent Ipint.DriverPack\ folder.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver
{
	/// <summary>
	/// Носитель утилиты для корректирования пути DriverPack.
	/// </summary>
	public class DriverPackPathCorrector : IAddonPathReceiver
	{
		private const string VERSION_PATTERN = "3.0.0\\";
		private const string PATH_PATTERN = "Ipint.DriverPack\\3.0.0\\";

		private readonly IAddonPathReceiver _receiver;

		/// <summary>
		/// Конструктор со всеми необходимими параметрами.
		/// </summary>
		/// <param name="receiver">Носитель.</param>
		public DriverPackPathCorrector(IAddonPathReceiver receiver)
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
			if (paths == null)
				return null;

			var newPaths = new List<string>(paths);

			// Only the first matching path is corrected; any later match is returned unchanged.
			string firstPath = newPaths.FirstOrDefault(predicate);

			if(!string.IsNullOrEmpty(firstPath))
			{
				newPaths.Remove(firstPath);
				// Only the version part is cut: "D:\Ipint.DriverPack\3.0.0\" loses its last 6
				// characters and becomes "D:\Ipint.DriverPack\", which is appended at the end of
				// the list.
				string first = firstPath.Substring(0, firstPath.Length - VERSION_PATTERN.Length);
				newPaths.Add(first);
			}

			return newPaths;
		}

		private static bool predicate(string path)
		{
			// The match ignores case because both sides are lowered before EndsWith.
			return path.Length >= PATH_PATTERN.Length &&
				   path.ToLower().EndsWith(PATH_PATTERN.ToLower());
		}
	}
}
