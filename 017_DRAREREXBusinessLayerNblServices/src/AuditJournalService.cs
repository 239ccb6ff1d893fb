/*
 * Sends audit events (archive viewing, camera viewing and journal export over a period) to a gRPC
 * audit injector through the root container's gRPC executor. Each call builds one request, passes
 * the deadline that the root's deadline service gives for the client and the service-wide
 * cancellation token, then awaits the response. Failures are logged and rethrown, so callers still
 * see them. Disposing the service cancels that token, which reaches every call, including calls
 * made after disposal.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.NblServices
{
  public class AuditJournalService : IAuditJournalService, IDisposable
  {
    private readonly IRootContainer _root;
    /// <summary>
    /// Held in _cleanup, so Dispose cancels this token; every request from this service shares it.
    /// </summary>
    private readonly CancellationDisposable _cancellationToken;
    private readonly CompositeDisposable _cleanup;
    private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<AuditJournalService>();

    public AuditJournalService(IRootContainer root)
    {
      _root = root;
      _cleanup = new CompositeDisposable();
      _cancellationToken = new CancellationDisposable();
      _cleanup.Add(_cancellationToken);

    }

    public void Dispose()
    {
      _cleanup.Dispose();
    }

    /// <summary>
    /// cameraName and archiveName go unchanged into the request's access-point fields.
    /// </summary>
    public async Task AddArchiveViewingEventAsync(string cameraName, string archiveName)
    {
      try
      {
        await _root.Grpc.ExecuteAsync<Norvivio.Bl.Audit.AuditEventInjector.AuditEventInjectorClient, Norvivio.Bl.Audit.AuditClientResponse>(client => client.InjectArchiveViewingEventAsync(
          new Norvivio.Bl.Audit.InjectArchiveViewingEventRequest
          {
            CameraAp = cameraName,
            ArchiveAp = archiveName,
          },
          null,
          _root.DeadlineService.Deadline(client),
          _cancellationToken.Token))
       .ConfigureAwait(false);
      }
      catch (Exception)
      {
        Log.Error($"Unexpected error while adding archive viewing event");
        throw;
      }
    }

    public async Task AddCameraViewingEventAsync(string cameraName)
    {
      try
      {
        await _root.Grpc.ExecuteAsync<Norvivio.Bl.Audit.AuditEventInjector.AuditEventInjectorClient, Norvivio.Bl.Audit.AuditClientResponse>(client => client.InjectCameraViewingEventAsync(
          new Norvivio.Bl.Audit.InjectCameraViewingEventRequest
          {
            CameraAp = cameraName
          },
          null,
          _root.DeadlineService.Deadline(client),
          _cancellationToken.Token))
       .ConfigureAwait(false);
      }
      catch (Exception)
      {
        Log.Error("Unexpected error while adding camera viewing event");
        throw;
      }
    }

    public async Task AddNgpJournalExportEventAsync(DateTime start, DateTime end)
    {
      try
      {
        await _root.Grpc.ExecuteAsync<Norvivio.Bl.Audit.AuditEventInjector.AuditEventInjectorClient, Norvivio.Bl.Audit.AuditClientResponse>(client => client.InjectNgpJournalExportEventAsync(
          new Norvivio.Bl.Audit.InjectNgpJournalExportEventRequest
          {
            Start = start.ToShortDateString(),
            End = end.ToShortDateString(),
          },
          null,
          _root.DeadlineService.Deadline(client),
          _cancellationToken.Token))
       .ConfigureAwait(false);
      }
      catch (Exception ex)
      {
        // Only this method passes the exception to the log; all three rethrow it after logging.
        Log.Error(ex, $"Unexpected error when executing Ngp log export event for period {start} - {end}");
        throw;
      }
    }
  }
}
