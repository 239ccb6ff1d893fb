using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts;

namespace DRAREREX.BusinessLayer.NblServices.Iterators
{
	/// <summary>
	/// Pages a node's directory listing through a unary call, a page per MoveNext; each entry carries the
	/// credentials the listing was made with, as NodeRemoteFileSystem.GetFileAsync does for one file.
	/// </summary>
	internal class ListDirectoryIterator : BaseListIterator<FileInfo, ListDirectoryRequest, ListDirectoryResponse>
	{
		private readonly Credentials _credentials;

		public ListDirectoryIterator(IRootContainer root, ListDirectoryRequest request, Credentials credentials, CancellationToken token)
			: base(root, request, token)
		{
			_credentials = credentials;
		}

		protected override string NextPageToken => Response?.NextPageToken ?? string.Empty;

		protected override Task<ListDirectoryResponse> Call(CancellationToken token) =>
			Root.Grpc.ExecuteAsync<FileSystemBrowser.FileSystemBrowserClient, ListDirectoryResponse>(
				client => client.ListDirectoryAsync(Request, null, Root.DeadlineService.Deadline(client), token));

		protected override void SetPageToken()
		{
			Request.PageToken = NextPageToken;
		}

		public override IReadOnlyList<FileInfo> Current
		{
			get
			{
				if (Response != null && _credentials != null)
				{
					foreach (var entry in Response.Entries)
					{
						entry.UserName = _credentials.Username;
						entry.Password = _credentials.Password;
					}
				}
				return Response?.Entries;
			}
		}
	}
}
