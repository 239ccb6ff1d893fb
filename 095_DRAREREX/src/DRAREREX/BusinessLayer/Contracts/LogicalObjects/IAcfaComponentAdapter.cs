using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using Norvivio.Bl.Domain;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// Adapter for an access-control device component.
/// </summary>
public interface IAcfaComponentAdapter : IComponentAdapter, DRAREREX.BusinessLayer.Contracts.Domain.IFriendlyNamedComponent
{
  /// <summary>
  /// Gets the holder name. In case of stand-alone device including visual parameters (without a holder) returns with domain.
  /// </summary>
  string ParentName { get; }

  /// <summary>
  /// Gets the device type.
  /// </summary>
  IDeviceType DeviceType { get; }

  /// <summary>
  /// Gets the component details.
  /// </summary>
  AcfaComponent Component { get; }

  /// <summary>
  /// Device object wrapping the component.
  /// </summary>
  IDevice Device { get; }

  /// <summary>
  /// Replaces the component details held by this adapter.
  /// </summary>
  void SetComponent(AcfaComponent component);
}
