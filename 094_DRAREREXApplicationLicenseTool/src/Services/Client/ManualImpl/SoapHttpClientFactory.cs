/*
 * Creates HttpClients for SoapClient with manual client-certificate selection and a SOAPAction
 * default header, whose fixed value is sent with every request.
 */
using System.Net.Http;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	internal class SoapHttpClientFactory : IHttpClientFactory
	{
		public HttpClient CreateClient(string name)
		{
			var httpClient = new HttpClient(new HttpClientHandler()
			{
				ClientCertificateOptions = ClientCertificateOption.Manual,
			});
			httpClient.DefaultRequestHeaders.Add("SOAPAction", "tesService");
			return httpClient;
		}
	}
}
