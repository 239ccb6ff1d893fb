using System;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Thrown when a value entered for an address setting is not a valid address.
    /// </summary>
    public class IpAddressFormatException : FormatException
    {
        public IpAddressFormatException(string message)
            : base(message)
        {
        }
    }
}
