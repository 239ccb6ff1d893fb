/*
 * Resolves the detector engine, detector or camera behind a detector event by matching the event's
 * Detector against engine names across all cameras of a domain.
 */
using System.Linq;

using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;

namespace DRAREREX.BusinessLayer.Utility
{
	public static class DetectorEventArgsExtensions
	{
		public static IDetectorEngine TryGetDetectorEngine(this DetectorEventArgs detectorEvent, IDomain domain)
		{
			// Cameras are scanned in domain order, and the first engine with that name wins; the
			// result is null when none matches.
			return (from camera in domain.Cameras
			        from engine in camera.DetectorEngines
			        where engine.Name == detectorEvent.Detector
			        select engine).FirstOrDefault();
		}

		public static IDetector2 TryGetDetector(this DetectorEventArgs detectorEvent, IDomain domain)
		{
			IDetectorEngine detectorEngine = detectorEvent.TryGetDetectorEngine(domain);
			// The detector lookup is left to the engine; without a matching engine the result is
			// null.
			if (detectorEngine != null)
				return detectorEngine.GetDetectorBy(detectorEvent);

			return null;
		}

		public static ICamera TryGetCamera(this DetectorEventArgs detectorEvent, IDomain domain)
		{
			return (from camera in domain.Cameras
			        where camera.DetectorEngines.Any(detectorEngine => detectorEngine.Name == detectorEvent.Detector)
			        select camera).FirstOrDefault();
		}
	}
}
