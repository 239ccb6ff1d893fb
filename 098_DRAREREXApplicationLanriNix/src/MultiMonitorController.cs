/*
 * Supplies the screen list to SystemMonitorController, waiting while the application runs as the
 * shell until Windows reports every monitor.
 */
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Application.LanriNix
{
	public class MultiMonitorController : SystemMonitorController
	{
		private const int GET_ALL_SCREENS_TIMEOUT = 30;

		protected override Screen[] GetSystemScreens()
		{
			var approachScreens = Screen.AllScreens;
			if (ShellManager.UseAsShell)
			{
				// Polls once a second, at most 30 times, about 30 seconds, and stops early once
				// the screen count reaches SystemInformation.MonitorCount.
				for (var i = 0; approachScreens.Length < SystemInformation.MonitorCount && i < GET_ALL_SCREENS_TIMEOUT; approachScreens = Screen.AllScreens, i++)
				{
					Thread.Sleep(1000);
				}
			}

			if (approachScreens.Length != SystemInformation.MonitorCount)
			{
				Log.Warn($"{nameof(Screen)}.{nameof(Screen.AllScreens)}.Length={approachScreens.Length} {nameof(SystemInformation)}.{nameof(SystemInformation.MonitorCount)}={SystemInformation.MonitorCount} after {GET_ALL_SCREENS_TIMEOUT} iteration of waiting loop");
			}

			return approachScreens;
		}
	}
}
