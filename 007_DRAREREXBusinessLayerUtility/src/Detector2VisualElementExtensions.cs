using System.Linq;
using garvito.ngp.BusinessLayer;
using Drarerex.Ngp.BusinessLayer.Configuration.Domain;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// What the older detectors tab (111 DetectorsConfigurationController) asks of a detector of a detector engine
	/// (older business layer): whether it, or one of its visual elements, may be deleted, and the making of a visual
	/// element.
	/// </summary>
	public static class Detector2VisualElementExtensions
	{
		/// <summary>
		/// A detector may get another visual element while its unit's element collection supports a type of element.
		/// </summary>
		public static bool IsVisualElementCreationAllowed(this IDetector2 detector)
		{
			return detector?.Unit?.VisualElements?.SupportedTypes?.Any() == true;
		}

		/// <summary>
		/// A detector may be deleted from an engine whose detector list makes and takes detectors.
		/// </summary>
		public static bool IsDeletable(this IDetector2 detector, IDetectorEngine engine)
		{
			return detector != null && engine?.Detectors?.CreateFactoryMethod() != null;
		}

		/// <summary>
		/// An embedded visual element belongs to the detector itself and is never deleted.
		/// </summary>
		public static bool IsVisualElementDeletable(this IDetector2 detector, IVisualElement visualElement)
		{
			return visualElement != null && !visualElement.IsEmbedded;
		}

		/// <summary>
		/// Adds a visual element of the first type the detector's unit supports; null when it supports none.
		/// </summary>
		public static IVisualElement CreateVisualElement(this IDetector2 detector)
		{
			var elementType = detector.Unit.VisualElements.SupportedTypes.FirstOrDefault();
			return elementType == null ? null : detector.CreateVisualElementWithType(elementType);
		}
	}
}
