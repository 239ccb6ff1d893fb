/*
 * Holds one LDAP search result as a name and distinguished name.
 */
namespace DRAREREX.BusinessLayer.Security
{
    public class LdapEntry
    {
        public string Username;

        public string Dn;
    }
}
