/*
 * Declares handlers for changes to the camera collection, to camera activation and to the host
 * collection.
 */
using DRAREREX.BusinessLayer.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model {
    public interface IBusinessLayerObserverHandlers {
        void ProcessCameraCollectionChanged(ComponentCollectionChangedEventArgs<ICamera> e);
        void ProcessCameraIsActivatedChanged();
        void ProcessHostCollectionChanged(ComponentCollectionChangedEventArgs<IHost> e);
    }
}
