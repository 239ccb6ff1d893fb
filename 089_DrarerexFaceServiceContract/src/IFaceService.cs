using System.ServiceModel;

namespace Drarerex.FaceService.Contract
{
    /// <summary>
    /// The whole face service as one contract: the mock service implements it and the reporting
    /// face plug-in opens its channel on it.
    /// </summary>
    [ServiceContract]
    public interface IFaceService : IFaces, IRequests, IPhotoStorage, ISettings
    {
    }
}
