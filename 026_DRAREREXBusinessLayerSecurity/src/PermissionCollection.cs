/*
 * A mutable set of permissions with an unrestricted flag that answers every membership query with
 * true when set. Contains checks implication, not equality: a query counts as contained if it is a
 * subset of any stored permission. Serialization always writes the flag but writes the permission
 * array only for restricted collections. The deserialization constructor mirrors this, so
 * permissions held by an unrestricted collection do not survive a round trip. Equality and hashing
 * combine the flag with the set contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	[Serializable]
	public sealed class PermissionCollection : SerializableObject, IPermissionCollection, ISerializable, IEquatable<PermissionCollection>
	{
		#region Constants

		private const string ENTRY_UNRESTRICTED = "unrestricted";
		private const string ENTRY_PERMISSIONS = "permissions";

		#endregion

		#region Fields

		/// <summary>
		/// Duplicate permissions are dropped by the set according to IPermission equality.
		/// </summary>
		private HashSet<IPermission> _internalList;
		/// <summary>
		/// Affects only Contains; Count, enumeration and CopyTo still reflect just the stored set.
		/// </summary>
		private bool _isUnrestricted;

		#endregion

		#region Constructors & Destructors

		internal PermissionCollection()
			: this(false)
		{
		}

		internal PermissionCollection(bool isUnrestricted)
		{
			initialize(new HashSet<IPermission>(), isUnrestricted);
		}

		/// <summary>
		/// Reads the flag first, because the permissions entry exists only when the collection was
		/// serialized as restricted.
		/// </summary>
		private PermissionCollection(SerializationInfo info, StreamingContext context)
			: base(info, context, VersionCheck.UndefinedType)
		{
			bool isUnrestricted = info.GetBoolean(ENTRY_UNRESTRICTED);

			if (isUnrestricted)
			{
				initialize(new HashSet<IPermission>(), true);
			}
			else
			{
				var permissions = (IPermission[])info.GetValue(ENTRY_PERMISSIONS, typeof(IPermission[]));

				initialize(new HashSet<IPermission>(permissions), false);
			}
		}

		#endregion

		#region ISerializable Members

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue(ENTRY_UNRESTRICTED, _isUnrestricted);
			// Omitting the array for unrestricted collections keeps the stream small but discards
			// any permissions the set still holds.
			if (!_isUnrestricted)
			{
				var permissions = _internalList.ToArray();
				info.AddValue(ENTRY_PERMISSIONS, permissions, typeof(IPermission[]));
			}
		}

		#endregion

		#region ICollection Members

		public IEnumerator<IPermission> GetEnumerator()
		{
			return _internalList.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Add(IPermission item)
		{
			Guard.ArgumentNotNull(item, "item");
			_internalList.Add(item);
		}

		public void Clear()
		{
			_internalList.Clear();
		}

		public bool Contains(IPermission permission)
		{
			Guard.ArgumentNotNull(permission, "permission");
			// Each stored permission is passed to the query's IsSubsetOf. A narrow query under a
			// broader stored grant is found, and an unrestricted collection returns true even when
			// empty.
			return _isUnrestricted || _internalList.Any(permission.IsSubsetOf);
		}

		public void CopyTo(IPermission[] array, int arrayIndex)
		{
			_internalList.CopyTo(array, arrayIndex);
		}

		public bool Remove(IPermission item)
		{
			return _internalList.Remove(item);
		}

		public int Count
		{
			get { return _internalList.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		#endregion

		#region IPermissionCollection Members

		public bool IsUnrestricted
		{
			get { return _isUnrestricted; }
			// Setting the flag leaves the stored set untouched.
			internal set { _isUnrestricted = value; }
		}

		#endregion

		#region Overrides

		public override bool Equals(object other)
		{
			if (!(other is PermissionCollection))
			{
				return false;
			}
			return Equals((PermissionCollection)other);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.Hash(HashCodeUtility.Hash(HashCodeUtility.SEED, _isUnrestricted), _internalList);
		}

		#endregion

		#region IEquatable<PermissionCollection> Members

		public bool Equals(PermissionCollection other)
		{
			// A null argument or a differing flag returns false before the more costly set
			// comparison runs.
			if (ReferenceEquals(other, null) ||
			    _isUnrestricted != other._isUnrestricted ||
			    !_internalList.CollectionEquals(other._internalList))
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Non-public Methods

		/// <summary>
		/// The only place both fields are assigned, shared by the regular and deserialization
		/// constructors.
		/// </summary>
		private void initialize(HashSet<IPermission> internalList, bool isUnrestricted)
		{
			_internalList = internalList;
			_isUnrestricted = isUnrestricted;
		}

		#endregion
	}
}
