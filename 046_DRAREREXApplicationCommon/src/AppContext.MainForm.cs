using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common.Controllers;
using DRAREREX.Application.Common.VideoWalls;
using DRAREREX.BusinessLayer.Configuration.SerializableObjects;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.BusinessLayer.Contracts.Save;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.BusinessLayer.Model.Save;
using DRAREREX.Framework.Contracts;
using DRAREREX.Framework.UI.Component;
using DRAREREX.Framework.UI.Component.Keyboard;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.Keyboard;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.GraphicControls.OpenGL;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.SystemMonitor;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor;
using DRAREREX.System.Video.OpenGL.Export;
using DRAREREX.System.Video.OpenGL.Model;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// The main window half of the context: once connected it opens the main window with the services its controllers
	/// read, creates the forms of the additional monitors (it is the <see cref="IAdditionalFormCreator"/>), and on log
	/// off closes them all and returns to the connection window.
	/// </summary>
	public sealed partial class AppContext : IAdditionalFormCreator
	{
		private LoadSequence _mainFormSequence;
		private FrameTimer _frameTimer;
		private IVideoMonitorModelProxy _model;
		private IVideoWallController _videoWallController;
		private MainFormController _mainFormController;
		private TemplateForm _mainForm;
		private readonly Dictionary<System.Video.Contracts.Controllers.Monitor.IBaseFormController, TemplateForm> _additionalForms = new Dictionary<System.Video.Contracts.Controllers.Monitor.IBaseFormController, TemplateForm>();

		public event EventHandler CreateFormsCompleted;

		private ISystemMonitorController SystemMonitor => ServiceLocator.GetInstance<ISystemMonitorController>();

		public bool IsMultiMonitorConfigurationAvailable => SystemMonitor.GetScreens().Length > 1;

		public IEnumerable<System.Video.Contracts.Controllers.Monitor.IBaseFormController> FormControllers
			=> _mainFormController == null ? _additionalForms.Keys.ToList() : new System.Video.Contracts.Controllers.Monitor.IBaseFormController[] { _mainFormController }.Concat(_additionalForms.Keys).ToList();

		partial void openMainForm()
		{
			var environment = ServiceLocator.GetInstance<IApplicationEnvironment>();
			var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();

			_mainFormSequence = new LoadSequence(this, "main form");
			_mainFormSequence.Register<IMapManager>(businessLayerProvider.MapManager);
			_mainFormSequence.Register<ILayoutManager>(businessLayerProvider.LayoutManager);

			// The video wall server runs only where the licence allows the video wall.
			_videoWallController = ServiceLocator.GetInstance<ILicenseTypeService>()?.IsVideoWallAvailable == true
				? new VideoWallsController(businessLayerProvider)
				: (IVideoWallController)new NullVideoWallsController();
			_mainFormSequence.Register(_videoWallController);

			// The command line's --timer_interval (0 when absent) goes before the configuration's interval.
			_frameTimer = new FrameTimer(environment.AnimationTimerInterval != 0 ? environment.AnimationTimerInterval : _configurationStorage.AnimationTimerInterval);
			_mainFormSequence.Register<DRAREREX.Framework.UI.Contracts.IFrameTimer>(_frameTimer);
			_model = new VideoMonitorModelProxy(businessLayerProvider, _frameTimer);
			_mainFormSequence.Register(_model);
			// The monitors' audio switchers (119) mute one another through it.
			_mainFormSequence.Register<IAudioSwitcherManager>(new AudioSwitcherManager());
			// The command queue that the save processors (038) run their commands on.
			_mainFormSequence.Register(new AsyncCommandProcessor());
			_mainFormSequence.Register<ISaveChangesProcessor>(new SaveChangesProcessor());
			var exportToFileProcessor = new ExportToFileProcessor();
			_mainFormSequence.Register(exportToFileProcessor);
			// MainFormController asks for the running export under its interface (the unload drops both names).
			ServiceLocator.RegisterInstance<DRAREREX.Framework.UI.Contracts.ExportStatus.IExportStatusSubscriber>(exportToFileProcessor);
			_mainFormSequence.Register(new ReplicationProcessor(businessLayerProvider.RootCollection.MainRoot));
			_mainFormSequence.Register<IAdditionalFormCreator>(this);
			// The keyboard input that each window's message router (079) joins.
			_mainFormSequence.Register<IKeyboardDriver>(new KeyboardDriver());
			// The textures live in the main form's rendering context, made anew at each login: a registry of its own
			// (a texture kept from the last session names nothing in the new context and draws blank).
			_mainFormSequence.Register<DRAREREX.Framework.UI.Contracts.ITextureManager>(new TextureManager());

			var arrangements = FormArrangementStorage.LoadFormArrangements();

			_mainForm = _appFormFactory.CreateTemplateForm(string.Empty, true);
			_mainFormController = new MainFormController(_mainForm, _model, _frameTimer, environment.StartApplicationScreen);
			_mainFormSequence.Register<IMainFormController>(_mainFormController);
			_mainFormController.LogoffRequesting += mainFormController_LogoffRequesting;
			_mainFormController.LogoffBySystem += mainFormController_LogoffBySystem;
			_mainFormController.Logoff += mainFormController_Logoff;
			_mainFormController.ChangePasswordRequested += mainFormController_ChangePasswordRequested;
			_mainFormController.InitForm(arrangements.FirstOrDefault(a => a.FormKind == ApplicationFormKind.Main), true);

			// The additional monitors' forms of the last session are opened again on the screens still there.
			foreach (var arrangement in arrangements.Where(a => a.FormKind == ApplicationFormKind.Additional))
			{
				var screen = SystemMonitor.GetScreenById(arrangement.ScreenId);
				if (screen != null && GetFormController(screen) == null)
				{
					createAdditionalForm(screen, arrangement.LayoutPagingActive).InitForm(arrangement, true);
				}
			}

			CallHelper.Call(CreateFormsCompleted, this);
			CallHelper.AsyncInvoke(() => _videoWallController.StartAsync());
		}

		public System.Video.Contracts.Controllers.Monitor.IBaseFormController CreateAdditionalForm(ScreenEx screen, ILayout layout, int slideshow)
		{
			var controller = createAdditionalForm(screen, slideshow);
			// Shown on the screen it is made for, maximized (without an arrangement InitForm parks the form above all screens).
			controller.InitForm(new FormArrangement { FormKind = ApplicationFormKind.Additional, ScreenId = screen.DeviceName, Bounds = new RectangleF(0, 0, 1, 1), WindowState = FormWindowState.Maximized, LayoutPagingActive = slideshow }, true);
			controller.MonitorController.ApplyLayout(layout);
			return controller;
		}

		public System.Video.Contracts.Controllers.Monitor.IBaseFormController CreateExternalForm(ScreenEx screen, ILayout layout, bool showForm)
		{
			var form = _appFormFactory.CreateTemplateForm(string.Empty, false);
			var controller = new ExternalFormController(form, _model, _frameTimer, screen);
			addAdditionalForm(controller, form);
			controller.InitForm(null, showForm);
			controller.MonitorController.ApplyLayout(layout);
			return controller;
		}

		public IDesktopLayout GetDesktopLayout()
		{
			var monitors = SystemMonitor.GetScreens().Select((screen, index) =>
			{
				var controller = GetFormController(screen);
				return new Monitor(Environment.MachineName, index + 1, screen.DeviceName, screen.Bounds, screen.Bounds,
					controller?.MonitorController.GetLastAppliedLayout(), controller?.Form.IsMain == true, controller?.IsActive == true);
			}).ToList();

			return new DesktopLayout(Environment.MachineName, monitors);
		}

		public void SetActiveFormController(System.Video.Contracts.Controllers.Monitor.IBaseFormController formController)
		{
			foreach (var controller in FormControllers)
			{
				controller.IsActive = controller == formController;
			}
		}

		public void UpdateMapOnAdditionalMonitorControllers()
		{
			foreach (var controller in _additionalForms.Keys)
			{
				controller.UpdateMap(false, new SetMapOptions());
			}
		}

		public bool CanAdditionalFormBeCreated()
		{
			return FormControllers.Count() < SystemMonitor.GetScreens().Length;
		}

		public void SaveForms()
		{
			FormArrangementStorage.SaveFormArrangements(FormControllers);
		}

		public System.Video.Contracts.Controllers.Monitor.IBaseFormController GetFormController(ScreenEx screen)
		{
			return FormControllers.FirstOrDefault(controller => Equals(controller.Screen, screen));
		}

		public System.Video.Contracts.Controllers.Monitor.IBaseFormController GetFormController(IMonitorForm form)
		{
			return FormControllers.FirstOrDefault(controller => controller.Form == form);
		}

		public System.Video.Contracts.Controllers.Monitor.IBaseFormController GetFormController(string screenId)
		{
			return FormControllers.FirstOrDefault(controller => controller.Screen?.DeviceName == screenId);
		}

		private System.Video.Contracts.Controllers.Monitor.IBaseFormController createAdditionalForm(ScreenEx screen, int slideshow)
		{
			var form = _appFormFactory.CreateTemplateForm(string.Empty, false);
			var controller = new Controllers.AdditionalFormController(form, _model, _frameTimer, screen, slideshow);
			addAdditionalForm(controller, form);
			return controller;
		}

		private void addAdditionalForm(System.Video.Contracts.Controllers.Monitor.IBaseFormController controller, TemplateForm form)
		{
			_additionalForms.Add(controller, form);
			form.FormClosed += (sender, e) => _additionalForms.Remove(controller);
		}

		private void mainFormController_LogoffRequesting(object sender, EventArgs e)
		{
			_connectionController.ShowLogoff();
		}

		private void mainFormController_LogoffBySystem(object sender, DataEventArgs<string> e)
		{
			_connectionController.LogoffReason = e.Data;
		}

		private async void mainFormController_ChangePasswordRequested(object sender, EventArgs e)
		{
			await _connectionController.AdviseChangeUserPasswordAsync(_mainForm);
		}

		/// <summary>
		/// The main window has closed: the additional monitors' forms close with it, what the main window loaded is
		/// unloaded, and the connection window comes back (trying to reconnect when the server's connection broke).
		/// </summary>
		private async void mainFormController_Logoff(object sender, DataEventArgs<bool> e)
		{
			_mainFormController.LogoffRequesting -= mainFormController_LogoffRequesting;
			_mainFormController.LogoffBySystem -= mainFormController_LogoffBySystem;
			_mainFormController.Logoff -= mainFormController_Logoff;
			_mainFormController.ChangePasswordRequested -= mainFormController_ChangePasswordRequested;

			foreach (var form in _additionalForms.Values.ToList())
			{
				form.Close();
			}

			await _videoWallController.StopAsync();
			_mainFormSequence.UnloadAll();
			_mainFormController = null;
			_mainForm = null;

			_connectionController.ResetState();
			_connectionController.ResetAndShowConnectionForm(e.Data);
		}
	}
}
