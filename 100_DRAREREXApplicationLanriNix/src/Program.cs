/*
 * Starts the desktop application. It first checks the command line, then registers the
 * environment, deserialization binder, configuration storage, requirements and form factory in the
 * service locator, and finally runs the message loop on an AppContext. With no arguments it starts
 * normally, and "MONITOR n" with n above 0 starts it for that monitor. A single argument is
 * treated as a file to check with an external watermark tool, after which the process exits with
 * that tool's exit code.
 */
using System;
using System.Windows.Forms;

using DRAREREX.Application.Common;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.Application.LanriNix
{
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        private static void Main(string[] args)
		{
		    int startMonitorNumber;
            // Returns before any setup when the run was a file check or the arguments were
            // rejected. Otherwise startMonitorNumber holds 0, or a valid monitor number above 0.
            if (!processArgsIsRunAllowed(args, out startMonitorNumber))
            {
                return;
            }

		    IApplicationEnvironment applicationEnvironment = new ApplicationEnvironment(startMonitorNumber);
		    ServiceLocator.RegisterInstance(applicationEnvironment);

            Log.Info("==================================================");
            Log.Info(@"[Program]: ValvaRio application started");
			UnhandledExceptionHook _unhandledExceptionHook = new UnhandledExceptionHook(true);
			
			ServiceLocator.RegisterInstance<System.Runtime.Serialization.SerializationBinder>(new OldVersionDeserializationBinder());
            
            ConfigurationStorage configurationStorage = new ConfigurationStorage();
            ServiceLocator.RegisterInstance(configurationStorage);
			
			IApplicationRequirements applicationRequirements = new ApplicationRequirements(startMonitorNumber);
			ServiceLocator.RegisterInstance(applicationRequirements);
			// The requirements object is registered before this check. A refusal returns before
			// the form factory or message loop are created.
			if (!applicationRequirements.IsRunAllowedAndNotifyIfNot())
			{
                Log.Error(@"[Program]: application run is not allowed");
				return;
			}
            Guard.ShowAssertWindow = configurationStorage.IsAssertWindowAllowed;
			
			IApplicationFormFactory applicationFormFactory = new ApplicationFormFactory(applicationEnvironment);
			ServiceLocator.RegisterInstance(applicationFormFactory);
            try
            {
                // Blocks until the AppContext ends the message loop. Exceptions escaping it are
                // registered with Guard, so the exit log lines still run.
                System.Windows.Forms.Application.Run(new AppContext(applicationFormFactory, configurationStorage));
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, @"[Program]: Exception in application run");
            }

            Log.Info(@"[Program]: ValvaRio application exited");
            Log.Info("==================================================");
		}

	    private static bool processArgsIsRunAllowed(string[] args, out int startMonitorNumber)
	    {
            startMonitorNumber = 0;
            // The argument count picks the case. 0 means a normal start on monitor 0, 1 means a
            // file check and then exit, 2 means a MONITOR pair, and 3 or more are refused without
            // any message.
            if (args.Length == 0)
            {
                return true;
            }

            if (args.Length == 1)
            {
                tryUseWatemarkUtility(args[0]);

                return false;
            }

            if (args.Length == 2
                && tryGetMonitorParameter(args[0], args[1], out startMonitorNumber))
            {
                return true;
            }

            return false;
	    }

	    private static bool tryGetMonitorParameter(string monitorPrefix, string monitorStringNumber, out int monitorNumber)
	    {
            monitorNumber = 0;
            // The prefix is compared case-insensitively, so "monitor 2" is accepted. A number that
            // is 0, negative or not numeric fails and shows the error message.
            if (string.Equals(monitorPrefix, "MONITOR", StringComparison.InvariantCultureIgnoreCase) 
                && int.TryParse(monitorStringNumber, out monitorNumber)
                && monitorNumber > 0)
            {
                return true;
            }
            showErrorMessage();

            return false;
	    }

        private static void tryUseWatemarkUtility(string filename)
	    {
	        try
	        {
	            Log.Info("[Program]: verifyExportedFile. Start verifying file. File name is {0}", filename);
	            var watermarkVerificationProcess = new System.Diagnostics.Process();
	            watermarkVerificationProcess.StartInfo.FileName = "watermark.exe";
	            // Double quotes are removed from the file name so it stays a single quoted
	            // argument. The tool gets verify options and a fixed key argument.
	            watermarkVerificationProcess.StartInfo.Arguments =
	                string.Format(" -v \"{0}\" -V -S {1}", filename.Replace("\"", string.Empty), "WATERMARK_SECRET_PLACEHOLDER");
	            watermarkVerificationProcess.StartInfo.CreateNoWindow = true;
	            watermarkVerificationProcess.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                watermarkVerificationProcess.StartInfo.RedirectStandardOutput = true;
	            watermarkVerificationProcess.StartInfo.UseShellExecute = false;
	            watermarkVerificationProcess.Start();
                // Standard output is read to the end before WaitForExit, so a full output pipe
                // cannot stall the tool while this process waits.
                var output = watermarkVerificationProcess.StandardOutput.ReadToEnd();
	            watermarkVerificationProcess.WaitForExit();
	            if (watermarkVerificationProcess.ExitCode == 0)
	            {
                    Log.Info("[Program]: verifyExportedFile. Succesfully verified file. File name is {0}", filename);
                }
                else
                {
                    Log.Info("[Program]: verifyExportedFile. Error during verifying file. File name is {0}, output is {1}", filename, output);
                    showErrorMessage();
                }
                // The tool's exit code becomes this process's exit code, so 0 means the file
                // checked out and anything else reports failure to the caller.
                System.Environment.ExitCode = watermarkVerificationProcess.ExitCode;

            }
	        catch (Exception ex)
	        {
                Guard.RegisterException(ex, @"[Program]: verifyExportedFile. Cannot verify file using watermark utility.");
                // Failing to start or run the tool, for example when watermark.exe cannot be
                // found, yields exit code 1 and the same error message.
                System.Environment.ExitCode = 1;
                showErrorMessage();
            }
	    }

        /// <summary>
        /// Shared by rejected MONITOR arguments and failed file checks. It logs the problem and
        /// shows a modal message box.
        /// </summary>
        private static void showErrorMessage()
        {
            Log.Info(@"[Program]: command line args is not correct");
		    MessageBox.Show(StringResources.Program_ApplicationArgsIsNotCorrect);
        }
	}
}
