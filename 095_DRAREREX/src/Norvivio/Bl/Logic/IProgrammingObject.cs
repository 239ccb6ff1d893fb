/*
 * Exposes an object's identifier and name as read-only, while its domain can be reassigned.
 */
using System;

using Norvivio.Bl.Logic;

namespace Norvivio.Bl.Logic {
  /// <summary>
  /// Неизменяемый интерфейс бизнес-объекта.
  /// </summary>
  public interface IProgrammingObject {

    string Guid { get; }
    string Name { get; }
    string Domain { get; set; }
  }
}
