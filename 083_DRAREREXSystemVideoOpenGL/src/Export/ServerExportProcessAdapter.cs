/*
 * Server-side export adapter that builds export options from its requests. It then asks the camera
 * of its action request to create the export session controller.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class ServerExportProcessAdapter : ExportProcessAdapter
    {
        public ServerExportProcessAdapter(IExportToFileRequest[] requests) : base(requests)
        {
        }

        protected override IExportSessionController CreateExportController(string exportFilePath)
        {
            var optionsBuilder = new ExportOptionsBuilder();
            // Snapshot exports map snapshot settings and video fragments map stream settings.
            // Common settings are mapped in either case.
            if (!IsVideoFragment)
            {
                optionsBuilder.MapSnapshotSettings(ActionRequest);
            }
            else
            {
                optionsBuilder.MapStreamSettings(ActionRequest);
            }

            optionsBuilder.MapCommonSettings(ActionRequest);
            Log.Info("CreateExportController: ExportFilePath = " + ActionRequest.ExportFilePath);
            // Requests that share a camera adapter are grouped, so each camera gets one
            // source-settings call with all of its requests.
            ExportRequests
                .GroupBy(x => x.CameraAdapter)
                .ForEach(o => optionsBuilder.MapSourceSettings(o.Key, o));

            return ActionRequest.CameraAdapter.Camera.CreateExportController(optionsBuilder.Options, exportFilePath);
        }
    }
}
