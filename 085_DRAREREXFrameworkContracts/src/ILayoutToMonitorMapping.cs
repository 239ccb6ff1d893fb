using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.Contracts
{
  /// <summary>
  /// Родительский интерфейс (контракт) для таблицы отношений размещения мониторов и их прямоугольников.
  /// </summary>
  public interface ILayoutToMonitorMapping : ISerializable
  {
    /// <summary>
    /// Getting the collection of <see cref="Guid"/>  of instances of <see cref="ILayout"/>.
    /// </summary>
    IEnumerable<Guid> LayoutGuids { get; }

    /// <summary>
    /// Добавления применения у данного монитора размещения.
    /// </summary>
    /// <param name="bounds">Монитор, к которому необходимо добавить ссылку на размещение.</param>
    /// <param name="layoutGuid">Размещение, которое добавляется, чтобы использоваться для монитора.</param>
    void Add(RectangleF bounds, Guid layoutGuid);
    

    /// <summary>
    /// Getting the <see cref="ILayout.Id"/> instance of <see cref="ILayout"/> 
    /// for the desired <see cref="RectangleF"/> (display monitor).
    /// </summary>
    /// <param name="bounds">The desired <see cref="RectangleF"/> (display monitor)</param>
    /// <returns>Id instance of <see cref="ILayout"/></returns>
    Guid TryGetLayout(RectangleF bounds);
  }
}
