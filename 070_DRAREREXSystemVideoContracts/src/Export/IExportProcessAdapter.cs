/*
 * Extends the archive action adapter with export details: the request, the resulting files, the
 * target path and whether the export is local. It adds a separate protection phase with its own
 * start flag, percent and remaining time. IExportToBitmapCompletedData pairs an adapter with a
 * settable IsKeepFile flag.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using Norvivio.Bl.Mmexport;

namespace DRAREREX.System.Video.Contracts.Export
{
    public interface IExportToBitmapCompletedData
    {
        IExportProcessAdapter Adapter { get; }
        bool IsKeepFile { get; set; }
    }

    public interface IExportProcessAdapter : IArchiveActionProcessAdapter
    {
        IExportToFileRequest ActionRequest { get; }
        IList<Norvivio.Bl.Mmexport.Result.Types.File> Files { get; }

        bool ProtectionIsStarted { get;}
        bool IsNeedToProtect { get;}
        bool IsVideoFragment { get;}
        /// <summary>
        /// Canceled is settable, unlike the other flags on this interface.
        /// </summary>
        bool Canceled { get; set; }
        string FullFilePath { get; }
        int ProtectPercent { get; }
        TimeSpan ProtectRemaining { get; }
        bool IsLocalExport { get; }
    }
}
