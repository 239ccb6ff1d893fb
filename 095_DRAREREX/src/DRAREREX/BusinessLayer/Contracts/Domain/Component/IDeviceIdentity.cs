namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// Identity of a physical device, adding model, vendor and IP address to the component identity.
/// </summary>
public interface IDeviceIdentity : IComponentIdentity
{
  /// <summary>
  /// Gets model name.
  /// </summary>
  string Model { get; }

  /// <summary>
  /// Gets vendor name.
  /// </summary>
  string Vendor { get; }

  /// <summary>
  /// Gets ip address.
  /// </summary>
  string IpAddress { get; }
}
