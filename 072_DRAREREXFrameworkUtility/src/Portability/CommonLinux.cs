/*
 * Linux versions of the ICommon helpers: the user id from getuid, a file lookup over the current
 * directory and each PATH entry, and a copy between two native pointers.
 */
using Mono.Unix.Native;
using System.Runtime.InteropServices;

namespace DRAREREX.Framework.Utility.Portability
{
    internal class CommonLinux : ICommon
    {
        public string CurrentUserId => Syscall.getuid().ToString();

        public string SearchFile(string fileName)
        {
            var envPathsRaw = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            var envPaths = envPathsRaw.Split(Path.PathSeparator);
            IEnumerable<string> attempts = envPaths.Select(path => Path.Combine(path, fileName));
             
            // current directory is not a part of PATH by default
            attempts = new[] { Path.GetFullPath(fileName) }.Concat(attempts);
             
            foreach (var fullPath in attempts)
            {
                if (File.Exists(fullPath))
                {
                    return fullPath;
                }
            }

            // An empty string, not null, means that no candidate exists.
            return string.Empty;
        }

        public void Copy(IntPtr src, IntPtr dst, int count)
        {
            var data = new byte[count];

            // Goes through a managed array of count bytes, so both pointers must span count bytes.
            Marshal.Copy(src, data, 0, count);
            Marshal.Copy(data, 0, dst, count);
        }
    }
}
