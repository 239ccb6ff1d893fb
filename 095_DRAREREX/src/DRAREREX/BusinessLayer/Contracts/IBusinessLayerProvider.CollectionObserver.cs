namespace DRAREREX.BusinessLayer.Contracts;

public partial interface IBusinessLayerProvider
{
    /// <summary>
    /// Tells of the components added to or removed from the older (CORBA) business layer's domains (119
    /// EventInitiatorFilterController, 038 GroupCacheAsyncStrategy, 101 ControllableMapViewController).
    /// </summary>
    IComponentCollectionChangedObserver ComponentCollectionChangedObserver { get; }
}
