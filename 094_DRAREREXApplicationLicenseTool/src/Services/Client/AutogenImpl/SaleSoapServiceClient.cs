/*
 * Adapts the SaleSoapServiceImplClient proxy to ISaleSoapServiceClient. Each method forwards its
 * arguments to the proxy method for the same operation and wraps the proxy's result in the shared
 * Client model types, so callers never handle AutogenImpl types.
 */
using System;
using Client = DRAREREX.Application.LicenseTool.Services.Client;
using AutogenImpl = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl;

namespace DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl
{
	class SaleSoapServiceClient : ISaleSoapServiceClient
	{
		private readonly SaleSoapServiceImplClient _client;
		
		public SaleSoapServiceClient(Uri saleRootUrl)
		{
			_client = new SaleSoapServiceImplClient(saleRootUrl);
		}
		
		public Client.GenerateKeyResult GenerateKeyAdvanced(string requestKey, Client.GenerateParams @params)
		{
			return new Client.GenerateKeyResult(_client.generateKeyAdvanced(requestKey, @params.ToAutogenClientImpl()));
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
