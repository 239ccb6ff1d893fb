/*
 * Reads and writes a registry value as a string on top of RegValue. One reader falls back to an
 * empty string when the value is missing; the other throws.
 */
using DRAREREX.Framework.BaseUtils;
using Microsoft.Win32;
using System;

namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    public class RegValueStr : RegValue
    {
        public RegValueStr(RegKey regKey, string valueName)
            : base(regKey, valueName)
        {
        }

        /// <summary>
        /// Return string value or empty string if not exist
        /// </summary>
        /// <returns></returns>
        public string GetDataOrStrEmpty()
        {
            object data = GetDataOrNull();
            if (data != null)
            {
                // Non-string data such as a DWORD is converted with ToString, e.g. 5 becomes "5".
                return data.ToString();
            }
            return string.Empty;
        }

        public string GetDataOrException()
        {
            object data = GetDataOrNull();
            // The message carries the key's full path and the value name, so the failing lookup
            // can be identified.
            if (data == null) Guard.ThrowException<Exception>("Registry value '" + RegKey.FullPath + ":" + ValueName + "' not found");
            return data.ToString();
        }

        public void SetData(string newData)
        {
            // The data is always stored with the String value kind.
            SetData(newData, RegistryValueKind.String);
        }
    }
}
