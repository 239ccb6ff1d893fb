using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// REST API of the client at the root of http://localhost:&lt;port&gt;.
	/// </summary>
	[ServiceContract]
	public interface IHttpApi
	{
		[OperationContract, WebGet(UriTemplate = "Ping")]
		Stream Ping();

		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "Authenticate")]
		Stream Authenticate(Stream stream);
	}
}
