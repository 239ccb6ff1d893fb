// Stand-in for the native RCP+ library's global functions, which can't be had here: it writes no log and
// scans no network, as no camera stands behind it.
namespace rcpplus
{
    public static class RcpSystem
    {
        public static unsafe void setLoggingDirectory(sbyte* path) { }

        public static void setLoggingRetentionTime(int days) { }

        public static unsafe void setLoggingFilter(sbyte* filter) { }

        public static void terminate() { }
    }

    public static class NetworkScanner
    {
        public static unsafe void triggerScan(int mode, int ttl, int interval, void* callback, void* context) { }

        public static void releaseDetailBuffers() { }
    }
}
