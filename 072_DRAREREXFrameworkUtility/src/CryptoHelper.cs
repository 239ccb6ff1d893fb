using System.Text;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Base64 text encoding of settings values (an encoding, not a protection).
    /// </summary>
    public static class CryptoHelper
    {
        /// <summary>
        /// The UTF-8 bytes of the text in Base64; null gives an empty string.
        /// </summary>
        public static string EncodeStrginToBase64(string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value ?? string.Empty));
        }

        /// <summary>
        /// Text that is not Base64 is logged and gives an empty string, as does null.
        /// </summary>
        public static string DecodeFromBase64(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            try
            {
                return Encoding.UTF8.GetString(Convert.FromBase64String(value));
            }
            catch (FormatException)
            {
                Log.Warn("[CryptoHelper]: a stored value is not Base64 and is read as empty.");
                return string.Empty;
            }
        }
    }
}
