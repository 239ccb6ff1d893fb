using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog.AutomaticRules.Views;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    /// <summary>
    /// The members the older detectors tab controller (111 DetectorsConfigurationController, over cameras, detector
    /// engines, detectors, visual elements and sensor groups) calls: a layout for each kind of selection and the
    /// automatic rules view.
    /// </summary>
    public partial interface IDetectorsConfigurationDialog
    {
        /// <summary>The automatic rules view of the dialog; null when it has none.</summary>
        IRulesView RulesView { get; }

        void ShowControlsIfCameraIsSelected();

        void ShowControlsIfDetectorEngineIsSelected(IBaseObjectDescriptor configurationObject);

        void ShowControlsIfDetectorIsSelected(IBaseObjectDescriptor configurationObject, bool isDeletable, bool isVisualElementCreationAllowed);

        void ShowControlsIfVisualElementIsSelected(IBaseObjectDescriptor configurationObject, bool isDeletable);

        void ShowControlsIfSensorGroupIsSelected();

        void ShowControlsIfSensorIsSelected(object configurationObject);

        /// <summary>Shows the menu of objects that can be made under the selected one.</summary>
        void SetContextMenu(ContextMenu menu);
    }
}
