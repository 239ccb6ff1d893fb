using DRAREREX.Framework.BaseUtils.Logging;
using Microsoft.Win32;
using System;

namespace DRAREREX.Framework.BaseUtils.WindowsRegistry
{
    public class RegValueDword : RegValue
    {
        public RegValueDword(RegKey regKey, string valueName)
            : base(regKey, valueName)
        {
        }

        /// <summary>
        /// Never throws: a missing value or data that cannot be converted both give 0, and only a
        /// debug line records which case happened.
        /// </summary>
        public UInt32 GetDataOrZero()
        {
            object data = GetDataOrNull();
            if (data == null)
            {
                Log.Debug(string.Format("Registry DWORD value '{0}' not found. Use zero as default value.", this));
                return 0;
            }
            try
            {
                // Convert.ToUInt32 accepts numeric strings too; negative numbers and overflowing
                // values fall into the catch below.
                return Convert.ToUInt32(data);
            }
            catch
            {
                Log.Debug(string.Format("Registry DWORD value '{0}' cannot be parsed. Use zero as default value.", this));
                return 0;
            }
        }

        public void SetData(UInt32 newData)
        {
            // Stored as REG_DWORD, a 32-bit registry value.
            SetData(newData, RegistryValueKind.DWord);
        }
    }
}
