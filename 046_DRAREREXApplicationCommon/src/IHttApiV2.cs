using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace DRAREREX.Application.Common
{
	/// <summary>
	/// REST API of the client under http://localhost:&lt;port&gt;/v2: JSON bodies in and out.
	/// </summary>
	[ServiceContract]
	public interface IHttApiV2
	{
		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "Authenticate")]
		Stream Authenticate(Stream stream);

		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "MonitorSetup")]
		Stream MonitorSetup(Stream stream);

		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "MonitorActivate")]
		Stream MonitorActivate(Stream stream);

		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "MonitorCamAction")]
		Stream MonitorCamAction(Stream stream);

		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "Shutdown")]
		Stream Shutdown(Stream stream);

		[OperationContract, WebInvoke(Method = "POST", UriTemplate = "Ping")]
		Stream Ping(Stream stream);
	}
}
