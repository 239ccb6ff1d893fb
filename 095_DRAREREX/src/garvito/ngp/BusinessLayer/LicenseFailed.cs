using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Thrown when the host's licence key can't be read (IHost.GetLicenseKeyAttribute).
    /// </summary>
    public class LicenseFailed : Exception
    {
        public LicenseFailed(string message) : base(message)
        {
        }
    }
}
