/*
 * Adapts a GroupFolderPermissions object to IEntityAccess so that group folder rights can be
 * compared like other entity access. A null constructor argument is replaced by a new default
 * permissions object. IsSubsetOf needs each of four fields to be no greater than the target's.
 * Equality is left to GroupFolderPermissions.Equals, and the hash combines the access type with
 * the permissions.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security.Permissions
{
	/// <summary>
	/// Wrapper class for GroupFolderPermissions to be used as an entity access class in DAC permissions
	/// </summary>
	[Serializable]
	internal sealed class GroupFolderEntityAccess : IEntityAccess
	{
		public GroupFolderEntityAccess(GroupFolderPermissions permissions)
		{
			// The passed object is stored without copying, so later changes to it show through
			// this wrapper.
			Permissions = permissions ?? new GroupFolderPermissions();
		}

		public GroupFolderPermissions Permissions { get; private set; }

		public Type AccessType
		{
			get { return typeof(GroupFolderPermissions); }
		}

		public object AccessValue
		{
			get
			{
				return Permissions;
			}

			set
			{
				if (value is GroupFolderPermissions permissions)
				{
					// Unlike the constructor, the setter stores a clone, so the caller's object
					// stays separate.
					Permissions = permissions.Clone();
				}
				else
					Guard.ThrowValueNotSupported(value, nameof(value));
			}
		}

		public IEntityAccess Clone()
		{
			var clonedPermissions = Permissions.Clone();

			return new GroupFolderEntityAccess(clonedPermissions);
		}

		public bool IsSubsetOf(IEntityAccess target)
		{
			Guard.ArgumentNotNull(target, nameof(target));

			var targetAccess = target as GroupFolderEntityAccess;

			if (targetAccess == null)
				return false;

			// Every field must be within the target's. For example, camera access of 2 against a
			// target of 1 makes the whole result false, however low the other fields are.
			return
				Permissions.CameraAccess <= targetAccess.Permissions.CameraAccess &&
				Permissions.MicrophoneAccess <= targetAccess.Permissions.MicrophoneAccess &&
				Permissions.TelemetryPriority <= targetAccess.Permissions.TelemetryPriority &&
				Permissions.AcfaAccess <= targetAccess.Permissions.AcfaAccess;
		}

		public bool Equals(IEntityAccess other)
		{
			// Any other IEntityAccess implementation is never equal, even when it wraps equal
			// values.
			return other is GroupFolderEntityAccess entity && Permissions.Equals(entity.Permissions);
		}

		public override bool Equals(object obj)
		{
			return obj is IEntityAccess && Equals((IEntityAccess)obj);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(AccessType, Permissions);
		}
	}
}
