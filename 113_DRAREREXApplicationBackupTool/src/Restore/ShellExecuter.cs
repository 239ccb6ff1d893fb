/*
 * Runs external commands as child processes, either elevated through the shell or directly with
 * captured output. RunAdminLevelCommand starts a hidden elevated process and returns without
 * waiting; RunCommand waits for exit and returns stdout and stderr as text. The string overload
 * wraps RunCommand and returns one of the two streams.
 */
namespace DRAREREX.Application.BackupTool.Restore
{
    using System;
    using System.Diagnostics;

    using DRAREREX.Framework.BaseUtils.Logging;

    /// <summary>
    /// The ShellExecuter class.
    /// </summary>
    public abstract class ShellExecuter
    {
        /// <summary>
        /// The run admin level command.
        /// </summary>
        /// <param name="command">
        /// The command.
        /// </param>
        /// <param name="param">
        /// The param.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        protected bool RunAdminLevelCommand(string command, string param)
        {
            ProcessStartInfo startInfo = null;

            // The "runas" verb only takes effect with UseShellExecute true, so output cannot be
            // captured here.
            startInfo = new ProcessStartInfo(command, param)
                            {
                                UseShellExecute = true, 
                                WindowStyle = ProcessWindowStyle.Hidden, 
                                Verb = "runas"
                            };

            try
            {
                // True means only that the process started; nothing waits for it to finish.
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
        /// The run command.
        /// </summary>
        /// <param name="command">
        /// The command.
        /// </param>
        /// <param name="param">
        /// The param.
        /// </param>
        /// <param name="sout">
        /// The sout.
        /// </param>
        /// <param name="serr">
        /// The serr.
        /// </param>
        /// <returns>
        /// The System.Boolean.
        /// </returns>
        protected bool RunCommand(string command, string param, out string sout, out string serr, string node = null)
        {
            Log.Info("[RunCommand] {0} {1}", command, param);

            try
            {
                var psi = new ProcessStartInfo(command, param);

                if (node != null)
                {
                    // Set on psi's copy of the environment, so the current process is unchanged.
                    psi.EnvironmentVariables["NGP_NODE_NAME"] = node;
                }

                // Shell execute must be off for the redirection and the environment variable to
                // work.
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                psi.CreateNoWindow = true;

                Process process = new Process();
                process.StartInfo = psi;

                using (process)
                {
                    System.Text.StringBuilder so = new System.Text.StringBuilder();
                    // The final null Data at end of stream appends one empty line.
                    process.OutputDataReceived += (sender, args) => so.AppendLine(args.Data);

                    System.Text.StringBuilder se = new System.Text.StringBuilder();
                    process.ErrorDataReceived += (sender, args) => se.AppendLine(args.Data);

                    process.Start();
                    // Both streams are drained asynchronously so a full pipe cannot block the
                    // child.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();

                    // The parameterless wait also lets redirected output finish, so both builders
                    // are complete here.
                    process.WaitForExit();

                    serr = se.ToString();
                    sout = so.ToString();
                }
            }
            catch (System.Exception ex)
            {
                serr = ex.Message;
                sout = string.Empty;
                // For example, a missing executable lands here with its message in serr.
                return false;
            }

            // The exit code is not checked.
            return true;
        }

        protected string RunCommand(string command, string param, bool read_error = false, string node = null)
        {
            string sout, serr;
            // After an exception, serr holds the message and sout is empty.
            RunCommand(command, param, out sout, out serr, node);

            return read_error ? serr : sout;
        }
    }
}
