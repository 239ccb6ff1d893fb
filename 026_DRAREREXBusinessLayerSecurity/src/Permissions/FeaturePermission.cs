/*
 * Holds a flags set of feature access and decides whether one feature permission lies within
 * another. The Access setter rejects any bit outside AllAccess. IsUnrestricted is true only when
 * the value equals AllAccess exactly. IsSubsetOf checks unrestricted targets and sources first,
 * then falls back to a bitwise containment test. Equality and hashing use only the access value.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security.Permissions
{
    [Serializable]
    public class FeaturePermission : IFeaturePermission
    {
        /// <summary>
        /// Written only by the Access setter, which validates, and by setUnrestricted, which stores
        /// AllAccess.
        /// </summary>
        private FeatureAccess _access;

        public FeaturePermission(bool isUnrestricted)
        {
            setUnrestricted(isUnrestricted);
        }

        public FeaturePermission(FeatureAccess access)
        {
            Access = access;
        }

        #region IPermission

        /// <summary>
        /// Permission is the subset of itself and of a bigger ("unrestricted") permission.
        /// </summary>
        /// <param name="target">bigger permission</param>
        /// <returns>true, if the access is a subset</returns>
        public bool IsSubsetOf(IPermission target)
        {
            Guard.ArgumentNotNull(target, nameof(target));

            // An exact runtime type match is required, so a derived class or any other
            // IFeaturePermission implementation is never related here.
            if (target.GetType() != GetType())
                return false;

            var targetAccess = (FeaturePermission)target;

            // the other permission is broader
            if (targetAccess.IsUnrestricted)
                return true;

            // this is broader, and the other isn't
            if (IsUnrestricted)
                return false;

            // compare as subsets
            return !((_access & ~targetAccess.Access) != FeatureAccess.None);
        }

        #endregion IPermission

        public bool IsUnrestricted { get { return _access == FeatureAccess.AllAccess; } }

        public FeatureAccess Access
        {
            get
            {
                return _access;
            }
            set
            {
                verifyAccess(value);
                _access = value;
            }
        }

        private static void verifyAccess(FeatureAccess access)
        {
            // Any bit outside AllAccess makes the value unsupported, while every combination of
            // AllAccess bits passes.
            if ((access & ~FeatureAccess.AllAccess) != FeatureAccess.None)
            {
                Guard.ThrowValueNotSupported(access, nameof(access));
            }
        }

        #region unrestricted support

        private void setUnrestricted(bool isUnrestricted)
        {
            // Passing false leaves _access at the enum's default value instead of assigning a
            // member explicitly.
            if (isUnrestricted)
            {
                _access = FeatureAccess.AllAccess;
            }
        }
        #endregion

        #region IEquatable interface implementation

        public bool Equals(IPermission other)
        {
            return Equals(other as IFeaturePermission);
        }

        public bool Equals(IFeaturePermission other)
        {
            if (other == null)
                return false;

            // Equality accepts any IFeaturePermission with the same Access, whereas IsSubsetOf
            // also requires the same runtime type.
            return Access.Equals(other.Access);
        }

        public override bool Equals(object other)
        {
            return Equals(other as IFeaturePermission);
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Access);
        }

        #endregion IEquatable interface implementation
    }
}
