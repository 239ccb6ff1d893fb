/*
 * Hidden form that owns the tray icon and its menu and polls Windows services to show their state.
 * The constructor loads localization, theme and icons, then builds the menu and starts a UI-thread
 * timer whose every tick calls updateStatus. That method sets the self-diagnostic item from
 * NGP_Self_Diagnostics; then, only when NGP_Supervisor cannot be queried, it sets the icon,
 * tooltip, poll rate and start/stop items from the host service. Menu clicks start tools through
 * CommandRunner, and service start/stop go through an elevated net.exe. A configuration change
 * with a new culture re-localizes the menu.
 */
namespace DRAREREX.Application.TrayTool
{
	using System;
	using System.Diagnostics;
	using System.Drawing;
	using System.Linq;
	using System.ServiceProcess;
	using System.Threading;
	using System.Windows.Forms;

	using DRAREREX.Application.Common;
	using DRAREREX.Framework.BaseUtils;
	using DRAREREX.Framework.BaseUtils.Logging;
	using DRAREREX.Framework.UI.LocalizableResources;
	using DRAREREX.Framework.UI.OEM.Properties;
	using DRAREREX.Framework.UI.Utility;

	public partial class TrayForm : Form
	{
		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<TrayForm>();

		private const string NGP_DIAGNOSTIC_NAME = "NGP_Self_Diagnostics";
		private const string NGP_SUPERVISOR_NAME = "NGP_Supervisor";

		/// <summary>
		/// Number of animation frames, loaded as tray_normal_00000 through tray_normal_00019.
		/// </summary>
		private const int NORMAL_ICON_STATE_COUNT = 20;
		private const int NORMAL_INTERVAL = 1000;
		/// <summary>
		/// Poll interval in milliseconds while a service state change is pending, so the animation
		/// advances ten frames a second.
		/// </summary>
		private const int OFTEN_INTERVAL = 100;

		/// <summary>
		/// Frame counter, advanced once for each pending-state tick.
		/// </summary>
		private int _count;
		private ServiceControllerStatus _status;
		/// <summary>
		/// Last polled self-diagnostic status; the menu click reads it to choose start or stop.
		/// </summary>
		private ServiceControllerStatus _selfDiagnosticStatus;
		private readonly ConfigurationStorage _configurationStorage;

		private Icon _launchIcon;
		private Icon _stoppedIcon;
		private Icon[] _normalIcons;
		private Icon _errorIcon;

		/// <summary>
		/// A WinForms timer raises Tick on the UI thread, so updateStatus can touch controls
		/// directly.
		/// </summary>
		private readonly System.Windows.Forms.Timer _timer = new System.Windows.Forms.Timer { Interval = NORMAL_INTERVAL };

		public TrayForm()
		{
			// Theme and icons must be loaded before the tray icon is given one below, and
			// localization before menu texts are set.
			_configurationStorage = AppRunInitializer.InitConfigurationStorage(true);
			initThemeManager(_configurationStorage);

			InitializeComponent();

			setMenuItemsText();

			_trayIcon.Text = @"IntellectX";
			// Shown until the first tick, one second later, reports the real state.
			_trayIcon.Icon = _errorIcon;
			// The display order of the menu is set here, not in the designer code.
			_trayMenu.Items.AddRange(new ToolStripItem[]
			{
				toolStripMenuRunClient,
				toolStripMenuSeparator1,
				toolStripMenuRunConfigurator,
				toolStripMenuLSActivate,
				toolStripMenuBackupRestore,
				toolStripMenuSeparator2,
				toolStripMenuCollectLogs,
				toolStripMenuSeparator3,
				toolStripMenuSelfDiagnosticService,
				toolStripMenuSeparator4,
				toolStripMenuSrvStart,
				toolStripMenuSrvStop
			});

			Icon = _launchIcon;

			_timer.Tick += timer_Tick;
			_timer.Start();
		}

		private void setMenuItemsText()
		{
			try
			{
				toolStripMenuRunConfigurator.Text = StringResources.TrayTool_SystemSettings;
				toolStripMenuRunClient.Text       = StringResources.TrayTool_GUIFormat("IntellectX");

				toolStripMenuSelfDiagnosticService.Text    = StringResources.TrayTool_StartSelfDiagnostic;
				// Stays disabled until updateStatus finds the service in a state it can be toggled
				// from.
				toolStripMenuSelfDiagnosticService.Enabled = false;
				toolStripMenuLSActivate.Text               = StringResources.TrayTool_Activate;
				toolStripMenuCollectLogs.Text              = StringResources.TrayTool_Logs;
				toolStripMenuBackupRestore.Text            = StringResources.TrayTool_BackupRestore;
				toolStripMenuSrvStart.Text                 = StringResources.TrayTool_Start;
				toolStripMenuSrvStop.Text                  = StringResources.TrayTool_Stop;
			}
			catch (Exception exception)
			{
				Log.Error(exception, "Menu creation error");
			}
		}

