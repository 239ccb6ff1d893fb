using DRAREREX.Framework.BaseUtils.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// Linux external tool call mechanism. It is important to execute the external tools in a way
    /// that does not inherit the application runtime native library path variables, because the
    /// bundled deployment overrides LD_LIBRARY_PATH to the application directory, which makes the
    /// system tools unable to load their native dependencies.
    /// </summary>
    internal static class LinuxShell
    {
        private const int COMMAND_CHECK_TIMEOUT_MS = 500;

        // the user facing tools used for opening files and urls (launcher preference order)
        public const string XDG_OPEN = "xdg-open";
        public const string GIO = "gio";
        public const string DBUS_SEND = "dbus-send";
        public const string WHICH = "which";

        private const string GIO_OPEN_COMMAND = "open";

        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext(typeof(LinuxShell));
        /// <summary>
        /// Caches each tool lookup, including failures, for the whole life of the process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _availableTools = new ConcurrentDictionary<string, bool>();

        // the runtime library lookup related environment variables set by the bundled deployment
        private static readonly string[] BUNDLED_RUNTIME_VARIABLES = new[]
        {
            "LD_LIBRARY_PATH",
            "LD_PRELOAD",
            "MONO_PATH"
        };

        public static ProcessStartInfo CreateStartInfo(string fileName, string arguments)
        {
            var startInfo = new ProcessStartInfo(fileName)
            {
                Arguments = arguments,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            // the system tools must be resolved and linked using the system paths
            // they are external tools, not called by this process itself
            foreach (var runtimeVariable in BUNDLED_RUNTIME_VARIABLES)
            {
                // Removing a variable that is not set is harmless, so no check is needed first.
                startInfo.EnvironmentVariables.Remove(runtimeVariable);
            }
            return startInfo;
        }

        public static bool TryExecute(string fileName, string arguments, int timeoutMs)
        {
            if (!IsToolAvailable(fileName))
            {
                return false;
            }
            try
            {
                Log.Debug("Executing: " + fileName + " " + arguments);
                using var process = new Process { StartInfo = CreateStartInfo(fileName, arguments) };
                process.Start();
                // A tool still running after the timeout counts as a success and is not waited
                // for.
                if (!process.WaitForExit(timeoutMs))
                {
                    // the tool is still running (e.g. a long living browser process)
                    Log.Debug(fileName + " is still running, considering it succeeded");
                    return true;
                }
                // Only an exit code of zero counts as success.
                if (process.ExitCode == 0)
                {
                    Log.Debug("Successfully executed " + fileName);
                    return true;
                }
                Log.Warn($"{fileName} failed with exit code {process.ExitCode}");
                return false;
            }
            catch (Exception e)
            {
                Log.Warn("Failed to execute " + fileName + ": " + e.Message);
                return false;
            }
        }

        public static bool TryXdgOpen(string target, int timeoutMs)
        {
            return TryExecute(XDG_OPEN, Quote(target), timeoutMs);
        }

        public static bool TryGioOpen(string target, int timeoutMs)
        {
            return TryExecute(GIO, GIO_OPEN_COMMAND + " " + Quote(target), timeoutMs);
        }

        public static bool IsToolAvailable(string toolName, int timeoutMs = COMMAND_CHECK_TIMEOUT_MS)
        {
            // GetOrAdd may run the lookup more than once under contention, but each tool ends with
            // one cached result.
            return _availableTools.GetOrAdd(toolName, name =>
            {
                try
                {
                    var startInfo = CreateStartInfo(WHICH, name);
                    startInfo.RedirectStandardOutput = true;
                    using var process = new Process { StartInfo = startInfo };
                    process.Start();
                    // [First time check penalty] ~11ms
                    if (!process.WaitForExit(timeoutMs))
                    {
                        Log.Warn($"'{WHICH} {name}' timed out after {timeoutMs} ms");
                        // Kills the stuck lookup so it is not left running.
                        tryKill(process, name);
                        return false;
                    }
                    // which exits with zero only when it finds the tool.
                    return process.ExitCode == 0;
                }
                catch (Exception e)
                {
                    Log.Debug("Command '" + name + "' is not available: " + e.Message);
                    return false;
                }
            });
        }

        private static void tryKill(Process process, string toolName)
        {
            try
            {
                process.Kill();
            }
            catch (Exception e)
            {
                Log.Debug("Failed to kill 'which " + toolName + "': " + e.Message);
            }
        }

        public static string Quote(string value)
        {
            // Backslashes are escaped before quotes; otherwise the backslash added for a quote
            // would be doubled.
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
