/*
 * Device events and operations as named, identified items, each carrying its own list of
 * parameters.
 */
using Norvivio.Bl.Acfa;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

public interface IDeviceEvent : IFriendlyNamedObject, IIdentity
{
  IEnumerable<IDeviceEventParameter> Parameters { get; }
}

public interface IDeviceOperation : IFriendlyNamedObject, IIdentity
{
  IEnumerable<IDeviceOperationParameter> Parameters { get; }
}
