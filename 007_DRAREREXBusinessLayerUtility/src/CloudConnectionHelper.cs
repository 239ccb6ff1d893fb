using System;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Newtonsoft.Json.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Utility
{
	/// <summary>
	/// Client side of a connection made through the cloud: reads the expiry of an access token,
	/// puts the cloud routing headers on each call and fetches the TLS certificate of a host. The
	/// cloud's own domain service is not reachable from this build.
	/// </summary>
	public class CloudConnectionHelper
	{
		private const string ENTRY_KEY_AUTH = "X-Cloud-Auth";
		private const string ENTRY_KEY_AUTHORITY = "X-Cloud-Authority";
		private const string ENTRY_KEY_CONNKEY = "X-Cloud-Connkey";
		private const string ENTRY_KEY_NBL = "X-Cloud-Nbl";

		/// <summary>
		/// Reads the expiry ("exp", seconds since 1970 UTC) from the payload of a JSON web token.
		/// </summary>
		public static bool TryParseTokenInfo(string accessToken, out CloudTokenInfo tokenInfo)
		{
			tokenInfo = null;
			var parts = accessToken?.Split('.');
			if (parts == null || parts.Length < 2)
			{
				return false;
			}

			try
			{
				var payload = parts[1].Replace('-', '+').Replace('_', '/');
				payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
				var exp = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)))["exp"];
				if (exp == null)
				{
					return false;
				}

				tokenInfo = new CloudTokenInfo { ExpAtUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((long)exp) };
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Reads host and port from a cloud address written as an absolute http(s) URI; any other text
		/// (a "host[:port]" or "cluster/node" entry) gives false.
		/// </summary>
		public static bool TryGetAbsoluteUri(string text, out string host, out int port)
		{
			host = null;
			port = 0;
			if (!Uri.TryCreate(text?.Trim(), UriKind.Absolute, out var uri) ||
			    (uri.Scheme != Uri.UriSchemeHttps && uri.Scheme != Uri.UriSchemeHttp))
			{
				return false;
			}

			host = uri.Host;
			port = uri.Port;
			return true;
		}

		/// <summary>
		/// Adds the cloud headers of the current connection data to the metadata of a call.
		/// </summary>
		public Task PopulateMetadataAsync(string nodeName, string endpoint, CloudConnectionData data, Metadata metadata)
		{
			metadata.Add(ENTRY_KEY_NBL, "true");
			if (data.CloudAuthority != null)
			{
				metadata.Add(ENTRY_KEY_AUTHORITY, data.CloudAuthority);
			}

			if (data.CloudConnKey != null)
			{
				metadata.Add(ENTRY_KEY_CONNKEY, data.CloudConnKey);
			}

			if (data.CloudCredential?.AccessToken != null)
			{
				metadata.Add(ENTRY_KEY_AUTH, data.CloudCredential.AccessToken);
			}

			return Task.CompletedTask;
		}

		public Task<bool> IsConnectionOnlineAsync(string endpoint, CloudConnectionData data)
		{
			throw new NotSupportedException($"The cloud domain service of {endpoint} is not reachable from this build.");
		}

		public Task<CloudConnectionData> GetDomainAsync(string endpoint, CloudConnectionData data)
		{
			throw new NotSupportedException($"The cloud domain service of {endpoint} is not reachable from this build.");
		}

		/// <summary>
		/// Whether the host is a cloud's address; no cloud is reachable from this build, so no host is.
		/// </summary>
		public Task<bool> CheckIsCloudAvailableAsync(string hostName)
		{
			return Task.FromResult(false);
		}

		public Task<CloudCredential> LoginAsync(string endpoint, string userName, string password, CancellationToken token)
		{
			throw new NotSupportedException($"The cloud domain service of {endpoint} is not reachable from this build.");
		}

		public Task<CloudCredential> LoginWith2FAAsync(string endpoint, string userName, string password, CancellationToken token)
		{
			throw new NotSupportedException($"The cloud domain service of {endpoint} is not reachable from this build.");
		}

		public Task<CloudCredential> RefreshTokenAsync(string endpoint, CloudCredential credential, CancellationToken token)
		{
			throw new NotSupportedException($"The cloud domain service of {endpoint} is not reachable from this build.");
		}

		public Task<CloudConnectionData[]> GetDomainsAsync(string endpoint, CloudCredential credential, CancellationToken token)
		{
			throw new NotSupportedException($"The cloud domain service of {endpoint} is not reachable from this build.");
		}

		/// <summary>
		/// Opens a TLS session to the host and returns the certificate it shows, in PEM form.
		/// </summary>
		public async Task<string> GetServerCertificateAsync(string host, int port, CancellationToken token)
		{
			using (var client = new TcpClient())
			{
				using (token.Register(client.Close))
				{
					await client.ConnectAsync(host, port).ConfigureAwait(false);
					X509Certificate serverCertificate = null;
					using (var stream = new SslStream(client.GetStream(), false, (sender, certificate, chain, errors) =>
					       {
						       serverCertificate = certificate;
						       return true;
					       }))
					{
						await stream.AuthenticateAsClientAsync(host).ConfigureAwait(false);
					}

					if (serverCertificate == null)
					{
						return null;
					}

					return "-----BEGIN CERTIFICATE-----\n" +
					       Convert.ToBase64String(serverCertificate.Export(X509ContentType.Cert), Base64FormattingOptions.InsertLineBreaks) +
					       "\n-----END CERTIFICATE-----\n";
				}
			}
		}
	}
}
