/*
 * Parameters of device events and operations: each has a Type; event parameters add a default,
 * operation parameters add constraints.
 */
using System;
using Norvivio.Bl.Acfa;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

public interface IDeviceEventParameter : IFriendlyNamedObject, IIdentity
{
  Type Type { get; } 
  object DefaultValue { get; }
}

public interface IDeviceOperationParameter : IFriendlyNamedObject, IIdentity
{
  Type Type { get; }
  EnumerationConstraints EnumConstraint { get; }
  RangeConstraint RangeConstraint { get; }
}
