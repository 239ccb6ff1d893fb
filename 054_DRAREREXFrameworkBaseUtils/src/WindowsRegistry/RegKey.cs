using Microsoft.Win32;
using System.IO;
using System.Linq;

namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    /// <summary>
    /// Immutable description of a registry key as hive, view and subpath; nothing is opened until a
    /// method asks for a handle.
    /// </summary>
    public class RegKey
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="registryHive"></param>
        /// <param name="pathElems"></param>
        public RegKey(RegistryHive registryHive, params string[] pathElems)
            : this(RegistryView.Default, registryHive, pathElems)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="registryView"></param>
        /// <param name="registryHive"></param>
        /// <param name="pathElems"></param>
        public RegKey(RegistryView registryView, RegistryHive registryHive, params string[] pathElems)
        {
            RegistryView = registryView;
            RegistryHive = registryHive;
            // The elements are joined with Path.Combine, so an element that starts with a
            // backslash discards everything before it.
            SubPath = Combine(pathElems);
        }

        /// <summary>
        /// Constructor : Registry key with new root
        /// </summary>
        /// <param name="baseRegPath">new root</param>
        /// <param name="pathElems">new subpath</param>
        public RegKey(RegKey baseRegPath, params string[] pathElems)
            : this(baseRegPath.RegistryView, baseRegPath.RegistryHive, pathElems)
        {
            // The base subpath is prepended after the chained constructor has combined the new
            // elements, so the child path sits under the base key.
            SubPath = Path.Combine(baseRegPath.SubPath, SubPath);
        }

        /// <summary>
        /// Get child registry key
        /// </summary>
        /// <param name="relativePathElems">child registry key subpath</param>
        /// <returns></returns>
        public RegKey ChildRegKey(params string[] relativePathElems)
        {
            return new RegKey(this, relativePathElems);
        }

        /// <summary>
        /// Registry Hive view
        /// </summary>
        public RegistryView RegistryView { get; private set; }

        /// <summary>
        /// Registry Hive
        /// </summary>
        public RegistryHive RegistryHive { get; private set; }

        /// <summary>
        /// Registry Path relte to Hive
        /// </summary>
        public string SubPath { get; private set; }

        /// <summary>
        /// Registry full path
        /// </summary>
        public string FullPath
        {
            get
            {
                // Opens the base key only to read its name, such as "HKEY_LOCAL_MACHINE", and
                // prefixes the subpath with it.
                return Path.Combine(RegistryKey.OpenBaseKey(RegistryHive, RegistryView).Name, SubPath);
            }
        }

        public override string ToString()
        {
            return FullPath;
        }

        private static string Combine(params string[] pathElems)
        {
            // Aggregate without a seed throws on an empty array, so at least one path element is
            // required.
            return pathElems.Aggregate(Path.Combine);
        }

        /// <summary>
        /// Get regitry string value
        /// </summary>
        /// <param name="valueName"></param>
        /// <returns></returns>
        public RegValueStr GetStrValue(string valueName)
        {
            return new RegValueStr(this, valueName);
        }

        /// <summary>
        /// Get regitry DWORD value
        /// </summary>
        /// <param name="valueName"></param>
        /// <returns></returns>
        public RegValueDword GetDwordValue(string valueName)
        {
            return new RegValueDword(this, valueName);
        }

        /// <summary>
        /// Is this key contain the specified Value ?
        /// </summary>
        /// <param name="valueName">the specified Value Name</param>
        /// <returns></returns>
        public bool IsValueExist(string valueName)
        {
            var oRegValue = new RegValue(this, valueName);
            return oRegValue.IsExist();
        }

        /// <summary>
        /// Delete Value
        /// </summary>
        /// <param name="valueName"></param>
        public void DeleteValue(string valueName)
        {
            var oRegValue = new RegValue(this, valueName);
            oRegValue.Delete();
        }

        /// <summary>
        /// Is the regitry key exits
        /// </summary>
        /// <returns></returns>
        public bool IsExist()
        {
            // OpenSubKey returns null for a missing key, so a null handle means the key does not
            // exist.
            using (RegistryKey key = OpenKeyRO())
            {
                return key != null;
            }
        }

        /// <summary>
        /// Open Registry key read only
        /// </summary>
        /// <returns></returns>
        public RegistryKey OpenKeyRO()
        {
            // The caller owns the returned handle and must dispose it; it is null when the key is
            // missing.
            return RegistryKey.OpenBaseKey(RegistryHive, RegistryView)
                .OpenSubKey(SubPath, RegistryKeyPermissionCheck.ReadSubTree);//Readonly
        }

        /// <summary>
        /// Open Registry key read write
        /// </summary>
        /// <returns></returns>
        public RegistryKey OpenKeyRW()
        {
            using (RegistryKey root = RegistryKey.OpenBaseKey(RegistryHive, RegistryView))
            {
                // Falls back to CreateSubKey when the key is missing, so a writable handle always
                // comes back and the whole missing path gets created.
                return root.OpenSubKey(SubPath, RegistryKeyPermissionCheck.ReadWriteSubTree)
                    ?? root.CreateSubKey(SubPath);
            }
        }

        /// <summary>
        /// Create key if it is not existed
        /// </summary>
        public void CreateNotExisted()
        {
            // Opening for write creates the key as a side effect; the handle itself is not needed,
            // so it is closed straight away.
            OpenKeyRW().Close();
        }

    }
}
