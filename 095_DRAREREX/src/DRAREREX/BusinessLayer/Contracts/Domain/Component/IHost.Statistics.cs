namespace garvito.ngp.BusinessLayer;

public partial interface IHost
{
  /// <summary>
  /// The host's processor and network load now (older business-layer root; 119 GetHostStatusInfoCommand).
  /// </summary>
  PlatformStat PlatformStat { get; }
}
