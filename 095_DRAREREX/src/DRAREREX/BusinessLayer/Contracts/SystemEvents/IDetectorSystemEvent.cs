using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// A system event raised by a detector.
    /// </summary>
    public interface IDetectorSystemEvent : ISystemEvent
    {
        /// <summary>
        /// Details the detector sent with the event.
        /// </summary>
        DetectorEventArgs Details { get; }

        /// <summary>
        /// The region the detector marked, or null (038 DetectorSystemEvent).
        /// </summary>
        DetectorEventRectangle DetectorRectangle { get; }
    }
}
