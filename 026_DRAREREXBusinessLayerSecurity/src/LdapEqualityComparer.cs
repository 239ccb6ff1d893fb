/*
 * Compares LDAP server settings field by field, role assignments included, so that two distinct
 * objects with identical settings count as equal.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapEqualityComparer : IEqualityComparer<ILdap>
    {
        public bool Equals(ILdap x, ILdap y)
        {
            // Role assignments are compared with CollectionHelper.CollectionEqualsWithoutOrder.
            // Two null references are equal through ReferenceEquals; one null is never equal to a
            // non-null.
            return ReferenceEquals(x, y)
                || x != null && y != null
                    && x.Name == y.Name
                    && x.Sid == y.Sid
                    && x.ServerName == y.ServerName
                    && x.Port == y.Port
                    && x.BaseDn == y.BaseDn
                    && x.Login == y.Login
                    && x.Password == y.Password
                    && x.UseSsl == y.UseSsl
                    && x.SearchFilter == y.SearchFilter
                    && x.UserNameAttribute == y.UserNameAttribute
                    && x.DnAttribute == y.DnAttribute
                    && CollectionHelper.CollectionEqualsWithoutOrder(x.RolesAssignmentsForNewUsers, y.RolesAssignmentsForNewUsers);
        }

        public int GetHashCode(ILdap obj)
        {
            // Hashing on Sid alone stays consistent with Equals, because equal objects always
            // share a Sid.
            return obj == null ? 0 : obj.Sid.GetHashCode();
        }
    }
}
