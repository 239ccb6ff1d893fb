/*
 * Builds a new sale service client on each call. It picks the ManualImpl client when
 * PortabilityUtils.IsRunUnderUnix is true and the AutogenImpl client otherwise, and gives both the
 * same service address.
 */
using System;
using DRAREREX.Framework.Utility.Portability;
using AutogenSaleSoapServiceClient = DRAREREX.Application.LicenseTool.Services.Client.AutogenImpl.SaleSoapServiceClient;
using ManualSaleSoapServiceClient = DRAREREX.Application.LicenseTool.Services.Client.ManualImpl.SaleSoapServiceClient;

namespace DRAREREX.Application.LicenseTool.Services.Client
{
	internal class SaleSoapServiceClientFactory
	{
		public static ISaleSoapServiceClient MakeNew()
		{
			// If parsing failed, serviceAddress would be null, and the manual client would then
			// use the first configured endpoint.
			Uri.TryCreate("https://sale.example/sale/soap/saleSoapService?wsdl", UriKind.Absolute, out var serviceAddress);
			ISaleSoapServiceClient result;
			if (PortabilityUtils.IsRunUnderUnix)
			{
				result = new ManualSaleSoapServiceClient(serviceAddress);
			}
			else
			{
				result = new AutogenSaleSoapServiceClient(serviceAddress);
			}

			return result;
		}
	}
}
