/*
 * Instant-export adapter that reports itself as local and passes the request's snapshot image to
 * an InstantExportController.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Export;
// ReSharper disable once CheckNamespace
namespace DRAREREX.System.Video.OpenGL.Export
{
    public class InstantExportProcessAdapter : ExportProcessAdapter
    {
        public InstantExportProcessAdapter(IExportToFileRequest[] requests) : base(requests)
        {
        }

        public override bool IsLocalExport => true;

        protected override IExportSessionController CreateExportController(string exportFilePath)
        {
            // Appends the extension, so a base path "out/cam1" is saved as "out/cam1.jpg".
            return new InstantExportController(ActionRequest.SnapshotImage, exportFilePath + ".jpg");
        }
    }
}
