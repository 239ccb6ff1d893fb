/*
 * Base for previewable controllers that also react to a test button. Concrete classes supply
 * TestObjectAsync, and this class runs it when the button control raises ObjectTestRequested while
 * the controller is started and has a business object. The same control instance goes to the base
 * class and is kept here for that subscription. On device selection, all commands are disabled.
 */
using System;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public abstract class TestObjectController : VideoPreviewSupportedController
	{
		private readonly ITestButtonControl _testButtonControl;

		protected abstract Task TestObjectAsync();

		protected TestObjectController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, PreviewController previewController, ITestButtonControl control, IVideoMonitorModelProxy model)
			: base(rootConfigurableObject, view, selectedObject, previewController, control, model)
		{
			_testButtonControl = control;
		}

		/// <summary>
		/// The IsStarted checks make repeated Start or Stop calls no-ops. Stop detaches under the
		/// same BusinessObject check before base.Stop runs, which keeps the pair balanced while
		/// that value is unchanged.
		/// </summary>
		public override void Start()
		{
			if (IsStarted)
			{
				return;
			}
			base.Start();
			if (SelectedConfigurableObject.BusinessObject != null)
			{
				_testButtonControl.ObjectTestRequested += view_ObjectTestRequested;
			}
		}

		protected override void ProcessDeviceSelection()
		{
			View.UpdateCommandAvailability(CommandAvailabilityParameterObject.AllDisabled);
		}
		public override void Stop()
		{
			if (!IsStarted)
			{
				return;
			}

			if (SelectedConfigurableObject.BusinessObject != null)
			{
				_testButtonControl.ObjectTestRequested -= view_ObjectTestRequested;
			}

			base.Stop();
		}

		/// <summary>
		/// Being async void, the handler has no caller to observe failures, so any exception from
		/// TestObjectAsync is caught and logged here. After ConfigureAwait(false), the catch block
		/// may run off the thread that raised the event.
		/// </summary>
		private async void view_ObjectTestRequested(object sender, EventArgs e)
		{
			try
			{
				await TestObjectAsync().ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
