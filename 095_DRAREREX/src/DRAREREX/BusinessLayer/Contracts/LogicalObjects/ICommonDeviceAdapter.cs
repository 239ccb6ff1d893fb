/*
 * A component adapter that exposes a common device, which SetComponent replaces.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects;

public interface ICommonDeviceAdapter : IComponentAdapter
{
  ICommonDevice CommonDevice { get; }

  void SetComponent(CommonDevice component);
}
