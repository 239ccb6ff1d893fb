using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface IComponentCollectionChangedObserver
	{
		/// <summary>
		/// A visual element was added to or removed from a detector's unit (older business layer; 111
		/// DetectorsConfigurationController); the event's Owner is the detector.
		/// </summary>
		event UnitCollectionChangedEventHandler<Drarerex.Ngp.BusinessLayer.Configuration.Domain.IVisualElement, IDetector2> VisualElementCollectionChanged;
	}
}
