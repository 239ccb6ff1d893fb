using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	/// <summary>
	/// The older detectors tab's layouts over this dialog's panels: a camera or a sensor group shows the preview alone,
	/// a detector engine, detector or visual element its properties beside the preview (a detector with its events),
	/// and the remove button follows what the older controller allows. The dialog's rules panel is MacroPanel, which
	/// is no IRulesView: it has no older rules view.
	/// </summary>
	public partial class DetectorsConfigurationDialog
	{
		public IRulesView RulesView => null;

		public void ShowControlsIfCameraIsSelected()
		{
			ShowControlsIfDummyObjectIsSelected();
		}

		public void ShowControlsIfSensorGroupIsSelected()
		{
			ShowControlsIfDummyObjectIsSelected();
		}

		public void ShowControlsIfDetectorEngineIsSelected(IBaseObjectDescriptor configurationObject)
		{
			showObject(configurationObject, new ControlsAvailabilityParameterObject { EditAllowed = true, ObjectPropertiesGroup = true });
		}

		public void ShowControlsIfDetectorIsSelected(IBaseObjectDescriptor configurationObject, bool isDeletable, bool isVisualElementCreationAllowed)
		{
			showObject(configurationObject, new ControlsAvailabilityParameterObject { EditAllowed = true, ObjectPropertiesGroup = true, DetectorEventsStrip = true });
			SetObjectRemoveEnabled(isDeletable);
		}

		public void ShowControlsIfVisualElementIsSelected(IBaseObjectDescriptor configurationObject, bool isDeletable)
		{
			showObject(configurationObject, new ControlsAvailabilityParameterObject { EditAllowed = true, ObjectPropertiesGroup = true });
			SetObjectRemoveEnabled(isDeletable);
		}

		public void ShowControlsIfSensorIsSelected(object configurationObject)
		{
			ShowControlsIfSensorIsSelected(configurationObject, true, false, true);
		}

		/// <summary>
		/// The older menu opens at the pointer over the tree.
		/// </summary>
		public void SetContextMenu(ContextMenu menu)
		{
			var tree = LeftSideTreeView.TreeView;
			if (menu != null && menu.MenuItems.Count > 0)
				menu.Show(tree, tree.PointToClient(Cursor.Position));
		}
	}
}
