/*
 * Pairs a secured entity with its own access and an optional inherited access. Equality, hashing
 * and subset checks use only the entity's AccessPoint name and the own Access. InheritedAccess and
 * the entity object are ignored, so two permissions whose entities share a name and an access
 * compare equal.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security.Permissions
{
	[Serializable]
	internal class EntityPermission : IEntityPermission
	{
		public EntityPermission(ISecuredEntity entity, IEntityAccess access, IEntityAccess inheritedAccess = null)
		{
			Entity = entity;
			// The argument name is built from entity.AccessPoint before the null check runs, so a
			// null entity fails at that read.
			Access = Guard.ArgumentNotNull(access, "access (entityName=" + entity.AccessPoint + ")");
			InheritedAccess = inheritedAccess;
		}

		public ISecuredEntity Entity { get; }

		public string EntityName { get { return Entity.AccessPoint; } }

		public IEntityAccess Access { get; set; }

		public IEntityAccess InheritedAccess { get; }

		public IEntityPermission Clone()
		{
			// Both access objects are copied through their own Clone, while the same entity
			// reference is kept.
			return new EntityPermission(Entity, Access.Clone(), InheritedAccess?.Clone());
		}

		/// <summary>
		/// A subset of a permission on the same entity whose access is not below this one.
		/// </summary>
		public bool IsSubsetOf(IPermission target)
		{
			Guard.ArgumentNotNull(target, nameof(target));
			// A different entity name always gives false. Otherwise the decision belongs to the
			// access type, for example the ordered comparison in GenericEntityAccess.
			return target is IEntityPermission other && EntityName == other.EntityName && Access.IsSubsetOf(other.Access);
		}

		public bool Equals(IPermission other)
		{
			return other is IEntityPermission other1 && Equals(other1);
		}

		public override bool Equals(object obj)
		{
			return obj is IEntityPermission other && Equals(other);
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.GetHashForObjects(EntityName, Access);
		}

		public bool Equals(IEntityPermission other)
		{
			// This matches GetHashCode, which hashes the same two values.
			return other != null && EntityName == other.EntityName && Access.Equals(other.Access);
		}
	}
}
