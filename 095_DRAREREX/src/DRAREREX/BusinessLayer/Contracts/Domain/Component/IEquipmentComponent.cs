namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// A component that belongs to a parent device. ParentComponentName tells which kind of holder owns
/// it. It is a component of the older business layer too (garvito.ngp.BusinessLayer.IComponent).
/// </summary>
public interface IEquipmentComponent : IBaseComponent, IActivatedComponent, IFriendlyNamedComponent, garvito.ngp.BusinessLayer.IComponent
{
  /// <summary>
  /// Gets the name of the parent component.
  /// Possible typevalues:
  ///  VideoCaptureDevice,
  ///  MultiSensorCamera,
  ///  Vmda,
  ///  Server,
  ///  VideoContentAnalytics,
  ///  SecurityConsole,
  ///  SpeedDome,
  ///  VideoInput,
  ///  AudioDetector,
  ///  HwDetector,
  ///  Multisensor,
  ///  NetworkStorage.
  /// </summary>
  string ParentComponentName { get; }
}
