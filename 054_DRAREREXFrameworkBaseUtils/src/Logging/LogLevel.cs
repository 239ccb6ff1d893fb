/*
 * Severities ordered TRACE = 1 through ERROR = 5; OFF and MAX are hidden from property grids.
 */
namespace DRAREREX.Framework.BaseUtils.Logging {

    using System.ComponentModel;
    

    public enum LogLevel {
        [Browsable(false)]
        OFF = 0,

        TRACE = 1,

        DEBUG = 2,

        INFO = 3,

        WARN = 4,

        ERROR = 5,

        [Browsable(false)]
        MAX = 6,
    }
}
