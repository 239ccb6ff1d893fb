using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

/// <summary>
/// Is implemented by master components that contain other components
/// </summary>
public partial interface IEquipmentHolder
{
  /// <summary>
  /// Returns a list of video channels
  /// </summary>
  IEnumerable<IGrabberChannel> VideoChannels { get; }

  /// <summary>
  /// Gives access to microphones connected to the multisensor camera
  /// </summary>
  IEnumerable<IMicrophone> Microphones { get; }

  /// <summary>
  /// Gives access to the speakers connected to the multisensor camera
  /// </summary>
  IEnumerable<ISpeaker> Speakers { get; }

  /// <summary>
  /// Gives access to telemetry channels connected to the multisensor camera
  /// </summary>
  IEnumerable<ITelemetry> PTZs { get;  }

  /// <summary>
  /// Gives access to Embedded Storages connected to the multisensor camera
  /// </summary>
  IEnumerable<IEmbeddedStorage> EmbeddedStorages { get; }

  /// <summary>
  /// Быстрый доступ к видимым инфракрасным лучам, связанных с мультисенсорным устройством
  /// </summary>
  IEnumerable<IRay> Rays { get; }

  /// <summary>
  /// Быстрый доступ к реле, связанных с мультисенсорным устройством
  /// </summary>
  IEnumerable<IRelay> Relays { get; }

  /// <summary>
  /// The equipment of one kind (IMicrophone, ...) as a container that tells of each piece bound or unbound; null
  /// when the holder has none of that kind (older business-layer root).
  /// </summary>
  garvito.ngp.BusinessLayer.ITypedServiceProvider<T> GetProvider<T>() where T : INamedComponent;
}
