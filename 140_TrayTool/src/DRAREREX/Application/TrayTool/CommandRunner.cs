namespace DRAREREX.Application.TrayTool
{
	using System;
	using System.Diagnostics;
	using System.IO;

	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.BaseUtils.Extensions;
	using DRAREREX.Framework.BaseUtils.Logging;
	using DRAREREX.Framework.Utility;

	/// <summary>
	/// Утилита для запуска IntellectX и других продуктов
	/// </summary>
	internal static class CommandRunner
	{
		/// <summary>
		/// Запустить команду
		/// </summary>
		/// <param name="command">Команда запуска</param>
		public static void Run(string command)
		{
			// Relative names resolve against the application base directory.
			Run(PathUtility.AppBaseDirectory, command);
		}

		/// <summary>
		/// Запустить команду
		/// </summary>
		/// <param name="dir">Папка в которой находится файл</param>
		/// <param name="command">Команда запуска</param>
		/// <param name="param">Параметры</param>
		/// <param name="adminLevel">Запускать под администратором</param>
		public static void Run(string dir, string command, string param = "", bool adminLevel = false)
		{
			// An empty dir leaves only the file name, so a name such as "net.exe" is found by the
			// usual system search.
			var startInfo = new ProcessStartInfo(Path.Combine(dir, command), param);
			if (adminLevel)
			{
				startInfo.UseShellExecute = true;
				startInfo.WindowStyle = ProcessWindowStyle.Hidden;
				// The "runas" verb asks for elevation and only works with UseShellExecute set to
				// true.
				startInfo.Verb = "runas";
			}
			else
			{
				// With arguments and no elevation the process starts directly, with no window.
				if (!param.IsNullOrEmpty())
				{
					startInfo.UseShellExecute = false;
					startInfo.RedirectStandardOutput = true;
					startInfo.CreateNoWindow = true;
				}
			}

			// Start failures are logged and not rethrown, so menu handlers never see them.
			try
			{
				Process.Start(startInfo);
				Log.Info($"Run command '{command}' with params '{param}' (admin = {adminLevel})");
			}
			catch (Exception exception)
			{
				Log.Error(exception, $"Error while run command '{command}' with params '{param}' (admin = {adminLevel})");
			}
		}

		/// <summary>
		/// Запустить основную программу
		/// </summary>
		public static void RunMainProgram()
		{
			var mainProgram = PathUtility.GetMainProgramPath();
			Run(Path.GetDirectoryName(mainProgram), Path.GetFileName(mainProgram));
		}

		/// <summary>
		/// Запустить конфигуратор
		/// </summary>
		public static void RunConfigurator()
		{
			Run(GlobalConsts.ConfiguratorProgramFileName);
		}
	}
}
