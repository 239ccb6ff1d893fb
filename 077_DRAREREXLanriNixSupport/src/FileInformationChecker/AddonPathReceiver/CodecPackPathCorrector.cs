/*
 * Wraps another add-on path receiver. It takes the inner receiver's list and cuts a trailing
 * CodecPack1\ or CodecPack3\ folder off each path, so the parent folder is reported instead.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver
{
	/// <summary>
	/// Носитель утилиты для корректирования пути CodecPack1 и CodecPack3.
	/// </summary>
	public class CodecPackPathCorrector : IAddonPathReceiver
	{
		private const string CODEC_PACK1 = "CodecPack1\\";
		private const string CODEC_PACK3 = "CodecPack3\\";

		private readonly IAddonPathReceiver _receiver;

		/// <summary>
		/// Конструктор со всеми необходимими параметрами.
		/// </summary>
		/// <param name="receiver">Носитель.</param>
		public CodecPackPathCorrector(IAddonPathReceiver receiver)
		{
			_receiver = receiver.ArgumentNotNull(nameof(receiver));
		}

		/// <summary>
		/// Сформировать адреса установленных данных.
		/// </summary>
		/// <param name="registryKey">Ключ.</param>
		public IEnumerable<string> ReceiverForm(RegistryKey registryKey)
		{
			// A null inner result passes through as null, and an empty one gives an empty list.
			IEnumerable<string> paths = _receiver.ReceiverForm(registryKey);
			if (paths == null)
				return null;

			List<string> newPaths = new List<string>(paths);

			correctPathsThatEndWith(newPaths, CODEC_PACK1);
			correctPathsThatEndWith(newPaths, CODEC_PACK3);

			return newPaths;
		}

		private static void correctPathsThatEndWith(ICollection<string> source, string pattern)
		{
			var lowerPaths =
				source.Select(path => new { path, lowerPath = path.ToLower() });

			IEnumerable<string> filesForRemove = lowerPaths.
				Where(e => e.lowerPath.EndsWith(pattern, System.StringComparison.OrdinalIgnoreCase)).
				Select(e => e.path);

			// Each match is removed and its prefix is appended at the end of the list, so the
			// order changes.
			foreach (string path in filesForRemove.CreateBufferedIterator())
			{
				if (string.IsNullOrEmpty(path))
					continue;

				source.Remove(path);
				// For example, "C:\Addons\CodecPack1\" (21 characters) minus the 11-character
				// pattern becomes "C:\Addons\". A path that lacks the trailing backslash does not
				// match, and the match ignores case.
				string firstPart = path.Substring(0, path.Length - pattern.Length);
				source.Add(firstPart);
			}
		}
	}
}
