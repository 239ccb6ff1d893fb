/*
 * Orders cameras and camera adapters by their camera's identity through one shared
 * ComponentIdentityComparer; in both overloads a null sorts before any non-null value, and two
 * nulls compare equal.
 */
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

#nullable enable

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
  public class CameraAdapterComparer : IComparer<ICameraAdapter>, IComparer<ICamera>
  {
    public int Compare(ICameraAdapter? x, ICameraAdapter? y)
    {
      if (x == null)
      {
        if (y == null)
          return 0;

        return -1;
      }

      if (y == null)
        return 1;

      // An adapter is ranked by the camera it wraps, so two adapters whose cameras rank the same
      // compare as 0.
      return _comparer.Compare(x.Camera.Identity, y.Camera.Identity);
    }

    public int Compare(ICamera? x, ICamera? y)
    {
      if (x == null)
      {
        if (y == null)
          return 0;

        return -1;
      }

      if (y == null)
        return 1;

      return _comparer.Compare(x.Identity, y.Identity);
    }

    private readonly ComponentIdentityComparer _comparer = new ComponentIdentityComparer();
  }
}
