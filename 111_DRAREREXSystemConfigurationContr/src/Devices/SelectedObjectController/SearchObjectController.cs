using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

namespace DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController
{
	/// <summary>
	/// The editor of a device-search node (DisplayableObjectType.SearchObject). SelectedObjectControllerManager
	/// keeps one per node and, when another node is selected, only suspends it, so the search goes on; selecting the
	/// node again resumes it.
	/// </summary>
	public class SearchObjectController : SelectedObjectController
	{
		public SearchObjectController(IRootConfigurableObject rootConfigurableObject, IDeviceConfigurationDialog view, IDisplayableObject selectedObject, IBusinessLayerProvider businessLayerProvider)
			: base(rootConfigurableObject, view, selectedObject)
		{
		}

		public void Suspend()
		{
			Stop();
		}

		public void Resume()
		{
			Start();
		}
	}
}
