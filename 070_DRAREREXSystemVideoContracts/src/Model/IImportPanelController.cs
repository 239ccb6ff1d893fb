/*
 * Controls the import information panel: StartTracking pairs a replication progress tracker with a
 * recording device, and StopTracking takes the same tracker back.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using garvito.ngp.BusinessLayer.Archive;

namespace DRAREREX.System.Video.Contracts.Model
{
    /// <summary>
    /// Контроллер окна панели информации об импорте.
    /// </summary>
    public interface IImportPanelController : IDisposable
    {
        void StartTracking(IReplicationProgressTracker tracker, ICameraAdapter cameraAdapter);

        void StopTracking(IReplicationProgressTracker tracker);
    }
}
