/*
 * Carries the result of a finished bitmap export: the export process adapter, which must be
 * non-null, and a settable flag for keeping the file.
 */
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.System.Video.OpenGL.Export
{
    public class ExportToBitmapCompletedData : IExportToBitmapCompletedData
    {
        public IExportProcessAdapter Adapter { get; private set; }
        public bool IsKeepFile { get; set; }

        public ExportToBitmapCompletedData(IExportProcessAdapter adapter)
        {
            Adapter = Guard.ArgumentNotNull(adapter, "adapter");
        }
    }
}
