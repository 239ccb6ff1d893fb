/*
 * Wraps one LdapConnection that the constructor sets up with basic credentials, optional SSL and a
 * timeout read from configuration. SearchLdapAsync binds that connection on a worker thread and
 * pulls every page of a subtree search through pagedSearch. It then turns each entry holding both
 * requested attributes into an LdapEntry. Dispose releases the connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.DirectoryServices.Protocols;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using System.Security.Cryptography.X509Certificates;

namespace DRAREREX.BusinessLayer.Security
{
	public partial class LegacyLdapService : ILdapService, IDisposable
	{
		/// <summary>
		/// Shared by every search on this instance and set to null by Dispose.
		/// </summary>
		private LdapConnection _ldapConnection;
		private readonly string _searchBaseDN;
		private IEnumerable<SearchResultEntryCollection> pagedSearch(string searchFilter, string[] attributesToLoad, int pageSize)
		{
			// pega todas as entradas no AD selecionando apenas os atributos informados em attributesToLoad
			var searchRequest = new SearchRequest(_searchBaseDN, searchFilter, SearchScope.Subtree, attributesToLoad);

			// DomainScope keeps the server from returning referrals to other domains.
			searchRequest.Controls.Add(new SearchOptionsControl(System.DirectoryServices.Protocols.SearchOption.DomainScope));

			// The same control object stays on the request, so changing its Cookie below makes the
			// next SendRequest ask for the following page.
			var pageRequestControl = new PageResultRequestControl(pageSize);
			searchRequest.Controls.Add(pageRequestControl);

			while (true)
			{
				var response = (SearchResponse)_ldapConnection.SendRequest(searchRequest);

				var pageResponse = (PageResultResponseControl)response.Controls[0];

				// The iterator is lazy, so each page request goes out only when the consumer asks
				// for more entries.
				yield return response.Entries;

				// An empty cookie from the server marks the last page.
				if (pageResponse.Cookie.Length == 0)
				{
					break;
				}

				pageRequestControl.Cookie = pageResponse.Cookie;
			}
		}

		public Task<IEnumerable<LdapEntry>> SearchLdapAsync(string searchFilter, string groupSearchFilter, string userNameAttribute,
		                                                               string dnAttribute)
		{
			return Task.Run(() =>
			{
				// Bind must come first because pagedSearch sends nothing until ToList below
				// enumerates it on this same thread.
				_ldapConnection.Bind();

				return pagedSearch(searchFilter, new[] { userNameAttribute, dnAttribute }, 100)
					.SelectMany((SearchResultEntryCollection searchResultEntryCollection) => searchResultEntryCollection.Cast<SearchResultEntry>())
					.Where(entry => entry?.Attributes.AttributeNames != null)
					.Select(entry =>
					{
						// Only the first value of each returned attribute is kept, keyed by the
						// attribute name the server reports.
						return entry.Attributes.AttributeNames
							.Cast<object>()
							.ToDictionary(attributeName => attributeName.ToString(), attributeName => entry.Attributes[attributeName.ToString()][0].ToString());
					})
					.Select(attributes =>
					{
						// Entries missing either attribute become null here and are filtered out
						// after this step.
						if(!attributes.ContainsKey(userNameAttribute) || !attributes.ContainsKey(dnAttribute))
                            return null;

						return new LdapEntry
						{
							Username = attributes[userNameAttribute],
							Dn = attributes[dnAttribute]
						};
					})
					.Where(ldapEntry => ldapEntry != null)
					.ToList()
					.AsEnumerable();
			});
		}

		public LegacyLdapService(string hostName, Int32 portNumber, string login, string password, string searchBaseDN, bool useSSL)
		{
			// The false flags pass the host name as given and use a connection-oriented (TCP) link
			// rather than UDP.
			LdapDirectoryIdentifier ldapDirectoryIdentifier = new LdapDirectoryIdentifier(hostName, portNumber, false, false);

			// The timeout counts whole seconds, and a server certificate is accepted only when
			// X509Certificate2.Verify passes.
			_ldapConnection = new LdapConnection(ldapDirectoryIdentifier)
			{
				AuthType = AuthType.Basic,
				Timeout = new TimeSpan(0, 0, 0, ServiceLocator.GetInstance<IConfigurationStorage>().LdapConnectionTimeoutSeconds),
				SessionOptions =
				{
					SecureSocketLayer = useSSL,
					ProtocolVersion = 3,
					VerifyServerCertificate = (connection, certificate) => new X509Certificate2(certificate).Verify()
				}
			};

			NetworkCredential networkCredential = new NetworkCredential(login, password);
			_ldapConnection.Credential = networkCredential;

			_searchBaseDN = searchBaseDN;
		}

		public void Dispose()
		{
			try
			{
				// The null check turns a second Dispose into a no-op.
				if (_ldapConnection != null)
				{
					_ldapConnection.Dispose();
					_ldapConnection = null;
				}
			}
			catch(Exception)
			{}
		}
	}
}
