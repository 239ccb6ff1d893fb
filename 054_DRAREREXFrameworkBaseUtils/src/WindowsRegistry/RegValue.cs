/*
 * Names one value under a registry key and reads, writes or deletes it. The key is opened again
 * for each call and disposed afterwards. Reads open it read-only and give null when the key or
 * value is missing. Writes open it read-write, which creates the key if needed.
 */
using Microsoft.Win32;

namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    public class RegValue
    {
        public RegValue(RegKey regKey, string valueName)
        {
            RegKey = regKey;
            ValueName = valueName;
        }

        public RegKey RegKey { get; private set; }

        public string ValueName { get; private set; }

        public override string ToString()
        {
            return RegKey.FullPath + ":" + ValueName;
        }

        protected object GetDataOrNull()
        {
            using (RegistryKey key = RegKey.OpenKeyRO())
            {
                return key?.GetValue(ValueName, null);
            }
        }

        public bool IsExist()
        {
            return GetDataOrNull() != null;
        }

        protected void SetData(object value, RegistryValueKind valueKind)
        {

            using (RegistryKey key = RegKey.OpenKeyRW())
            {
                key.SetValue(ValueName, value, valueKind);
            }
        }

        public void Delete()
        {
            // Returns early when the key is absent, so deleting never creates the key through
            // OpenKeyRW.
            if (RegKey.IsExist() == false)
            {
                return;
            }
            using (RegistryKey key = RegKey.OpenKeyRW())
            {
                key.DeleteValue(ValueName);
            }
        }
    }
}
