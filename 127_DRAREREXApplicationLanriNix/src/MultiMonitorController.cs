using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LanriNix
{
	public class MultiMonitorController : SystemMonitorController
	{
		/// <summary>
		/// Counts one-second waits, so the wait is about 30 seconds at most.
		/// </summary>
		private const int GET_ALL_SCREENS_TIMEOUT = 30;

		protected override Screen[] GetSystemScreens()
		{
			Screen[] array = Screen.AllScreens;
			// When running as the shell, monitors may still be coming up at start, so poll until
			// all reported monitors are visible.
			if (ShellManager.UseAsShell)
			{
				int num = 0;
				while (array.Length < SystemInformation.MonitorCount && num < 30)
				{
					Thread.Sleep(1000);
					array = Screen.AllScreens;
					num++;
				}
			}
			// Returns whatever screens are visible even if the count never matched.
			if (array.Length != SystemInformation.MonitorCount)
			{
				base.Log.Warn($"Screen.AllScreens.Length={array.Length} SystemInformation.MonitorCount={SystemInformation.MonitorCount} after {30} iteration of waiting loop");
			}
			return array;
		}
	}
}
