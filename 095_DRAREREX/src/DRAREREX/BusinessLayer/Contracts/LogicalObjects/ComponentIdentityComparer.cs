/*
 * Orders component identities by DisplayId, then by DisplayName, then by Name, moving to the next
 * key only on a tie; a null sorts before any non-null identity.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using System.Collections.Generic;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
  public class ComponentIdentityComparer : IComparer<IComponentIdentity>
  {
    public int Compare(IComponentIdentity? x, IComponentIdentity? y)
    {
      if (x == null)
      {
        if (y == null)
          return 0;

        return -1;
      }

      if (y == null)
        return 1;

      int result = x.DisplayId.CompareTo(y.DisplayId);

      if (result == 0)
        result = x.DisplayName.CompareTo(y.DisplayName);

      if (result == 0)
        result = x.Name.CompareTo(y.Name);

      return result;
    }
  }
}
