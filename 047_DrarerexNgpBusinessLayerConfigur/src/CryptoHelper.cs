using System;
using System.Text;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Base64 text of the values the discovery passes (an encoding, not a protection). DeviceUnit writes the
    /// generic device description as the Base64 of its UTF-16 bytes; unicode reads that form, otherwise UTF-8.
    /// </summary>
    internal static class CryptoHelper
    {
        public static string DecodeFromBase64(string value, bool unicode)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            var bytes = Convert.FromBase64String(value);
            return unicode ? Encoding.Unicode.GetString(bytes) : Encoding.UTF8.GetString(bytes);
        }
    }
}
