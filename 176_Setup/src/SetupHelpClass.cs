/*
 * Helper routines for the setup program. They list the cultures available as subfolders of a
 * directory, bring an already running copy of the same executable to the front, and offer or
 * perform a system restart. The restart path runs from ShowRestartDialog, which only asks when
 * Program reports that a reboot is needed, to RebootSystem, which calls WindowsController and logs
 * any failure.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DRAREREX.Framework.BaseUtils.Logging;
using Setup.WindowsController;

namespace Setup
{
    /// <summary>
    /// Class contains helper functions
    /// </summary>
    public class SetupHelpClass
    {
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool IsIconic(IntPtr hWnd);

        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_RESTORE = 9;
        private const int SW_SHOWDEFAULT = 10;

        /// <summary>
        /// Each subdirectory name is treated as a culture name, and a neutral name such as "de"
        /// becomes a specific culture. Names that fail are logged and skipped, and a missing
        /// directory yields an empty list.
        /// </summary>
        internal static List<KeyValuePair<string, CultureInfo>> GetCulturesList(string pathToList)
        {
            List<KeyValuePair<string, CultureInfo>> list = new List<KeyValuePair<string, CultureInfo>>();

            if (Directory.Exists(pathToList))
            {
                foreach (string cultureDir in Directory.GetDirectories(pathToList))
                {
                    try
                    {
                        string name = Path.GetFileName(cultureDir);
                        CultureInfo localeInfo = CultureInfo.CreateSpecificCulture(name);

                        list.Add(new KeyValuePair<string, CultureInfo>(name, localeInfo));
                    }
                    catch (Exception e)
                    {
                        Log.Warn(e, "Can't create culture " + cultureDir);
                        continue;
                    }
                }
            }

            return list;
        }

        #region Server side functions

        public static void ActivateFirstInstance()
        {
            Process[] pr = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            if (pr.Length > 1)
            {
                Process cur = Process.GetCurrentProcess();
                int n = 0;

                // Only the first two matches are examined, and whichever is not this process is
                // activated. With three or more instances, one of the first two is chosen.
                if (pr[0].Id == cur.Id)
                    n = 1;
                else
                    n = 0;

                IntPtr hWnd = pr[n].MainWindowHandle;

                // A minimized window is restored before it is brought to the foreground.
                if (IsIconic(hWnd))
                    ShowWindowAsync(hWnd, SW_RESTORE);
                SetForegroundWindow(hWnd);
            }
            return;
        }

        public static void ShowRestartDialog(string dialogText)
        {
            if (Program.BNeedReboot)
            {
                // The localized RebootRequest text is the message body and dialogText is only the
                // caption. Answering Yes reboots at once.
                if (MessageBox.Show(Program.GetString("RebootRequest"), dialogText, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    RebootSystem();
            }
        }        

        public static void RebootSystem()
        {
            try
            {
                WindowsController.WindowsController.ExitWindows(RestartOptions.Reboot, true);
            }
            catch (Exception e)
            {
                Log.Error(e, "Reboot failed.");
            }
        }

        #endregion
    }
}
