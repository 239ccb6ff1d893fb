/*
 * Treats cameras as equal when their names match and hashes on the name alone, so hashing agrees
 * with Equals. Two nulls are equal, while one null against a camera is not.
 */
using DRAREREX.Framework.Utility;
using garvito.ngp.BusinessLayer;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
public class CameraNameEqualityComparer : IEqualityComparer<ICamera>
{
		#region Implementation of IEqualityComparer<in ICamera>

		public bool Equals(ICamera x, ICamera y)
		{
			if (ReferenceEquals(x, y)) return true;
			if (x == null || y == null) return false;
			return x.Name == y.Name;
		}

		public int GetHashCode(ICamera obj) => HashCodeUtility.GetHashForObjects(obj.Name);

		#endregion
    }
}
