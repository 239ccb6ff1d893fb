/*
 * Container of LDAP synchronization objects whose name check accepts any name, returning true with
 * an empty error.
 */
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using System;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapSynchronizationProvider : SecurityObjectContainer<ILdapSynchronization>, ILdapSynchronizationProvider
    {
        public override bool ValidateName(String name, out String error)
        {
            error = String.Empty;

            return true;
        }
    }
}
