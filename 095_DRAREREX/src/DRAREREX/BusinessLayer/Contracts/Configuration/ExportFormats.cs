/*
 * Flags for what an export produces; All combines Video (1) and Snapshot (2) into 3.
 */
using System;

namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    [Flags]
    public enum ExportFormats
    {
        None = 0,
        Video = 1 << 0,
        Snapshot = 1 << 1,
        All = Video | Snapshot
    }
}
