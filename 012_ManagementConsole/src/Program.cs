/*
 * Starts the console: sets up debug logging and the client environment from the arguments, logs
 * each later assembly load, preloads listed assemblies, then runs the main form, closing the log
 * before exit.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Security;
using System.Windows.Forms;
using GuiClient;
using garvito.ngp.Common;

namespace ManagementConsole
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		/// <param name="args">Command line arguments</param>
		[STAThread]
		static void Main(string[] args)
		{
			Utils.InitLogger("ManagementConsole.log", Utils.ELogLevel.Debug);

			ClientEnvironment ce = new ClientEnvironment("ManagementConsole", args);

			System.AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(CurrentDomain_AssemblyLoad);

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			foreach (string assyPath in ce.PreloadAssemblies)
			{
				try
				{
					Assembly.LoadFrom(assyPath);
				}
				catch
				{
					// A failed preload is only logged, and startup continues.
					Utils.Log("Could not load requested preload assembly {0}", assyPath);
				}
			}
			// Exceptions from the form are swallowed, but the logger is still shut down.
			try
			{
				Application.Run(new MainForm(ce));
			}
			catch
			{
			}
			finally
			{
				Utils.ShutdownLogger();
			}
			System.Environment.Exit(0);
		}

		private static void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
		{
			string location = "???";
			// Location throws for dynamic assemblies, so the placeholder is logged then.
			try
			{
				location = args.LoadedAssembly.Location;
			}
			catch
			{
			}
			Utils.Log("Assembly {0} loaded from {1}", args.LoadedAssembly.FullName, location);
		}
	}
}
