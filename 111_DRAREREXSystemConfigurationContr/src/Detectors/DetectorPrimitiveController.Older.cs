using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// The older detectors tab's calls (DetectorsConfigurationController). Its detector engines and visual elements
    /// are nodes of the older business layer, which have no detector unit to draw, so selecting one clears what was
    /// drawn; the drawn primitives are laid out again when the preview's view changes.
    /// </summary>
    public partial class DetectorPrimitiveController
    {
        public void SelectDetectorEngine(IConfigurableObject configurableObject)
        {
            Clear();
        }

        public void SelectVisualElement(IConfigurableObject configurableObject, IDetector2 detector)
        {
            Clear();
        }

        public void UpdateLocations()
        {
            updateView();
        }
    }
}
