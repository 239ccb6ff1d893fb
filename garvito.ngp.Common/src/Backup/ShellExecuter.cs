namespace garvito.ngp.Common.Backup
{
    using System;
    using System.Diagnostics;
    using garvito.ngp.Common.Logging;

    /// <summary>
    /// Runs the platform's command-line tools (ngpsh and the like) for the backup, restore and ticket jobs.
    /// </summary>
    public abstract class ShellExecuter
    {
        /// <summary>
        /// Starts the command elevated ("runas") and hidden; true when it was started. It is not waited for.
        /// </summary>
        protected bool RunAdminLevelCommand(string command, string param)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(command, param)
                                         {
                                             UseShellExecute = true,
                                             WindowStyle = ProcessWindowStyle.Hidden,
                                             Verb = "runas"
                                         };
            try
            {
                Process.Start(startInfo);
                return true;
            }
            catch (Exception)
            {
                // The user refused to allow privileges elevation.
            }
            return false;
        }

        /// <summary>
        /// Runs the command to its end and gives its standard output and error; node, when given, is passed as
        /// NGP_NODE_NAME. False (with the failure in serr) when it could not be run; the exit code is not read.
        /// </summary>
        protected bool RunCommand(string command, string param, out string sout, out string serr, string node = null)
        {
            Log.Info("[RunCommand] {0} {1}", command, param);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(command, param);
                if (node != null)
                {
                    psi.EnvironmentVariables["NGP_NODE_NAME"] = node;
                }
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.CreateNoWindow = true;
                using (Process process = new Process())
                {
                    process.StartInfo = psi;
                    System.Text.StringBuilder so = new System.Text.StringBuilder();
                    process.OutputDataReceived += (sender, args) => so.AppendLine(args.Data);
                    System.Text.StringBuilder se = new System.Text.StringBuilder();
                    process.ErrorDataReceived += (sender, args) => se.AppendLine(args.Data);
                    process.Start();
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    process.WaitForExit();
                    serr = se.ToString();
                    sout = so.ToString();
                }
            }
            catch (Exception ex)
            {
                serr = ex.Message;
                sout = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>Runs the command and gives its standard error when read_error is set, else its standard output.</summary>
        protected string RunCommand(string command, string param, bool read_error = false, string node = null)
        {
            string sout, serr;
            RunCommand(command, param, out sout, out serr, node);
            return read_error ? serr : sout;
        }
    }
}
