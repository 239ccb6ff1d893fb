/*
 * Drives the device dialog while a domain candidate host group is selected. The constructor keeps
 * the dialog's grid control and passes the expected DomainCandidateHostGroup type to
 * CheckSelectedObject. Each selection disables that grid and offers only the command to cancel
 * adding a host to the domain. Start subscribes to the dialog's cancel request, and Stop
 * unsubscribes and re-enables the grid, so the two calls belong together.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using System;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	public class DomainCandidatesHostController : SelectedObjectController
	{
	    IGridControl _control;

	    public DomainCandidatesHostController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject) : base(rootConfigurableObject, view, selectedObject)
		{
			_control = view.GridControl;
            CheckSelectedObject(DisplayableObjectType.DomainCandidateHostGroup);
		}

		public override void Start()
		{
			base.Start();

			((IDeviceConfigurationDialog)View).CancelAddingHostToDomainRequested += view_CancelAddingHostToDomainRequested;
		}

		public override void Stop()
		{
			base.Stop();
			((IDeviceConfigurationDialog)View).CancelAddingHostToDomainRequested -= view_CancelAddingHostToDomainRequested;
			// Restores the grid that ProcessDeviceSelection disabled, so it is usable again after
			// this controller stops.
			_control.GridEnabled = true;
		}

		protected override void ProcessDeviceSelection()
		{
			_control.GridEnabled = false;
			View.UpdateCommandAvailability(getCommands());
		}

		private static CommandAvailabilityParameterObject getCommands()
		{
			return new CommandAvailabilityParameterObject
			{
				IsDeviceRemoveEnabled = false,
                IsDeviceResetEnabled = false,
                IsCancelAddingHostToDomainEnabled = true,
			};
		}

		void view_CancelAddingHostToDomainRequested(object sender, EventArgs e)
		{
			if (SelectedConfigurableObject.GetParentOfType(DisplayableObjectType.Domain) != null)
			{
				string foundDomainHost = (string)SelectedConfigurableObject.BusinessObject;
			}
		}
	}
}
