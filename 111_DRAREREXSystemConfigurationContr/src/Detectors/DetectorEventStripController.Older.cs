using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// The older detectors tab's forms (DetectorsConfigurationController): the events of a detector of a detector
    /// engine, which its name gives, or of a sensor, from their camera's or their own domain. The strip is filled on
    /// the UI thread already, and shows no frame of the preview.
    /// </summary>
    public sealed partial class DetectorEventStripController
    {
        public DetectorEventStripController(IDetectorEventsStrip strip, ISynchronizeInvoke syncInvoke, IDomain domain)
            : this(strip, null)
        {
        }

        public void SelectDetector(IVideoFrame videoFrame, IDetector2 detector, ICamera camera)
        {
            select(camera.Root, detector.Name);
        }

        public void SelectRay(IVideoFrame videoFrame, IRay ray)
        {
            select(ray.Root, ray.Name);
        }
    }
}
