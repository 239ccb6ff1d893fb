using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Security
{
	// The rest of LegacyLdapService (the directory searched from the client itself): the connection test and the
	// group search that ILdapService asks besides the user search.
	public partial class LegacyLdapService
	{
		/// <summary>
		/// Binds with the service's credentials; a failed bind ends the task in its error.
		/// </summary>
		public Task TestConnectionAsync()
		{
			return Task.Run(() => _ldapConnection.Bind());
		}

		/// <summary>
		/// The entries the group filter finds, each by its name and distinguished name.
		/// </summary>
		public Task<IEnumerable<LdapEntry>> GetLdapGroupsAsync(string searchFilter, string groupSearchFilter, string userNameAttribute, string dnAttribute)
		{
			return SearchLdapAsync(groupSearchFilter, null, userNameAttribute, dnAttribute);
		}
	}
}
