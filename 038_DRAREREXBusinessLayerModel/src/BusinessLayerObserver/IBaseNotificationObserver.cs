/*
 * Declares an internal contract for observers that can be started and stopped.
 */
namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
    internal interface IBaseNotificationObserver
    {
        void Start();
        void Stop();
    }
}
