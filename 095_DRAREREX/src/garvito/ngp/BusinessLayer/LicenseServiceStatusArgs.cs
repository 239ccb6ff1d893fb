using System;
using Norvivio.Bl.License;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Raised when the status of the domain's license service changes; Current is the new status.
    /// </summary>
    public class LicenseServiceStatusArgs : EventArgs
    {
        public LicenseServiceStatusArgs(LicenseServiceStatus current)
        {
            Current = current;
        }

        public LicenseServiceStatus Current { get; private set; }
    }
}
