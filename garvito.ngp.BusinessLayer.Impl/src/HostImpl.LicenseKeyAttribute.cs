using System;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// IHost.LicenseKeyAttribute.cs: the host agent serves no licence key of a host.
    /// </summary>
    internal partial class HostImpl
    {
        public string GetLicenseKeyAttribute(string attribute)
        {
            throw new NotSupportedException();
        }
    }
}
