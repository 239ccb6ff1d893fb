using System;
using Norvivio.Bl.Realtimerecognizer;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// The listed faces: a face's description (null when no list holds it) and its picture in a list.
    /// </summary>
    public interface IFaceSearcher : IOnlineSearcher
    {
        FaceMeta GetListedFace(Guid faceId);

        byte[] GetListedImage(Guid listId, Guid faceId);
    }
}
