/*
 * Log levels None through Trace; Unsupported and Unknown are hidden from designer property grids.
 */
using System.ComponentModel;

namespace DRAREREX.Application.LogRotateService
{
    public enum ELogLevel
    {
        [Browsable(false)]
        Unsupported = 0,
        [Browsable(false)]
        Unknown = 1,
        None,
        Error,
        Warning,
        Info,
        Debug,
        Trace
    }
}
