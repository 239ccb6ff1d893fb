/*
 * A named set of camera adapters with an AsyncCommandProcessor: cameras are added as adapters and
 * removed by camera, with events for added and removed adapters, and adapters can be looked up by
 * camera, camera name or domain name.
 */
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public interface IScene : INamedComponent
    {
        event DataEventHandler<IEnumerable<ICameraAdapter>> CamerasAdded;
        event DataEventHandler<IEnumerable<ICameraAdapter>> CamerasRemoved;

        AsyncCommandProcessor Processor { get; }
        IEnumerable<ICameraAdapter> CameraAdapters { get; }
 
        ICameraAdapter GetCameraAdapter(string cameraName);
        ICameraAdapter GetCameraAdapter(ICamera camera);

        void AddRange(IEnumerable<ICameraAdapter> cameras);
        void RemoveRange(IEnumerable<ICamera> cameras);

        IEnumerable<ICameraAdapter> GetAdaptersFor(string domainName);
    }
}
