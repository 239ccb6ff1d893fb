/*
 * Managed layouts and kernel32 P/Invoke declarations for converting a Windows FILETIME to local
 * time and then to calendar fields.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAREREX.LanriNix.Support
{
    public abstract class Win32Imports
    {
        protected Win32Imports() { }

        /// <summary>
        /// The fields follow the Win32 SYSTEMTIME order with sequential layout. Because this is a
        /// class, it is passed by reference and filled in by FileTimeToSystemTime.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class SystemTime
        {
            public UInt16 wYear;
            public UInt16 wMonth;
            public UInt16 wDayOfWeek;
            public UInt16 wDay;
            public UInt16 wHour;
            public UInt16 wMinute;
            public UInt16 wSecond;
            public UInt16 wMilliseconds;

            /// <summary>
            /// wDayOfWeek is ignored. The DateTime constructor throws if a field is out of range,
            /// such as the zero month of an instance that was never filled.
            /// </summary>
            public DateTime ToDateTime()
            {
                return new DateTime(wYear, wMonth, wDay, wHour, wMinute, wSecond, wMilliseconds);
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public class FileTime
        {
            /// <summary>
            /// A single 64-bit field in place of the two 32-bit halves of FILETIME, with the same
            /// size and order in memory.
            /// </summary>
            public Int64 lFileTime = 0;
        }

        public abstract class LibWrap
        {
            protected LibWrap() { }

            [DllImport("Kernel32.dll")]
            public extern static bool FileTimeToLocalFileTime([In] FileTime lpFileTime, [In, Out] FileTime lpLocalFileTime);

            [DllImport("Kernel32.dll")]
            public extern static bool FileTimeToSystemTime([In] FileTime lpFileTime, [In, Out] SystemTime lpSystemTime);
        }
    }
}
