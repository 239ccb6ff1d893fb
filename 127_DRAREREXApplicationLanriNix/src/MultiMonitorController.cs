/*
 * Supplies the list of screens, waiting when the application runs as the shell until Windows
 * reports every monitor.
 */
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LanriNix
{
	public class MultiMonitorController : SystemMonitorController
	{
		private const int GET_ALL_SCREENS_TIMEOUT = 30;

		protected override Screen[] GetSystemScreens()
		{
			Screen[] screens = Screen.AllScreens;
			if (ShellManager.UseAsShell)
			{
				int waitCount = 0;
				// Polls once a second, for at most 30 tries (about 30 seconds), until the screen
				// list is as long as the monitor count.
				while (screens.Length < SystemInformation.MonitorCount && waitCount < GET_ALL_SCREENS_TIMEOUT)
				{
					Thread.Sleep(1000);
					screens = Screen.AllScreens;
					waitCount++;
				}
			}
			if (screens.Length != SystemInformation.MonitorCount)
			{
				base.Log.Warn($"Screen.AllScreens.Length={screens.Length} SystemInformation.MonitorCount={SystemInformation.MonitorCount} after {GET_ALL_SCREENS_TIMEOUT} iteration of waiting loop");
			}
			return screens;
		}
	}
}