		private void initThemeManager(ConfigurationStorage configurationStorage)
		{
			AppRunInitializer.InitializeLocalization(configurationStorage);

			configurationStorage.ConfigurationChanged += configurationStorage_ConfigurationChanged;

			AppRunInitializer.InitResourceManager(AppRunInitializer.InitThemeManager(configurationStorage));

			_launchIcon = getIconFromResource(OemResources.tray_launch);
			_stoppedIcon = getIconFromResource(OemResources.tray_stopped);
			_errorIcon = getIconFromResource(OemResources.tray_error);

			var bitmaps = new Bitmap[NORMAL_ICON_STATE_COUNT];
			for (int index = 0; index < NORMAL_ICON_STATE_COUNT; index++)
				bitmaps[index] = (Bitmap)OemResources.ResourceManager.GetObject($"tray_normal_{index:d5}");

			_normalIcons = new Icon[NORMAL_ICON_STATE_COUNT];
			for (int index = 0; index < NORMAL_ICON_STATE_COUNT; index++)
				_normalIcons[index] = getIconFromResource(bitmaps[index]);
		}

		private void configurationStorage_ConfigurationChanged(object sender, EventArgs e)
		{
			// BeginInvoke queues the work on the form's thread, since menu texts and the icon are
			// updated there.
			BeginInvoke(new Action(onConfigurationChanged));
		}

		private void onConfigurationChanged()
		{
			var newCulture = LocalizationManager.GetApplicationCulture(_configurationStorage.CultureName);
			// Only a change of culture is acted on; other configuration changes are ignored.
			if (Thread.CurrentThread.CurrentUICulture.Name == newCulture.Name)
				return;

			LocalizationManager.InitThreadLocalization(
				_configurationStorage.CultureName,
				_configurationStorage.CalendarType);

			setMenuItemsText();
			updateStatus();
		}

		/// <summary>
		/// Получить иконку из ресурса
		/// </summary>
		private Icon getIconFromResource(Bitmap bitmap)
		{
			var handle = bitmap.GetHicon();
			return Icon.FromHandle(handle);
		}

		/// <summary>
		/// Обработчик по таймеру
		/// </summary>
		private void timer_Tick(object o, EventArgs e)
		{
			updateStatus();
		}

