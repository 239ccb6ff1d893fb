/*
 * Runs file exports. For a batch of export requests it picks a server-side or instant adapter,
 * adds it to the processor's adapter list and awaits its execution. IsAviExportActive then reads
 * that list.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ExportStatus;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using System.Threading.Tasks;
using DRAREREX.System.Video.OpenGL.Export;
// ReSharper disable once CheckNamespace
namespace DRAREREX.System.Video.OpenGL.Export
{
    public class ExportToFileProcessor : ArchiveActionProcessor, IExportStatusSubscriber
	{
		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ExportToFileProcessor>();

		/// <summary>
		/// True while any registered export adapter is handling a video fragment and has not
		/// finished. Snapshot exports and finished adapters do not count.
		/// </summary>
		public bool IsAviExportActive => _adapters.OfType<IExportProcessAdapter>().Any(adapter => adapter.IsVideoFragment && !adapter.IsActionFinish);

        protected override async Task<IArchiveActionProcessAdapter> CreateAdapterAndExecuteAsync(IArchiveActionRequest[] requests)
        {
            var exportRequests = requests.OfType<IExportToFileRequest>().ToArray();
            ExportProcessAdapter adapter;
            // The first request decides the mode for the whole batch, and First throws if the
            // batch holds no export requests.
            if (!exportRequests.First().IsInstantExport)
            {
                adapter = new ServerExportProcessAdapter(exportRequests);
            }
            else
            {
                adapter = new InstantExportProcessAdapter(exportRequests);
            }

            // The adapter is registered before execution, so IsAviExportActive already counts the
            // running export.
            _adapters.Add(adapter);
            await adapter.ExecuteAsync();
            return adapter;
        }
	}
}
