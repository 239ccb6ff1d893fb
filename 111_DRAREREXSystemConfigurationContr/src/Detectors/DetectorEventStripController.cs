using System;
using System.Reactive.Linq;
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Configuration.Controllers.Detectors
{
    /// <summary>
    /// Fills the detectors tab's strip of events (under the camera preview) with the events the selected detector or
    /// sensor raises while it stays selected. The strip shows each event's time and state; the video model's
    /// contracts give no picture of the live preview, so no frame is shown with it.
    /// </summary>
    public sealed partial class DetectorEventStripController : IDisposable
    {
        private readonly IDetectorEventsStrip _strip;
        private IDisposable _subscription;

        public DetectorEventStripController(IDetectorEventsStrip strip, IVideoMonitorModelProxy videoMonitorModel)
        {
            _strip = strip;
        }

        public void SelectDetector(Detector detector, ICameraAdapter camera, int viewportId)
        {
            select(camera.Root, detector.AccessPoint);
        }

        public void SelectRay(IRay ray, ICameraAdapter camera, int viewportId)
        {
            select(camera.Root, ray.Name);
        }

        /// <summary>
        /// Stops listening and empties the strip.
        /// </summary>
        public void Clear()
        {
            _subscription?.Dispose();
            _subscription = null;
            _strip.Reset();
        }

        public void Dispose()
        {
            _subscription?.Dispose();
            _subscription = null;
        }

        private void select(DRAREREX.BusinessLayer.Contracts.IRootContainer root, string accessPoint)
        {
            Clear();
            _subscription = root.NotificationService.DetectorEvent.Connect(new[] { accessPoint })
                .Select(detectorEvent => detectorEvent.ToDetectorEventArgs())
                .Where(args => args != null)
                .ObserveOnMain()
                .Subscribe(args => _strip.AddOrUpdateEvent(
                    new DetectorEventSnapshot(args.EventId, args.Details, args.Timestamp, args.State != DetectorAlertState.Began, args.MultiPhaseSyncId),
                    null,
                    true));
        }
    }
}
