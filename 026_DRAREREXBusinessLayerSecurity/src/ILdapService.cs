/*
 * Asynchronous LDAP contract that searches groups or entries using the given filters and attribute
 * names and can check the connection. Each result comes back as a name and distinguished name
 * pair.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Channels;
using System.Threading.Tasks;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;

namespace DRAREREX.BusinessLayer.Security
{
    public interface ILdapService : System.IDisposable
    {
        Task<IEnumerable<LdapEntry>> GetLdapGroupsAsync(string searchFilter, string groupSearchFilter, string userNameAttribute, string dnAttribute);

        Task TestConnectionAsync();

        Task<IEnumerable<LdapEntry>> SearchLdapAsync(string searchFilter, string groupSearchFilter, string userNameAttribute, string dnAttribute);
    }
}
