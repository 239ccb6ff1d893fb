/*
 * Video camera marker controller with an added ConnectLive call.
 */
namespace DRAREREX.System.Map.Contracts
{
    public interface IVideoCameraController : IMarkerController
    {
        void ConnectLive();
    }
}
