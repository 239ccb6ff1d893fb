/*
 * Windows versions of the ICommon helpers, built on kernel32 imports and WindowsIdentity: the user
 * id as a SID string, a file lookup through SearchPath and a native memory copy.
 */
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace DRAREREX.Framework.Utility.Portability
{
    internal class CommonWindows : ICommon
    {
        #region WinAPI

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int SearchPath(
            string lpPath,
            string lpFileName,
            string lpExtension,
            int nBufferLength,
            StringBuilder lpBuffer,
            nint lpFilePart
        );

        [DllImport("kernel32.dll")]
        public static extern void CopyMemory(IntPtr dst, IntPtr src, int count);

        #endregion WinAPI

        public string CurrentUserId
        {
            get
            {
                // User can be null, and then an empty id is returned instead of throwing.
                var currentUser = WindowsIdentity.GetCurrent().User;
                if (currentUser is null)
                {
                    return string.Empty;
                }
                return currentUser.ToString();
            }
        }

        public string SearchFile(string fileName)
        {
            const int MAX_LEN = 2048;
            StringBuilder t = new StringBuilder(MAX_LEN);

            // A null path makes SearchPath use its default search order; the return code is
            // ignored, so a buffer left unfilled gives an empty string.
            SearchPath(null, fileName, null, (t.Capacity + 1), t, IntPtr.Zero);
            return t.ToString();
        }

        public void Copy(IntPtr src, IntPtr dst, int count)
        {
            // The arguments are swapped because CopyMemory takes the destination first.
            CopyMemory(dst, src, count);
        }
    }
}
