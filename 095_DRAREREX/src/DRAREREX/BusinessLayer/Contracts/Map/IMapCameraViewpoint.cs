/*
 * A serializable 3D camera viewpoint holding the same center, orientation and zoom members that
 * IMap declares.
 */
using System.Runtime.Serialization;
using Axiom.Math;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IMapCameraViewpoint : ISerializable
    {
        Vector3 CameraCenter { get; set; }

        Vector3 CameraOrientation { get; set; }

        /// <summary>
        /// Max deep = 2. Val.[0.2] is 0.2*2=0.4 deep!!
        /// </summary>
        double CameraZoom { get; set; }
    }
}
