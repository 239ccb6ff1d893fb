/*
 * Contract for registering a remote file together with an integer timeout.
 */
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IRemoteFileDeleteManager
    {
        void Register(RemoteFile file, int timeout);
    }
}
