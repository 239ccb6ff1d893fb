/*
 * Base component that also records the name of its parent component, set once at construction and
 * exposed read-only.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.NblServices
{
  public abstract class BaseEquipmentComponent : BaseComponent
  {
    protected BaseEquipmentComponent(string accessPoint, IRootContainer root, bool isActivated,
      IComponentIdentity identity, string parentComponentName) 
      : base(accessPoint, root, isActivated, identity)
    {
      ParentComponentName = parentComponentName;
    }

    public string ParentComponentName { get; }
  }
}
