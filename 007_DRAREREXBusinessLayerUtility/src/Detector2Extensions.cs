using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;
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

		/// <summary>
		/// Adds a visual element of the given type (a supported type of the detector unit's elements) to the detector's
		/// unit, under its uid, and returns it.
		/// </summary>
		public static IVisualElement CreateVisualElementWithType(this IDetector2 detector, IUnitCollectionItemFactory elementType)
		{
			var visualElement = (IVisualElement)elementType.CreateInstance();
			detector.Unit.VisualElements.Add(visualElement.GetUid(), visualElement);
			return visualElement;
		}
	}
}
