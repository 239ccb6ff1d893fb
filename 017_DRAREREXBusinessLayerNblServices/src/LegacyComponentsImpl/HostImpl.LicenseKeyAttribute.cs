using System;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// IHost.LicenseKeyAttribute.cs: the licence key's ID is the domain's licence's serial number; the licence service
    /// tells no other attribute of the key.
    /// </summary>
    public partial class HostImpl
    {
        public string GetLicenseKeyAttribute(string attribute)
        {
            if (attribute != "ID")
                throw new NotSupportedException();

            return _root.License.SerialNumber;
        }
    }
}
