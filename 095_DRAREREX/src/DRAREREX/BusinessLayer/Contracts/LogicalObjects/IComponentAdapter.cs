using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

/// <summary>
/// Base of component adapters. Gives domain, equipment, buffer and groups.
/// </summary>
public interface IComponentAdapter : IBaseComponent, DRAREREX.BusinessLayer.Contracts.Domain.IFriendlyNamedComponent
{
  /// <summary>
  /// Gets the full domain.
  /// </summary>
  string Domain { get; }

  /// <summary>
  /// Raised when camera has been changed or removed.
  /// </summary>
  event EventHandler ComponentChanged;

  /// <summary>
  /// Gets the enumeration's equipment.
  /// </summary>
  IEquipmentHolder Equipment { get; }

  /// <summary>
  /// Gets the buffer size in seconds.
  /// </summary>
  /// <value>The buffer size.</value>
  int BufferSize { get; }

  /// <summary>
  /// Gets a value indicating whether buffer is enabled.
  /// </summary>
  /// <value><c>true</c> if buffer is enabled; otherwise, <c>false</c>.</value>
  bool BufferEnabled {get; }

  /// <summary>
  /// Gets the IDs of groups of which this device is a member.
  /// </summary>
  IEnumerable<string> GroupIds { get; }
}
