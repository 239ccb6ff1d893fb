/*
 * Controller for a device node selected in the device configuration dialog; it hands the dialog's
 * device node control to the grid-based base controller.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
  public class DeviceNodeController : GridSupportedController
  {
    public DeviceNodeController(
      IRootConfigurableObject rootConfigurableObject
      , IDeviceConfigurationDialog view
      , IDisplayableObject selectedObject
      )
      : base(rootConfigurableObject, view, selectedObject, view.DeviceNodeControl)
    {
      // Asserts through Guard that the selected business object is a device node, logging the
      // message otherwise, before checking the selected object against the DeviceNode display
      // type.
      Guard.LogAndAssert(SelectedConfigurableObject.BusinessObject is garvito.ngp.BusinessLayer.IDeviceNode, "[DeviceNodeController] Selected DeviceNodeController is null.");
      CheckSelectedObject(DisplayableObjectType.DeviceNode);

    }
  }
}
