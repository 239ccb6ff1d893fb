// Stand-in for the Guardant dongle API (GrdApi and its types), which these machines lack: the driver answers,
// but no dongle is attached, so a search finds none.
using System;

namespace Guardant
{
    public enum GrdE
    {
        GRD_OK,
        GRD_NOT_FOUND,
        GRD_END_OF_LIST,
        GRD_NOT_INIT,
        GRD_INVALID_HANDLE,
    }

    public enum GrdFMR
    {
        GRD_FM_ADAPTIVE,
    }

    public enum GrdCHM
    {
        GRD_READ,
    }

    public enum GrdF
    {
        GRD_FIRST,
        GRD_NEXT,
    }

    public struct FindInfo
    {
        public uint dwPublicCode;
        public uint dwID;
    }

    public struct Handle
    {
        public IntPtr Address;
    }

    public static class GrdApi
    {
        private static int _started;

        public static GrdE GrdStartup(GrdFMR mode)
        {
            _started++;
            return GrdE.GRD_OK;
        }

        public static GrdE GrdCleanup()
        {
            if (_started == 0)
                return GrdE.GRD_NOT_INIT;
            _started--;
            return GrdE.GRD_OK;
        }

        public static Handle GrdCreateHandle(GrdCHM mode)
        {
            return new Handle { Address = _started > 0 ? new IntPtr(1) : IntPtr.Zero };
        }

        public static GrdE GrdCloseHandle(Handle handle)
        {
            return handle.Address == IntPtr.Zero ? GrdE.GRD_INVALID_HANDLE : GrdE.GRD_OK;
        }

        /// <summary>No dongle is attached: the first search finds nothing.</summary>
        public static GrdE GrdFind(Handle handle, GrdF mode, out uint count, out FindInfo info)
        {
            count = 0;
            info = new FindInfo();
            if (handle.Address == IntPtr.Zero)
                return GrdE.GRD_INVALID_HANDLE;
            return mode == GrdF.GRD_FIRST ? GrdE.GRD_NOT_FOUND : GrdE.GRD_END_OF_LIST;
        }

        public static string PrintResult(GrdE result)
        {
            return result.ToString();
        }
    }
}
