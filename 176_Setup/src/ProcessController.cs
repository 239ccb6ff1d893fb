/*
 * Waits for a named process to appear and then to exit, polling the process list by name.
 */
using System.Diagnostics;
using System.Threading;
using DRAREREX.Framework.BaseUtils.Logging;

namespace Setup
{
    class ProcessController
    {
        private string _procName { get; set; }

        public ProcessController(string procName, string procPath)
        {
            _procName = procName;
        }

        public void WaitForExit()
        {
            Process[] procArray = Process.GetProcessesByName(_procName);
            Log.Info("Wait for starting process " + _procName);
            int count = 0;

            // The first phase polls every 100 ms, up to 50 times (about 5 seconds), until exactly
            // one process with the name runs; two or more instances count as not started.
            while ((procArray.Length != 1) && (count < 50))
            {
                Thread.Sleep(100);
                Log.Info($"process wait : sleep { count}");
                procArray = Process.GetProcessesByName(_procName);
                count += 1;
            }

            if (procArray.Length == 1)
            {
                Log.Info("Waiting process started: " + _procName);
                count = 0;

                // The second phase polls every second while exactly one instance remains, giving
                // up after 50000 checks.
                while ((procArray.Length == 1))
                {
                    Thread.Sleep(1000);
                    Log.Info($"process wait : {procArray.Length}");
                    procArray = Process.GetProcessesByName(_procName);
                    count += 1;

                    if (count >= 50000)
                    {
                        break;
                    }
                }
            }
            else
            {
                Log.Info("Waiting process not started: " + _procName);
            }
        }

    }
}
