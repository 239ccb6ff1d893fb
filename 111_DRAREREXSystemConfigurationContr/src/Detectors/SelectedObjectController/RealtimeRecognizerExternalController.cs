/*
 * Controller for an external real-time recognizer selection that adds no behaviour of its own. It
 * passes the root object, dialog and selection to GridSupportedController and binds them to the
 * dialog's grid control.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.System.Configuration.Controllers.Devices.SelectedObjectController;

namespace DRAREREX.System.Configuration.Controllers.Detectors.SelectedObjectController
{
    public class RealtimeRecognizerExternalController : GridSupportedController
    {
        public RealtimeRecognizerExternalController(IRootConfigurableObject rootConfigurableObject,
            IDetectorsConfigurationDialog view, IDisplayableObject selectedObject)
            : base(rootConfigurableObject, view, selectedObject, view.GridControl)
        {
        }
    }
}
