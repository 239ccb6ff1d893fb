/*
 * Contract for recording audit journal entries for camera and archive viewing and journal exports
 * over a start–end range.
 */
using System;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Contracts
{
    public interface IAuditJournalService : IDisposable
    {
        Task AddArchiveViewingEventAsync(string cameraName, string archiveName);
        Task AddCameraViewingEventAsync(string cameraName);
        Task AddNgpJournalExportEventAsync(DateTime start, DateTime end);
    }
}
