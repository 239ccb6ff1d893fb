/*
 * Orders device components by display id, then display name, then name, falling through to the
 * next key only on a tie. Each component is cast to the friendly-named and named component
 * interfaces, so one that does not implement them makes the cast throw.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class CameraComparer : IComparer<IDeviceComponent>
    {
        public int Compare(IDeviceComponent x, IDeviceComponent y)
        {
            if (ReferenceEquals(x, y)) return 0;
            // A null against a non-null compares as equal rather than sorting first or last.
            if (x == null) return 0;
            if (y == null) return 0;
            var xDisplayId = (DisplayId) ((IFriendlyNamedComponent) x).DisplayId;
            var yDisplayId = (DisplayId) ((IFriendlyNamedComponent) y).DisplayId;
            int result = xDisplayId.CompareTo(yDisplayId);

            if (result == 0)
            {
                result = ((IFriendlyNamedComponent)x).DisplayName.CompareTo(((IFriendlyNamedComponent)y).DisplayName);
            }
            if (result == 0)
            {
                result = ((INamedComponent)x).Name.CompareTo(((INamedComponent)y).Name);
            }
            return result;
        }
    }
}
