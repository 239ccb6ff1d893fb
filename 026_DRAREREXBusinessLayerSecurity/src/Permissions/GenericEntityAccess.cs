/*
 * Wraps one comparable value, such as an enum level, as an entity access. The ordering of T
 * defines breadth: a value is a subset of any value that compares greater than or equal to it, but
 * only against the same closed generic type. Equality and hashing combine the value's type with
 * the boxed value.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security.Permissions
{
	[Serializable]
	internal class GenericEntityAccess<T> : IEntityAccess
		where T : IComparable
	{
		private T _access;

		public GenericEntityAccess(T access)
		{
			_access = access;
		}

		public GenericEntityAccess(IEntityAccess entityAccess)
		{
			// The stored value is cast directly, so a value that is not a T throws here.
			_access = (T) entityAccess.AccessValue;
		}

		public virtual IEntityAccess Clone()
		{
			// The clone copies _access as it is. A value-type T becomes independent, while a
			// reference-type T is shared between both copies.
			return (IEntityAccess) MemberwiseClone();
		}

		public T Access
		{
			get
			{
				return _access;
			}
			set
			{
				_access = value;
			}
		}

		public virtual bool IsSubsetOf(IEntityAccess target)
		{
			Guard.ArgumentNotNull(target, nameof(target));
			if (target is GenericEntityAccess<T> other)
			{
				// Example: 1.CompareTo(3) is negative, so level 1 is within level 3. Equal values
				// are subsets of each other.
				return Access.CompareTo(other.Access) <= 0;
			}
			return false;
		}

		public Type AccessType
		{
			get
			{
				return typeof(T);
			}
		}

		public object AccessValue
		{
			get
			{
				return _access;
			}
			set
			{
				// Null and values of other types fail this test and are rejected.
				if (value is T accessValue)
				{
					_access = accessValue;
					return;
				}
				Guard.ThrowValueNotSupported(value, nameof(value));
			}
		}

		public bool Equals(IEntityAccess other)
		{
			// Types must match first, so equal numbers held as different enum types are not equal.
			if (other != null && AccessType == other.AccessType)
				return Equals(AccessValue, other.AccessValue);
			return false;
		}
		public override bool Equals(object obj)
		{
			return obj is IEntityAccess && Equals((IEntityAccess) obj);
		}
		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(AccessType, AccessValue);
		}
	}
}
