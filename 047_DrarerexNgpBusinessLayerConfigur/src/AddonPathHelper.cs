/*
 * Builds, when the type is first used, a map from add-on keys to add-on directory paths by
 * querying the native MMClient library, and exposes the paths. The static constructor opens a
 * native list through the nested SafeHandle subclass and walks it by index. For each entry it
 * copies the two UTF-16 strings into managed strings and keeps those whose path names an existing
 * directory. Leaving the using block destroys the native list, so no native memory is held once
 * initialization ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class AddonPathHelper
    {
        /// <summary>
        /// Keyed by add-on key; if the native list repeats a key, the later entry's path overwrites
        /// the earlier one.
        /// </summary>
        private static readonly Dictionary<string, string> _paths;

        static AddonPathHelper()
        {
            _paths = new Dictionary<string, string>();

            Stopwatch sw = Stopwatch.StartNew();

            // Disposing the handle at the end of this block calls AddonHelper_DestroyList through
            // ReleaseHandle. Any exception from the native calls escapes the static constructor,
            // and the type then fails to initialize.
            using (var sl = AddonList.CreateNew())
            {
                // Length calls the native count function again on every loop iteration.
                for (int i = 0; i < sl.Length; i++)
                {
                    var info = sl[i];

                    // Entries with a null or empty path, or a path that is not an existing
                    // directory, are dropped and never appear in Paths.
                    if (!string.IsNullOrEmpty(info.Path) && Directory.Exists(info.Path))
                    {
                        _paths[info.Key] = info.Path;
                    }
                }
            }

            Log.Debug("AddonPathHelper initialized during {0} ms", sw.ElapsedMilliseconds);
        }

        /// <summary>
        /// Managed copy of one native entry, filled from the marshalled pointer pair.
        /// </summary>
        public struct AddonInfo
        {
            public string Key;
            public string Path;
        }

        /// <summary>
        /// Owns the native list pointer: ownsHandle is passed as true, so the pointer is released
        /// exactly through ReleaseHandle when disposed or finalized.
        /// </summary>
        private class AddonList : SafeHandle
        {
            private const string MMClient_dll = "MMClient.dll";

            #region PInvoke

            [DllImport(MMClient_dll, EntryPoint = "AddonHelper_CreateList")]
            private static extern IntPtr AddonHelper_CreateList();

            [DllImport(MMClient_dll, EntryPoint = "AddonHelper_GetCount")]
            private static extern int AddonHelper_GetCount(IntPtr list);

            [DllImport(MMClient_dll, EntryPoint = "AddonHelper_GetAddon")]
            private static extern AddonInfoС AddonHelper_GetAddon(IntPtr list, int index);

            [DllImport(MMClient_dll, EntryPoint = "AddonHelper_DestroyList")]
            private static extern void AddonHelper_DestroyList(IntPtr list);

            #endregion

            public static AddonList CreateNew()
            {
                IntPtr handle = AddonHelper_CreateList();
                // If the native create call returns a zero pointer, IsInvalid is true and
                // SafeHandle will not call ReleaseHandle for it.
                return new AddonList(handle);
            }

            private AddonList(IntPtr handle)
                : base(handle, true)
            {
            }

            #region SafeHandle

            /// <summary>
            /// Any exception from the native destroy call is reported as a false result rather than
            /// thrown.
            /// </summary>
            protected override bool ReleaseHandle()
            {
                try
                {
                    AddonHelper_DestroyList(handle);
                    handle = IntPtr.Zero;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            public override bool IsInvalid
            {
                get { return handle == IntPtr.Zero; }
            }

            #endregion

            public int Length
            {
                get { return AddonHelper_GetCount(handle); }
            }

            /// <summary>
            /// The index goes to the native function unchecked, so it must lie in 0..Length-1.
            /// </summary>
            public AddonInfo this[int index]
            {
                get
                {
                    AddonInfoС c = AddonHelper_GetAddon(handle, index);
                    return c.GetAddonInfo();
                }
            }

            /// <summary>
            /// Marshalled by value as the native return type, so the two pointer fields must keep
            /// the native field order: key first, then path.
            /// </summary>
            private struct AddonInfoС
            {
                private CStringWrapper key;
                private CStringWrapper path;

                public AddonInfo GetAddonInfo()
                {
                    return new AddonInfo
                            {
                                Key = key.GetString(),
                                Path = path.GetString()
                            };
                }
            }

            private struct CStringWrapper
            {
                public IntPtr handle;

                public string GetString()
                {
                    // Copies the characters up to the null terminator into a new managed string,
                    // so the result stays valid after the native list is destroyed; a zero pointer
                    // yields null.
                    return Marshal.PtrToStringUni(handle);
                }
            }
        }

        /// <summary>
        /// Exposes the dictionary's values directly; their order is not specified by Dictionary.
        /// </summary>
        public static IEnumerable<string> Paths
        {
            get { return _paths.Values; }
        }
    }
}
