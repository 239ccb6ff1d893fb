using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// Initiator checks for a detector of a detector engine (older business layer).
	/// </summary>
	public static class Detector2Extensions
	{
		public static bool IsInitiatorOfAlert(this IDetector2 detector, IDetectorEngine engine, IAlert alert)
		{
			// An alert without a detector event is never attributed to any detector.
			return alert != null && alert.DetectorEvent != null && detector.IsInitiatorOfEvent(engine, alert.DetectorEvent);
		}

		/// <summary>
		/// The event names its detector by access point, which is the older detector's name (as the current
		/// detectors are matched in DetectorExtensions).
		/// </summary>
		public static bool IsInitiatorOfEvent(this IDetector2 detector, IDetectorEngine engine, DetectorEventArgs detectorEventArgs)
		{
			if (detector == null || engine == null || detectorEventArgs == null)
				return false;

			return detectorEventArgs.Detector == detector.Name;
		}
	}
}
