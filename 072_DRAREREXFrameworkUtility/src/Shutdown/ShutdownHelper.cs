using System.Diagnostics;

namespace DRAREREX.Framework.Utility.Shutdown
{
    /// <summary>
    /// Ends the machine's or the user's session through the system's shutdown program, as the login window's
    /// shutdown choices ask.
    /// </summary>
    public static class ShutdownHelper
    {
        public static void ForcingShutdown()
        {
            run("/s /f /t 0");
        }

        public static void Restart()
        {
            run("/r /t 0");
        }

        public static void Logoff()
        {
            run("/l");
        }

        private static void run(string arguments)
        {
            Process.Start(new ProcessStartInfo("shutdown.exe", arguments) { UseShellExecute = false, CreateNoWindow = true });
        }
    }
}
