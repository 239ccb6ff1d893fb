using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices.Protocols;
using System.Linq;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Security
{
	#region Class LdapService
	/// <summary>
	/// Represents the LDAP server connection, authentication and operations
	/// </summary>
	public class LdapService : IDisposable
	{
		#region Private Data Members
		private LdapConnection _ldapConnection = null;
		private readonly string _searchBaseDN;
		#endregion

		/// <summary>
		/// Initialize the LDAP server connection and authentication info.
		/// </summary>
		/// <param name="hostName">Host name of the LDAP server</param>
		/// <param name="portNumber">Specify the port number</param>
		/// <param name="searchBaseDN">Base Search DN for LDAP query</param>
		/// <param name="connectionAccountName">Connection account name which is used for the validation</param>
		/// <param name="connectionAccountPassword">Connection account password which is used for the validation</param>
		/// <param name="useSSL">use SSl or not</param>
		public LdapService(string hostName, int portNumber, string searchBaseDN,
			string connectionAccountName, string connectionAccountPassword, bool useSSL)
		{
			// Connection class constructor which accept a LdapDirectoryIdentifier object and credential.
			LdapDirectoryIdentifier ldapDirectoryIdentifier =
				new LdapDirectoryIdentifier(hostName, portNumber, fullyQualifiedDnsHostName: false, connectionless: false);

			System.Net.NetworkCredential credential =
				new System.Net.NetworkCredential(connectionAccountName, connectionAccountPassword);

			this._ldapConnection = new LdapConnection(ldapDirectoryIdentifier, credential);

			//default authentication scheme is Basic
			this._ldapConnection.AuthType = AuthType.Basic;
			// The timeout is read from configuration as whole seconds, e.g. 30 gives a 30-second
			// limit.
			this._ldapConnection.Timeout = new TimeSpan(0, 0, 0, ServiceLocator.GetInstance<ConfigurationStorage>().LdapConnectionTimeoutSeconds);

			this._ldapConnection.SessionOptions.SecureSocketLayer = useSSL;
			//ldap version
			this._ldapConnection.SessionOptions.ProtocolVersion = 3;

			this._searchBaseDN = searchBaseDN;
		}

		private IEnumerable<SearchResultEntryCollection> pagedSearch(string searchFilter, string[] attributesToLoad, int pageSize)
		{
			SearchRequest searchRequest =
				new SearchRequest(this._searchBaseDN, searchFilter, SearchScope.Subtree, attributesToLoad);
			// DomainScope keeps the search inside the domain instead of following referrals to
			// other servers.
			SearchOptionsControl optionsRequest = new SearchOptionsControl(SearchOption.DomainScope);
			searchRequest.Controls.Add(optionsRequest);

			// Create the page results control object
			PageResultRequestControl prc = new PageResultRequestControl(pageSize);
			// Add the control to the request
			searchRequest.Controls.Add(prc);

			// This is a lazy iterator, so no request is sent until the caller starts enumerating,
			// and each page is fetched only when the previous one has been consumed.
			while (true)
			{
				// Send the search request to the server
				SearchResponse searchResponse = (SearchResponse)this._ldapConnection.SendRequest(searchRequest);
				// Retrieve the response control
				PageResultResponseControl pageResponse = (PageResultResponseControl)searchResponse.Controls[0];
				// Each page is handed out before the cookie check, so the last page, whose cookie
				// is empty, is still returned to the caller.
				yield return searchResponse.Entries;
				if (pageResponse.Cookie.Length == 0)
					break;
				// Sending the same request again with the server's cookie asks for the next page;
				// an empty cookie ends the loop.
				prc.Cookie = pageResponse.Cookie;
			}
		}

		/// <summary>
		/// Validate the LDAP server connection.
		/// </summary>
		/// <returns>return true if the validation is successfully</returns>
		public bool Validate()
		{
			//no exception means validation is successfully
			this._ldapConnection.Bind();
			// Bind throws when it fails, so this method never returns false.
			return true;
		}


		/// <summary>
		/// Gets all logins and DN from LDAP 
		/// </summary>
		/// <param name="searchFilter">Search Filter string for querying LDAP server</param>
		/// <param name="loginAttrinute">Attribute used as valid DOMS login</param>
		/// <param name="dnAttribute">Attribute used as LDAP distinguished name</param>
		/// <returns></returns>
		public DataTable GetLogins(string searchFilter, string loginAttrinute, string dnAttribute)
		{
			DataTable dataTable = new DataTable();
			dataTable.Columns.Add(loginAttrinute, typeof(string));
			dataTable.Columns.Add(dnAttribute, typeof(string));

			// Perform the paginated search
			foreach (SearchResultEntry searchResultEntry in
				pagedSearch(
					searchFilter,
					new[] { loginAttrinute, dnAttribute },
				100).SelectMany(searchResultEntryCollection => searchResultEntryCollection.Cast<SearchResultEntry>()))
			{
				if (searchResultEntry?.Attributes.AttributeNames != null)
				{
					// Only the first value of each attribute is kept; any further values of a
					// multi-valued attribute are dropped.
					Dictionary<string, string> attributesDictionary =
						(searchResultEntry.Attributes.AttributeNames).Cast<object>().ToDictionary(attributeName => attributeName.ToString(),
							attributeName => searchResultEntry.Attributes[attributeName.ToString()][0].ToString());

					// Entries missing either attribute are skipped rather than added with empty
					// cells.
					if (attributesDictionary.ContainsKey(loginAttrinute)
						&& attributesDictionary.ContainsKey(dnAttribute))
					{
						var row = dataTable.NewRow();
						// The row is filled by position, so it depends on the login column being
						// added first and the DN column second.
						row[0] = attributesDictionary[loginAttrinute];
						row[1] = attributesDictionary[dnAttribute];
						dataTable.Rows.Add(row);
					}
				}
			}

			// Only the default view is sorted; the rows in the table stay in the order the server
			// returned them.
			dataTable.DefaultView.Sort = loginAttrinute + " asc";

			return dataTable;
		}


		#region IDisposable Support

		/// <summary>
		/// Execute the IDisposable interface implement functions
		/// </summary>
		public void Dispose()
		{
			// Errors during disposal are swallowed so that cleanup never throws; setting the field
			// to null makes a second call do nothing.
			try
			{
				if (this._ldapConnection != null)
				{
					this._ldapConnection.Dispose();
					this._ldapConnection = null;
				}
			}
			catch (Exception)
			{
				//Do not report this exception to server since it's logout process.
			}
		}

		#endregion
	}
	#endregion
}
