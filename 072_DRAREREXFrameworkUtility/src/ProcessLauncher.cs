using System.Diagnostics;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Starts an outside program and tells when it ends. Under Unix an .exe is started on Mono.
    /// </summary>
    public class ProcessLauncher
    {
        private readonly string _fileName;
        private readonly bool _useShellExecute;
        private readonly bool _singleInstance;
        private Process _process;

        /// <param name="useShellExecute">Windows: let the shell start the file (documents, snap-ins).</param>
        /// <param name="singleInstance">Start does nothing while the program started before still runs.</param>
        public ProcessLauncher(string fileName, bool useShellExecute, bool singleInstance)
        {
            _fileName = fileName;
            _useShellExecute = useShellExecute;
            _singleInstance = singleInstance;
        }

        /// <summary>
        /// Raised on a thread-pool thread when the started program ends.
        /// </summary>
        public event EventHandler LaunchedProcessExited;

        public void Start()
        {
            if (_singleInstance && isRunning())
            {
                return;
            }
            try
            {
                _process = PortabilityUtils.IsRunUnderUnix
                    ? UnixExeLauncher.Start(_fileName, string.Empty)
                    : Process.Start(new ProcessStartInfo(_fileName) { UseShellExecute = _useShellExecute });
                if (_process != null)
                {
                    _process.EnableRaisingEvents = true;
                    _process.Exited += (sender, e) => CallHelper.Call(LaunchedProcessExited, this);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"Can't start '{_fileName}'");
            }
        }

        /// <summary>
        /// Ends the started program if it still runs.
        /// </summary>
        public void Stop()
        {
            if (isRunning())
            {
                _process.Kill();
            }
            _process = null;
        }

        private bool isRunning()
        {
            return _process != null && !_process.HasExited;
        }
    }
}
