namespace garvito.ngp.BusinessLayer;

/// <summary>
/// What the older host descriptor of the devices tab (111's Devices/Descriptors/HostTypeDescriptor) shows of the
/// host's licence key: an attribute of it by name ("ID", the licence's serial number). Throws LicenseFailed when the
/// licence can't be read.
/// </summary>
public partial interface IHost
{
  string GetLicenseKeyAttribute(string attribute);
}