		/// <summary>
		/// Обновить статус сервиса и отобразить в меню
		/// </summary>
		private void updateStatus()
		{
			try
			{
				// If this service cannot be queried, the catch below leaves the item as it was,
				// which is disabled at first.
				using (var sc = new ServiceController(NGP_DIAGNOSTIC_NAME))
				{
					_selfDiagnosticStatus = sc.Status;
					// Pending states leave the item disabled, so it cannot be toggled
					// mid-transition.
					toolStripMenuSelfDiagnosticService.Enabled =
						_selfDiagnosticStatus == ServiceControllerStatus.Running ||
						_selfDiagnosticStatus == ServiceControllerStatus.Stopped ||
						_selfDiagnosticStatus == ServiceControllerStatus.Paused;

					toolStripMenuSelfDiagnosticService.Text = _selfDiagnosticStatus == ServiceControllerStatus.Running
						? StringResources.TrayTool_StopSelfDiagnostic
						: StringResources.TrayTool_StartSelfDiagnostic;
				}
			}
			catch (Exception)
			{
				/* игнорируем, просто не смогли подключиться */
			}

			try
			{
				// Stays null when NGP_Supervisor cannot be queried, and only then is the host
				// service polled below; otherwise the icon, tooltip and start/stop items keep
				// their last values.
				ServiceControllerStatus? diagnosticServiceStatus = null;

				try
				{
					using (var sc = new ServiceController(NGP_SUPERVISOR_NAME))
					{
						diagnosticServiceStatus = sc.Status;
					}
				}
				catch (Exception)
				{
					/* игнорируем, просто не смогли подключиться */
				}

				if (!diagnosticServiceStatus.HasValue)
				{
					// A failure to query the host service is caught by the outer handler and
					// logged on every tick.
					using (var sc = new ServiceController(@"DRAREREX_Host_Service"))
					{
						switch (_status = sc.Status)
						{
							case ServiceControllerStatus.StopPending:
								_trayIcon.Text = StringResources.TrayTool_StopPending;
								_timer.Interval = OFTEN_INTERVAL;
								// Pre-increment then modulo cycles the frames: with _count at 19,
								// the next frame is 20 % 20 = 0, the first one.
								_trayIcon.Icon = _normalIcons[++_count % NORMAL_ICON_STATE_COUNT];
								break;
							case ServiceControllerStatus.Running:
								_trayIcon.Icon = _launchIcon;
								_timer.Interval = NORMAL_INTERVAL;
								_trayIcon.Text = StringResources.TrayTool_Started;
								break;
							case ServiceControllerStatus.StartPending:
								_trayIcon.Text = StringResources.TrayTool_Starting;
								_timer.Interval = OFTEN_INTERVAL;
								_trayIcon.Icon = _normalIcons[++_count % NORMAL_ICON_STATE_COUNT];
								break;
							// These pending states animate and poll fast but leave the tooltip as
							// it was.
							case ServiceControllerStatus.ContinuePending:
							case ServiceControllerStatus.PausePending:
								_trayIcon.Icon = _normalIcons[++_count % NORMAL_ICON_STATE_COUNT];
								_timer.Interval = OFTEN_INTERVAL;
								break;
							case ServiceControllerStatus.Stopped:
							case ServiceControllerStatus.Paused:
								_timer.Interval = NORMAL_INTERVAL;
								_trayIcon.Icon = _stoppedIcon;
								_trayIcon.Text = StringResources.TrayTool_Stopped;
								break;
						}

						// In any pending state, both start and stop are disabled.
						toolStripMenuSrvStart.Enabled =
							_status == ServiceControllerStatus.Stopped || _status == ServiceControllerStatus.Paused;

						toolStripMenuSrvStop.Enabled = _status == ServiceControllerStatus.Running;
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "UpdateStatus general error");
			}
		}

		/// <summary>
		/// Запустить конфигуратор
		/// </summary>
		private void toolStripMenuRunConfigurator_Click(object sender, EventArgs e)
		{
			CommandRunner.RunConfigurator();
		}

		/// <summary>
		/// Запустить основную программу
		/// </summary>
		private void toolStripMenuRunClient_Click(object sender, EventArgs e)
		{
			CommandRunner.RunMainProgram();
		}

		/// <summary>
		/// Запустить утилиту активации
		/// </summary>
		private void toolStripMenuLSActivate_Click(object sender, EventArgs e)
		{
			CommandRunner.Run(GlobalConsts.LicenseToolFileName);
		}

		/// <summary>
		/// Запустить сбор диагностики
		/// </summary>
		private void toolStripMenuCollectLogs_Click(object sender, EventArgs e)
		{
			CommandRunner.Run("Support.exe");
		}

		/// <summary>
		/// Запустить утилиту резервного копирования и восстановления
		/// </summary>
		private void toolStripMenuBackupRestore_Click(object sender, EventArgs e)
		{
			CommandRunner.Run(GlobalConsts.BackupToolFileName);
		}

		private void toolStripMenuSelfDiagnosticService_Click(object sender, EventArgs e)
		{
			var cmd = _selfDiagnosticStatus == ServiceControllerStatus.Running ? "stop" : "start";
			// An empty folder leaves just net.exe; the run is elevated and hidden, and the
			// start/stop choice rests on the status from the last tick.
			CommandRunner.Run("", "net.exe", $@"{cmd} {NGP_DIAGNOSTIC_NAME}", true);
		}

		private void toolStripMenuSrvStart_Click(object sender, EventArgs e)
		{
			CommandRunner.Run("", "net.exe", @"start DRAREREX_Host_Service", true);
		}

		private void toolStripMenuSrvStop_Click(object sender, EventArgs e)
		{
			// /y answers yes to net's prompt when dependent services must also stop.
			CommandRunner.Run("", "net.exe", @"stop DRAREREX_Host_Service /y", true);
		}

		private void trayIcon_MouseUp(object sender, MouseEventArgs e)
		{
			var appProcessesCount = Process.GetProcessesByName("IntellectX");
			// The run items are disabled while any process with that name exists, checked each
			// time the icon is clicked.
			toolStripMenuRunClient.Enabled = !appProcessesCount.Any();

			var configProcessesCount = Process.GetProcessesByName("Configurator");
			toolStripMenuRunConfigurator.Enabled = !configProcessesCount.Any();

			if (e.Button != MouseButtons.Left)
				return;

			// NotifyIcon opens its menu only on right click, so its non-public ShowContextMenu is
			// called through reflection; if the method is missing, nothing happens.
			typeof(NotifyIcon).GetMethod("ShowContextMenu",
					System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				?.Invoke(_trayIcon, null);
		}

		private void trayForm_Shown(object sender, EventArgs e)
		{
			// Application.Run shows the form, so it is hidden once shown, leaving only the tray
			// icon.
			FormBorderStyle = FormBorderStyle.None;
			WindowState = FormWindowState.Minimized;
			Visible = false;
		}
	}
}
