using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Application.Common.Controllers;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// The client's application context: it opens the connection window and, once the user is connected, the main
	/// window; the application ends when the connection window asks to close.
	/// </summary>
	public sealed partial class AppContext : ApplicationContext
	{
		private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AppContext>();

		private readonly IApplicationFormFactory _appFormFactory;
		private readonly ConfigurationStorage _configurationStorage;
		private readonly ConnectionController _connectionController;

		public AppContext(IApplicationFormFactory appFormFactory, ConfigurationStorage configurationStorage)
		{
			_appFormFactory = appFormFactory;
			_configurationStorage = configurationStorage;
			ServiceLocator.RegisterInstance(configurationStorage);
			ServiceLocator.RegisterInstance<IConfigurationStorage>(configurationStorage);
			RenameCurrentThread();
			// The UI thread's scheduler, which the connection window sets up when shown; an external setup shows none.
			CallHelper.InitializeMainTaskScheduler();
			AppRunInitializer.InitializeLocalization(configurationStorage);
			var themeManager = AppRunInitializer.InitThemeManager(configurationStorage);
			AppRunInitializer.InitResourceManager(themeManager);
			ServiceLocator.RegisterInstance<IWinFormControlAppearanceSetter>(new WinFormControlAppearanceSetter(themeManager, "{748B38EA-C896-4101-98BF-2137D99CE36C}"));

			_connectionController = new ConnectionController(TryToSearchConnectionFormOverrideBackground(configurationStorage), configurationStorage, appFormFactory);
			_connectionController.Connected += connectionController_Connected;
			_connectionController.CloseRequested += (sender, e) => ExitThread();
		}

		/// <summary>
		/// Names the user interface thread in the log, once.
		/// </summary>
		public static void RenameCurrentThread()
		{
			if (Thread.CurrentThread.Name == null)
			{
				Thread.CurrentThread.Name = "UI";
			}
		}

		public void OpenConnectionWindow()
		{
			_connectionController.ResetAndShowConnectionForm();
		}

		/// <summary>
		/// The picture that replaces the connection window's background: the OEM file the configuration names, looked
		/// for beside the program; null when there is none.
		/// </summary>
		public static Bitmap TryToSearchConnectionFormOverrideBackground(IConfigurationStorage configurationStorage)
		{
			var fileName = (configurationStorage as ConfigurationStorage)?.OEMFilename;
			if (string.IsNullOrEmpty(fileName))
			{
				return null;
			}

			var path = Path.Combine(PathUtility.AppBaseDirectory, fileName);
			try
			{
				return File.Exists(path) ? new Bitmap(path) : null;
			}
			catch (Exception exception)
			{
				Log.Error(exception, $"Connection form background '{path}' could not be read");
				return null;
			}
		}

		private void connectionController_Connected(object sender, EventArgs e)
		{
			_connectionController.HideConnectionView();
			openMainForm();
		}

		/// <summary>
		/// Opens the main window after the connection (AppContext.MainForm.cs).
		/// </summary>
		partial void openMainForm();
	}
}
