using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace garvito.ngp.BusinessLayer;

public partial interface IHost
{
  /// <summary>
  /// The host's own equipment, such as the relays of its boards (older business layer; 111 RulesRestrictionController).
  /// </summary>
  IEquipmentHolder Equipment { get; }
}
