/*
 * Adapts SaleSoapServiceManualImpl to ISaleSoapServiceClient. Each method forwards to the matching
 * SOAP operation and wraps the result in the shared Client model types, so callers get the same
 * result types as from the AutogenImpl client.
 */
using System;
using Client = DRAREREX.Application.LicenseTool.Services.Client;
using ManualImpl = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl;

namespace DRAREREX.Application.LicenseTool.Services.Client.ManualImpl
{
	class SaleSoapServiceClient : ISaleSoapServiceClient
	{
		private readonly SaleSoapServiceManualImpl _client;
		
		public SaleSoapServiceClient(Uri saleRootUrl)
		{
			_client = new SaleSoapServiceManualImpl(saleRootUrl);
		}

		/// <summary>
		/// The shared params become ManualImpl.GenerateParams, which the manual client serializes
		/// into the request body as its own element.
		/// </summary>
		public Client.GenerateKeyResult GenerateKeyAdvanced(string requestKey, Client.GenerateParams @params)
		{
			return new Client.GenerateKeyResult(_client.generateKeyAdvanced(
				requestKey, @params.ToManualClientImpl()));
		}

		public string TestService(string testString)
		{
			return _client.tesService(testString);
		}

		public Client.SystemInformation FindSystemInformationBySerialNumber(string serialNumber)
		{
			return new Client.SystemInformation(_client.findSystemInformationBySerialNumber(serialNumber));
		}

		public Client.GenerateKeyResult GenerateKey(string configurationSerialNumber, string requestKey)
		{
			return new Client.GenerateKeyResult(_client.generateKey(configurationSerialNumber, requestKey));
		}
	}
}
