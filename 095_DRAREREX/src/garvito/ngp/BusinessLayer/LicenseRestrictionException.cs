using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Thrown when a change would go beyond what the host's licence allows (older business layer).
    /// </summary>
    public class LicenseRestrictionException : Exception
    {
        public LicenseRestrictionException(string message) : base(message)
        {
        }
    }
}
