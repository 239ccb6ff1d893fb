/*
 * Drives the device dialog for a selected host treated as unavailable, working on the dialog's
 * host control rather than its grid control. Each selection disables the host control's grid,
 * shows an information notice in black, and disables remove and reset. Stop re-enables the grid.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public class UnavailableHostController : GridSupportedController
	{
	    private IHostControl _hostControl;

		public UnavailableHostController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject)
            : base(rootConfigurableObject, view, selectedObject, view.HostControl)
		{
			_hostControl = view.HostControl;
		}

        protected override void ProcessDeviceSelection()
		{
			_hostControl.GridEnabled = false;
			_hostControl.SetNotification(StringResources.Global_InformationCaption, StringResources.UnavailableHostViewTuner_InformationMessage, Color.Black);
			View.UpdateCommandAvailability(getCommands());
        }

		public override void Stop()
		{
			base.Stop();
			// Without this line the host grid would stay disabled after switching to another
			// object.
			_hostControl.GridEnabled = true;
		}

		private static CommandAvailabilityParameterObject getCommands()
		{
			return new CommandAvailabilityParameterObject
			{
				IsDeviceRemoveEnabled = false,
			    IsDeviceResetEnabled = false,
            };
		}
	}
}
