/*
 * Console entry point that sets up logging and parses the arguments into either the default
 * options or the userconfig verb. It then runs the matching handler through the shared run
 * initializer, which supplies a ConfigurationStorage. The default handler verifies a file with an
 * external watermark utility process when a path is given, and otherwise does nothing. The verb
 * handler reads or writes the CultureName setting. Each handler's return value becomes the exit
 * code, and an unhandled exception is logged and returns 1.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using CommandLine;
using DRAREREX.Application.Common;
using DRAREREX.Application.Common.CommandLine;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Controllers;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.Contracts;

namespace DRAREREX.Application.CmdTool
{
  public class Program
  {
    static ILogger ContextLog;
    /// <summary>
    /// This is the wait limit for the watermark process: 30000 ms is 30 seconds. After that the
    /// process is killed and -1 is returned.
    /// </summary>
    const int      TIMEOUT_MS = 30000;

    static int Main(string[] args)
    {
      Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));

      ContextLog = Log.WithContext(typeof(Program));
      
      try
      {
        // The options type the parser produces picks the handler. The environment is built from
        // those same options so the handler can read them back.
        return Helpers.ParseArgsAndRun<CmdToolOptions, UserConfigVerbOptions>(
          args,
          opts => run<CmdToolApplicationEnvironment>(checkOptionsAndRun, new CmdToolApplicationEnvironment(opts)),
          optsVerb =>
          run<CmdToolApplicationEnvironment>(
            runUserConfigMode,
            new CmdToolApplicationEnvironment(optsVerb))
        );
      }
      catch (Exception ex)
      {
        ContextLog.Error(ex, "Tool crash");
        return 1;
      }
      finally
      {
        // Runs on the normal path and the crash path alike, after the exit code has been chosen.
        Log.Shutdown();
      }
    }

    static int checkOptionsAndRun(CmdToolApplicationEnvironment appEnvironment, ConfigurationStorage configStorage)
    {
      // The path is null only when --watermark was not given.
      if (appEnvironment.CmdToolOptions.WatermarkCheckingPath != null)
      {
        return tryUseWatemarkUtility(appEnvironment.CmdToolOptions.WatermarkCheckingPath);
      }
      else
      {
        Helpers.LogInfo("Do nothing");
        return 0;
      }
    }

    static int runUserConfigMode(CmdToolApplicationEnvironment appEnvironment, ConfigurationStorage configStorage)
    {
      var cmdOpts = appEnvironment.UserConfigVerbOptions;
      
      // Set with no value is rejected before the switch, so the Set branch below never sees a null
      // value.
      if (cmdOpts.Command == UserConfigCommand.Set && cmdOpts.PropertyValue == null)
      {
        Helpers.LogError("Command='Set' but PropertyName is not provided.");
        return 1;
      }

      // Only CultureName is handled, and names compare case-sensitively. For example, "get
      // culturename" falls to default and returns 1.
      switch (cmdOpts.Command)
      {
        case UserConfigCommand.Get when cmdOpts.PropertyName == nameof(ConfigurationStorage.CultureName):
          Console.WriteLine(nameof(ConfigurationStorage.CultureName) + "=" + configStorage.CultureName);
          break;

        case UserConfigCommand.Set when (cmdOpts.PropertyName == nameof(ConfigurationStorage.CultureName)):
          // An empty string passes the null check above but is not saved here, and the method
          // still returns 0.
          if (!cmdOpts.PropertyValue.IsNullOrEmpty())
          {
            configStorage.CultureName = cmdOpts.PropertyValue;
            configStorage.Save();
          }

          break;

        default:
          Helpers.LogError($"Unsupported Command&Property combination: {cmdOpts.Command} {cmdOpts.PropertyName}");
          return 1;
      }

      Log.Debug("Executed successfully: [" + Helpers.CmdLine + "]");
      return 0;
    }

    private static int tryUseWatemarkUtility(string filename)
    {
      try
      {
        ContextLog.Info(@"Verifying file: " + filename);
        var watermarkUtilityPath = GlobalConsts.GetWatermarkUtilityPath();
        ContextLog.Info("Using watermark utility: " + watermarkUtilityPath);
        using (Process pr = new Process())
        {
          pr.StartInfo.FileName = watermarkUtilityPath;
          // Double quotes are removed so the path cannot close the quoted argument early; for
          // example, a"b.txt becomes ab.txt.
          pr.StartInfo.Arguments = " -v \"" + filename.Replace("\"", string.Empty) + @""" -V -S WATERMARK_SECRET_PLACEHOLDER";
          pr.StartInfo.CreateNoWindow = true;
          pr.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
          pr.StartInfo.RedirectStandardOutput = true;
          pr.StartInfo.RedirectStandardError = true;
          pr.StartInfo.UseShellExecute = false;
          pr.Start();
          // Read output asynchronously to avoid deadlock
          var outputTask = Task.Run(() => pr.StandardOutput.ReadToEnd());
          // Each stream is drained on its own task, so a full pipe buffer cannot stall the child
          // while WaitForExit blocks.
          var errorTask = Task.Run(() => pr.StandardError.ReadToEnd());
          // Wait for the process with timeout
          if (!pr.WaitForExit(TIMEOUT_MS))
          {
            ContextLog.Error($"Watermark utility timed out after {TIMEOUT_MS}ms for file: {filename}");
            try
            {
              pr.Kill();
            }
            catch (Exception ex)
            {
              ContextLog.Error(ex, "Failed to kill timed out watermark process");
            }
            return -1; // Timeout
          }
          // Get the output
          var output = outputTask.Result;
          var error = errorTask.Result;
          
          if (!string.IsNullOrEmpty(error))
          {
            ContextLog.Error("Watermark utility stderr: " + error);
          }
          
          if (pr.ExitCode == 0)
          {
            ContextLog.Info("File verified successfully: " + filename);
          }
          else
          {
            ContextLog.Error($@"File verification failed: {filename}, exit code: {pr.ExitCode}, output: {output}");
          }
          // The utility's exit code becomes the tool's exit code, while -1 marks a timeout or a
          // failure to launch.
          return pr.ExitCode;
        }
      }
      catch(Exception ex)
      {
        ContextLog.Error(ex, @"Cannot verify file using watermark utility");
        return -1;
      }
    }

    internal static int run<TAppEnv>(Func<TAppEnv, ConfigurationStorage, int> runFunc, TAppEnv appEnvironment)
      where TAppEnv : IApplicationEnvironment
    {
      // Passes a PrimaryMonitorController and the name "CmdTool" to the shared decorator, along
      // with runFunc and the environment.
      return AppRunInitializer.DecorateRun<TAppEnv>(runFunc, appEnvironment, new PrimaryMonitorController(), "CmdTool");
    }
    
  }
}
