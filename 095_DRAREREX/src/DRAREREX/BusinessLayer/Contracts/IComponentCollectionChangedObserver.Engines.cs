using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
	public partial interface IComponentCollectionChangedObserver
	{
		/// <summary>
		/// A detector engine was added to or removed from a camera (older business layer; 119
		/// EventInitiatorFilterController); the event's Owner is the camera.
		/// </summary>
		event ComponentCollectionChangedEventHandler<IDetectorEngine> DetectorEngineCollectionChanged;
	}
}
